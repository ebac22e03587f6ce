// Does the reader platform's part, with the stand-in instrument of stubs/: loads the plug-in,
// builds a protocol with its step creator, validates it and checks it before a run.
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.MultiskanFC.Domain;

namespace Example
{
    /// <summary>
    /// The example program.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the plug-in and prints what the platform reads from it.
        /// </summary>
        public static void Main()
        {
            // Three filters of 405, 450 and 620 nm go into the photometric cassette's dynamic
            // container; the post-increment numbers their positions 1, 2 and 3 in the order of the
            // array.
            var filters = new List<Filter>();
            int position = 1;
            foreach ( int wavelength in new[] { 405, 450, 620 } )
            {
                filters.Add( new Filter { Name = wavelength + " nm", Position = position++, Wavelength = wavelength, Module = InstrumentModuleType.PhotometricCassette, Container = FilterContainerType.Dynamic } );
            }
            // The instrument copies the filter list into its own list, so adding to filters after
            // this line would not reach it.
            var instrument = new Instrument( "Reader 1", "SN-0001", MeasurementMethods.Photometric, MeasurementTechnologyTypes.Filter, filters );
            var session = new Session { Instrument = instrument, Protocol = new Protocol() };

            var stepCreator = new DomainStepCreator();
            // The rules get the session itself, not a copy, so the steps added to session.Protocol
            // below are the ones they validate.
            var rules = new ProtocolRules( session );
            var checker = new PreExecutionChecker();

            // Rows and columns count from 0, so these are the first two wells of row 0 and the
            // first well of row 1.
            var wells = new List<WellLocation> { new WellLocation { Row = 0, Column = 0 }, new WellLocation { Row = 0, Column = 1 }, new WellLocation { Row = 1, Column = 0 } };
            // The protocol is a flat list, and the steps are added in this array's order: plate in
            // first, plate out last.
            var stepTypes = new[] { StepType.PlateIn, StepType.AreaDefinition, StepType.Shake, StepType.KineticLoop, StepType.Photometry, StepType.Pause, StepType.PlateOut };
            foreach ( StepType stepType in stepTypes )
            {
                // Each step is named after its enum value, for example "KineticLoop".
                ProtocolStep step = stepCreator.CreateProtocolStep( stepType, wells, stepType.ToString() );
                // Initializing before the step is added means every step already holds the
                // instrument's initial settings when the validation below runs.
                rules.InitializeStep( step );
                session.Protocol.ProtocolSteps.Add( step );
            }

            var rootErrors = new List<ValidationError>();
            Console.WriteLine( "Protocol root valid: {0}", rules.ValidateProtocolRoot( session.Protocol, rootErrors ) );
            PrintErrors( rootErrors );
            foreach ( ProtocolStep step in session.Protocol.ProtocolSteps )
            {
                // A new list for each step keeps every printed entry with the step it belongs to.
                var errors = new List<ValidationError>();
                Console.WriteLine( "Step {0}: valid {1}", step.Type, rules.ValidateStep( step, errors ) );
                PrintErrors( errors );
            }

            // Passing false asks for no plate check; a null request means nothing has to be read
            // from the instrument first.
            PreExecutionCheckRequest request = rules.GetPreExecutionCheckRequest( false );
            Console.WriteLine( "Pre-execution request: {0}", request == null ? "none" : "ask photometric filters " + request.AskPhotometricFilters );
            var information = new List<PreExecutionInformation>();
            // The engine reports the session's own instrument as the connected one, so its serial
            // number is the session's "SN-0001".
            bool passed = checker.CheckBeforeExecution( new ExecutionEngine( instrument ), session, rules, false, information );
            Console.WriteLine( "Pre-execution check passed: {0}", passed );
            foreach ( PreExecutionInformation entry in information )
            {
                Console.WriteLine( "  {0}: {1}", entry.Type, entry.Message );
            }

            InstrumentCapabilityBase capability = rules.InstrumentCapability;
            // The method's true or false result is ignored here, so these values are printed even
            // when it says no limits apply.
            capability.GetMonitoringTemperatureCentiCelsiusLimits( out int defaultTemperature, out int minTemperature, out int maxTemperature );
            Console.WriteLine( "Temperature (1/100 °C): {0} to {1}, default {2}", minTemperature, maxTemperature, defaultTemperature );
            Range<int> wavelengths = capability.GetFilterWavelengthRange();
            Console.WriteLine( "Wavelength (nm): {0} to {1}, default {2}", wavelengths.Min, wavelengths.Max, capability.GetFilterDefaultWavelength() );
            rules.GetKineticLoopLimits( out int minLoops, out int maxLoops );
            Console.WriteLine( "Kinetic loop count: {0} to {1}", minLoops, maxLoops );
            Console.WriteLine( "Filter name: at most {0} characters matching {1}", capability.GetFilterNameMaximumLength(), capability.GetInstrumentStringValidationRegexp() );
            capability.GetShakeTimingMaximumValues( out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax );
            Console.WriteLine( "Shake maxima: duration {0}, on time {1}, off time {2}", durationMax, onTimeMax, offTimeMax );
            // With isError true and isWarning false, and prefix left at its default of true, the
            // message is asked for as an error.
            Console.WriteLine( "Error 1007: {0}", capability.GetErrorMessage( 1007, true, false ) );
        }

        /// <summary>
        /// Prints one line per entry, with its severity, property and message, and nothing for an
        /// empty list.
        /// </summary>
        private static void PrintErrors( List<ValidationError> errors )
        {
            foreach ( ValidationError error in errors )
            {
                Console.WriteLine( "  {0} {1}: {2}", error.Severity, error.Property, error.Message );
            }
        }
    }
}
