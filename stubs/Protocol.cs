// Stand-in for the reader platform (Brimerel.MIP.Platform.Domain), not the real platform.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The kinds of protocol step.
    /// </summary>
    public enum StepType
    {
        /// <summary>Selects the wells to work on.</summary>
        AreaDefinition,

        /// <summary>Takes the plate in.</summary>
        PlateIn,

        /// <summary>Gives the plate out.</summary>
        PlateOut,

        /// <summary>Waits.</summary>
        Pause,

        /// <summary>Shakes the plate.</summary>
        Shake,

        /// <summary>Repeats its steps.</summary>
        KineticLoop,

        /// <summary>The photometry step that the editor asks the step creator for.</summary>
        Photometry,

        /// <summary>A photometric measurement through a filter.</summary>
        PhotometricFilterMeasurement
    }

    /// <summary>
    /// A protocol step as the rules see it.
    /// </summary>
    public interface IProtocolStep
    {
        /// <summary>
        /// Gets the kind of step.
        /// </summary>
        StepType Type { get; }
    }

    /// <summary>
    /// A step of a protocol.
    /// </summary>
    public abstract class ProtocolStep : IProtocolStep
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <inheritdoc />
        public abstract StepType Type { get; }

        /// <summary>
        /// Tells whether the step measures the plate.
        /// </summary>
        public bool IsMeasurementStep()
        {
            return this is MeasurementStep;
        }
    }

    /// <summary>
    /// The location of one well of a plate.
    /// </summary>
    public class WellLocation
    {
        /// <summary>
        /// Gets or sets the row, from 0.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column, from 0.
        /// </summary>
        public int Column { get; set; }
    }

    /// <summary>
    /// A step that selects the wells to work on.
    /// </summary>
    public class AreaDefinitionStep : ProtocolStep
    {
        /// <inheritdoc />
        public override StepType Type => StepType.AreaDefinition;

        /// <summary>
        /// Gets or sets the selected wells.
        /// </summary>
        public List<WellLocation> Wells { get; set; } = new List<WellLocation>();
    }

    /// <summary>
    /// A step that waits.
    /// </summary>
    public class PauseStep : ProtocolStep
    {
        /// <summary>
        /// The name of the <see cref="PauseTime" /> property.
        /// </summary>
        public const string PROPERTY_NAME_PAUSE_TIME = nameof( PauseTime );

        /// <inheritdoc />
        public override StepType Type => StepType.Pause;

        /// <summary>
        /// Gets or sets how long to wait; no time waits for the user.
        /// </summary>
        public TimeSpan? PauseTime { get; set; }
    }

    /// <summary>
    /// A step that takes the plate in.
    /// </summary>
    public class PlateInStep : ProtocolStep
    {
        /// <inheritdoc />
        public override StepType Type => StepType.PlateIn;
    }

    /// <summary>
    /// A step that gives the plate out.
    /// </summary>
    public class PlateOutStep : ProtocolStep
    {
        /// <inheritdoc />
        public override StepType Type => StepType.PlateOut;
    }

    /// <summary>
    /// A protocol: its steps in order and its settings.
    /// </summary>
    public class Protocol
    {
        /// <summary>
        /// Gets or sets the steps.
        /// </summary>
        public List<ProtocolStep> ProtocolSteps { get; set; } = new List<ProtocolStep>();

        /// <summary>
        /// Gets or sets the temperature to monitor in 1/100 degree Celsius; null monitors none.
        /// </summary>
        public int? MonitoringTemperatureCentiCelsius { get; set; }

        /// <summary>
        /// Gets the filters of all the photometric steps.
        /// </summary>
        public IEnumerable<PhotometricFilter> GetPhotometricFilters()
        {
            return ProtocolSteps.OfType<PhotometricFilterMeasurementStep>().SelectMany( s => s.Filters );
        }
    }

    /// <summary>
    /// A session: the instrument that a protocol is made for, and the protocol.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Gets or sets the instrument.
        /// </summary>
        public Instrument Instrument { get; set; }

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        public Protocol Protocol { get; set; }
    }
}
