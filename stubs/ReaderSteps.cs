// Stand-in for the reader platform (Brimerel.MIP.Reader.Domain), not the real platform.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Reader.Domain
{
    /// <summary>
    /// The ways a plate is shaken.
    /// </summary>
    public enum ShakeType
    {
        /// <summary>Back and forth.</summary>
        Linear,

        /// <summary>In a circle.</summary>
        Orbital
    }

    /// <summary>
    /// When shaking ends.
    /// </summary>
    public enum ShakeEndType
    {
        /// <summary>Shaking lasts until the end of the step.</summary>
        ShakeUntilEnd
    }

    /// <summary>
    /// The shake speed presets.
    /// </summary>
    public enum ShakeSpeed
    {
        /// <summary>The slowest preset.</summary>
        Slow,

        /// <summary>The middle preset.</summary>
        Normal,

        /// <summary>The fastest preset.</summary>
        Fast
    }

    /// <summary>
    /// A step that shakes the plate.
    /// </summary>
    public class ShakeStep : ProtocolStep
    {
        /// <summary>The name of the <see cref="ShakeDuration" /> property.</summary>
        public const string PROPERTY_NAME_SHAKE_DURATION = nameof( ShakeDuration );

        /// <summary>The name of the <see cref="OnTime" /> property.</summary>
        public const string PROPERTY_NAME_ON_TIME = nameof( OnTime );

        /// <summary>The name of the <see cref="OffTime" /> property.</summary>
        public const string PROPERTY_NAME_OFF_TIME = nameof( OffTime );

        /// <inheritdoc />
        public override StepType Type => StepType.Shake;

        /// <summary>Gets or sets how long to shake.</summary>
        public TimeSpan? ShakeDuration { get; set; }

        /// <summary>Gets or sets how long each shake lasts.</summary>
        public TimeSpan? OnTime { get; set; }

        /// <summary>Gets or sets how long each rest between shakes lasts.</summary>
        public TimeSpan? OffTime { get; set; }

        /// <summary>Gets or sets the speed preset.</summary>
        public ShakeSpeed? Speed { get; set; }

        /// <summary>Gets or sets the way the plate is shaken.</summary>
        public ShakeType ShakeType { get; set; }

        /// <summary>Gets or sets when shaking ends.</summary>
        public ShakeEndType ShakeEnd { get; set; }
    }

    /// <summary>
    /// A step that repeats its steps a number of times or for a time.
    /// </summary>
    public class KineticLoopStep : ProtocolStep
    {
        /// <summary>The name of the <see cref="LoopCount" /> property.</summary>
        public const string PROPERTY_NAME_LOOP_COUNT = nameof( LoopCount );

        /// <summary>The name of the <see cref="IterationInterval" /> property.</summary>
        public const string PROPERTY_NAME_ITERATION_INTERVAL = nameof( IterationInterval );

        /// <summary>The name of the <see cref="TotalDuration" /> property.</summary>
        public const string PROPERTY_NAME_TOTAL_DURATTION = nameof( TotalDuration );

        /// <inheritdoc />
        public override StepType Type => StepType.KineticLoop;

        /// <summary>Gets or sets how many times to repeat.</summary>
        public int? LoopCount { get; set; }

        /// <summary>Gets or sets the time from the start of one repetition to the next.</summary>
        public TimeSpan? IterationInterval { get; set; }

        /// <summary>Gets or sets how long to repeat.</summary>
        public TimeSpan? TotalDuration { get; set; }

        /// <summary>Gets or sets the speed preset of the shaking between repetitions.</summary>
        public ShakeSpeed ShakeSpeed { get; set; }

        /// <summary>Gets or sets how long each shake lasts.</summary>
        public TimeSpan ShakeOnTime { get; set; }

        /// <summary>Gets or sets how long each rest between shakes lasts.</summary>
        public TimeSpan ShakeOffTime { get; set; }

        /// <summary>Gets or sets whether the plate is shaken between repetitions.</summary>
        public bool BackGroundShake { get; set; }

        /// <summary>Gets or sets whether that shaking is continuous rather than on and off.</summary>
        public bool IsContinuousShake { get; set; }

        /// <summary>
        /// Gets the total duration in 1/100 seconds, 0 when there is none.
        /// </summary>
        public long GetTotalDurationCentiseconds()
        {
            return TotalDuration.HasValue ? (long) TotalDuration.Value.TotalMilliseconds / 10 : 0;
        }
    }

    /// <summary>
    /// A step that measures the plate.
    /// </summary>
    public abstract class MeasurementStep : ProtocolStep
    {
        private readonly MeasurementMethods requiredMethods;
        private readonly MeasurementTechnologyTypes requiredTechnologies;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementStep" /> class.
        /// </summary>
        /// <param name="requiredMethods">The methods that the step needs.</param>
        /// <param name="requiredTechnologies">The technologies that the step needs.</param>
        protected MeasurementStep( MeasurementMethods requiredMethods, MeasurementTechnologyTypes requiredTechnologies )
        {
            this.requiredMethods = requiredMethods;
            this.requiredTechnologies = requiredTechnologies;
        }

        /// <summary>
        /// Gets whether the step measures one point per well.
        /// </summary>
        public bool IsSinglePointMeasurement { get; private set; }

        /// <summary>
        /// Makes the step measure one point per well.
        /// </summary>
        public void SetSinglePointMeasurement()
        {
            IsSinglePointMeasurement = true;
        }

        /// <summary>
        /// Tells whether an instrument with these methods and technologies can perform the step.
        /// </summary>
        public bool Validate( MeasurementMethods methods, MeasurementTechnologyTypes technologies )
        {
            return ( methods & requiredMethods ) == requiredMethods && ( technologies & requiredTechnologies ) == requiredTechnologies;
        }
    }

    /// <summary>
    /// A filter chosen for a photometric step.
    /// </summary>
    public class PhotometricFilter
    {
        /// <summary>Gets or sets the identifier.</summary>
        public Guid Id { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the position in the cassette.</summary>
        public int FilterPosition { get; set; }

        /// <summary>Gets or sets the wavelength in nanometres.</summary>
        public int Wavelength { get; set; }

        /// <summary>
        /// Tells whether an installed filter is this one: the same position and wavelength.
        /// </summary>
        /// <param name="filter">The installed filter.</param>
        public bool IsCorresponding( Filter filter )
        {
            return filter.Position == FilterPosition && filter.Wavelength == Wavelength;
        }
    }

    /// <summary>
    /// A photometric measurement through filters.
    /// </summary>
    public class PhotometricFilterMeasurementStep : MeasurementStep
    {
        /// <summary>The name of the <see cref="Filters" /> property.</summary>
        public const string PROPERTY_NAME_FILTERS = nameof( Filters );

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotometricFilterMeasurementStep" /> class.
        /// </summary>
        public PhotometricFilterMeasurementStep() : base( MeasurementMethods.Photometric, MeasurementTechnologyTypes.Filter )
        {
        }

        /// <inheritdoc />
        public override StepType Type => StepType.PhotometricFilterMeasurement;

        /// <summary>Gets or sets whether the plate is measured without stopping at each well.</summary>
        public bool ContinuousMode { get; set; }

        /// <summary>Gets or sets the filters to measure through.</summary>
        public List<PhotometricFilter> Filters { get; set; } = new List<PhotometricFilter>();
    }

    /// <summary>
    /// Makes the steps that every reader has.
    /// </summary>
    public class DomainStepCreator
    {
        /// <summary>
        /// Makes an area definition (with the default wells), pause, plate in or plate out step.
        /// </summary>
        /// <param name="protocolStepType">The kind of step.</param>
        /// <param name="defaultAreaSelection">The wells that a new area selects.</param>
        /// <param name="name">The name of the step.</param>
        /// <param name="measureGroupSize">The measurement group size.</param>
        public virtual ProtocolStep CreateProtocolStep( StepType protocolStepType,
            IEnumerable<WellLocation> defaultAreaSelection,
            string name = null,
            int measureGroupSize = 1 )
        {
            ProtocolStep step;
            switch ( protocolStepType )
            {
                case StepType.AreaDefinition:
                    step = new AreaDefinitionStep { Wells = defaultAreaSelection.ToList() };
                    break;
                case StepType.Pause:
                    step = new PauseStep();
                    break;
                case StepType.PlateIn:
                    step = new PlateInStep();
                    break;
                case StepType.PlateOut:
                    step = new PlateOutStep();
                    break;
                default:
                    throw new ArgumentOutOfRangeException( nameof( protocolStepType ), protocolStepType, "No creator for this step type." );
            }
            step.Id = Guid.NewGuid();
            step.Name = name;
            return step;
        }
    }
}
