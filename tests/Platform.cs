/*
 * Wires an instrument, a session holding it and an empty protocol, protocol rules built over that
 * session, and a step creator, so tests can create, initialize and validate steps. Tests change
 * Session.Protocol after construction and expect Rules to act on the new value.
 */
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain.Tests
{
    /// <summary>
    /// Joins the plug-in as the reader platform does: a session with an instrument, its rules and step creator.
    /// </summary>
    internal class Platform
    {
        public const string NAME = "Reader 1";
        public const string SERIAL_NUMBER = "SN-1";

        /// <summary>
        /// Each pair is an installed filter's position and wavelength; none gives an instrument
        /// without filters.
        /// </summary>
        public Platform( MeasurementMethods methods = MeasurementMethods.Photometric, params (int Position, int Wavelength)[] filters )
        {
            Instrument = NewInstrument( SERIAL_NUMBER, methods, filters );
            Session = new Session { Instrument = Instrument, Protocol = new Protocol() };
            Rules = new ProtocolRules( Session );
        }

        public Instrument Instrument { get; }

        public Session Session { get; }

        public ProtocolRules Rules { get; }

        public DomainStepCreator Creator { get; } = new DomainStepCreator();

        /// <summary>
        /// Static so a second instrument with another serial number, methods or filters can be
        /// built, as ProtocolTests does for the connected instrument. Installed filters are named
        /// like "450 nm".
        /// </summary>
        public static Instrument NewInstrument( string serialNumber, MeasurementMethods methods, params (int Position, int Wavelength)[] filters )
        {
            return new Instrument( NAME, serialNumber, methods, MeasurementTechnologyTypes.Filter, filters.Select( f => new Filter
            {
                Name = f.Wavelength + " nm", Position = f.Position, Wavelength = f.Wavelength,
                Module = InstrumentModuleType.PhotometricCassette, Container = FilterContainerType.Dynamic
            } ) );
        }

        public T Create<T>( StepType type ) where T : ProtocolStep
        {
            // One default well makes an area step hold exactly one well, and the type name becomes
            // the step name, so a plate-out step is named "PlateOut".
            return (T) Creator.CreateProtocolStep( type, new[] { new WellLocation() }, type.ToString() );
        }

        public PhotometricFilterMeasurementStep CreatePhotometry( params (int Position, int Wavelength)[] filters )
        {
            var step = Create<PhotometricFilterMeasurementStep>( StepType.Photometry );
            // Step filters are named "F" plus the wavelength, such as F620, so a test can find the
            // chosen filter in an error message and tell it from an installed filter's "620 nm".
            step.Filters = filters.Select( f => new PhotometricFilter { Name = "F" + f.Wavelength, FilterPosition = f.Position, Wavelength = f.Wavelength } ).ToList();
            return step;
        }

        public bool Validate( IProtocolStep step, out List<ValidationError> errors )
        {
            // A new list on each call keeps errors from earlier validations out of the result.
            errors = new List<ValidationError>();
            return Rules.ValidateStep( step, errors );
        }
    }
}
