// Stand-in for the reader platform (Brimerel.MIP.Platform.Domain), not the real platform.
using System;
using System.Collections.Generic;
using System.Resources;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// How a precise measurement is made.
    /// </summary>
    public enum PrecisionMeasurementModeType
    {
        /// <summary>The instrument chooses the best way.</summary>
        Optimal
    }

    /// <summary>
    /// What the protocol editor may offer for an instrument.
    /// </summary>
    public interface IProtocolCapabilityKnowledge
    {
        /// <summary>Gets how a precise measurement is made.</summary>
        PrecisionMeasurementModeType PrecisionMeasurementModeType { get; }

        /// <summary>Gets whether the execution order can be adjusted.</summary>
        bool IsExecutionOrderAdjustable { get; }

        /// <summary>Gets whether a settle delay can be selected.</summary>
        bool IsSettleDelaySelectable { get; }

        /// <summary>Gets whether the well interval can be adjusted.</summary>
        bool IsWellIntervalAdjustable { get; }

        /// <summary>Gets whether the shake end time can be changed.</summary>
        bool IsShakeEndTimeModifyVisible { get; }

        /// <summary>Gets the lowest well interval in milliseconds.</summary>
        int WellIntervalMsMin { get; }

        /// <summary>Gets the highest well interval in milliseconds.</summary>
        int WellIntervalMsMax { get; }

        /// <summary>Gets the default well interval in milliseconds.</summary>
        int WellIntervalMsDefault { get; }

        /// <summary>Gets the increment of the well interval in milliseconds.</summary>
        int WellIntervalMsStep { get; }

        /// <summary>Gets whether the sampling time can be adjusted.</summary>
        bool IsSamplingTimeAdjustable { get; }

        /// <summary>Gets whether the dynamic range can be adjusted.</summary>
        bool IsDynamicRangeAdjustable { get; }

        /// <summary>Gets whether the measurement interval can be adjusted.</summary>
        bool IsMeasurementIntervalAdjustable { get; }

        /// <summary>Gets whether the lag time can be adjusted.</summary>
        bool IsLagTimeAdjustable { get; }

        /// <summary>Gets whether the gas atmosphere check can be selected.</summary>
        bool IsGasAtmosphereCheckSelectable { get; }

        /// <summary>Gets whether shake speed presets are offered.</summary>
        bool AreShakeSpeedPresetsAvailable { get; }

        /// <summary>Gets whether the shake frequency can be selected.</summary>
        bool IsShakeFrequencySelectable { get; }

        /// <summary>Gets the default shake speed in RPM.</summary>
        int DefaultShakeSpeedRPM { get; }

        /// <summary>Gets whether the shaking force can be selected.</summary>
        bool IsShakingForceSelectable { get; }

        /// <summary>Gets the default shaking force.</summary>
        int DefaultShakingForce { get; }

        /// <summary>Gets whether the measurement group size can be selected.</summary>
        bool IsMeasurementGroupSizeSelectable { get; }

        /// <summary>Gets whether a smaller aperture can be selected.</summary>
        bool IsSmallerApertureSelectable { get; }

        /// <summary>Gets the highest fill volume of a well.</summary>
        uint WellMaxFillLimit { get; }

        /// <summary>Gets whether filters are used in pairs.</summary>
        bool IsFilterPairs { get; }

        /// <summary>
        /// Tells whether path-length correction can be selected for a step.
        /// </summary>
        /// <param name="step">The step.</param>
        bool IsPathLengthCorrectionSelectable( IProtocolStep step );
    }

    /// <summary>
    /// The limits and texts of an instrument that the editor and the rules read.
    /// </summary>
    public abstract class InstrumentCapabilityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentCapabilityBase" /> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        protected InstrumentCapabilityBase( Instrument instrument )
        {
            Instrument = instrument;
        }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        public Instrument Instrument { get; }

        /// <summary>
        /// Gets whether the instrument measures through filters.
        /// </summary>
        public abstract bool IsFilterMeasurementCapability { get; }

        /// <summary>
        /// Gets the monitoring temperature limits in 1/100 degree Celsius; false when none apply.
        /// </summary>
        public abstract bool GetMonitoringTemperatureCentiCelsiusLimits( out int defaultValue, out int min, out int max );

        /// <summary>
        /// Gets the default filter bandwidth, or null when there is none.
        /// </summary>
        public abstract int? GetFilterDefaultBandwidth();

        /// <summary>
        /// Gets the default filter wavelength.
        /// </summary>
        public abstract int GetFilterDefaultWavelength();

        /// <summary>
        /// Gets the range of filter bandwidths.
        /// </summary>
        public abstract Range<int> GetFilterBandwidthRange();

        /// <summary>
        /// Gets the range of filter wavelengths.
        /// </summary>
        public abstract Range<int> GetFilterWavelengthRange();

        /// <summary>
        /// Gets the filter technologies.
        /// </summary>
        public abstract IEnumerable<FilterTechnologyTypes> GetFilterTechnologies();

        /// <summary>
        /// Gets the default filter technology.
        /// </summary>
        public abstract FilterTechnologyTypes GetDefaultFilterTechnology();

        /// <summary>
        /// Gets the longest filter name.
        /// </summary>
        public abstract int GetFilterNameMaximumLength();

        /// <summary>
        /// Gets the regular expression that a name must match.
        /// </summary>
        public abstract string GetInstrumentStringValidationRegexp();

        /// <summary>
        /// Gets the longest shake duration, on time and off time; false when none apply.
        /// </summary>
        public abstract bool GetShakeTimingMaximumValues( out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax );

        /// <summary>
        /// Gets the message of an instrument error code.
        /// </summary>
        public abstract string GetErrorMessage( int errorCode, bool isError, bool isWarning, bool prefix = true );
    }

    /// <summary>
    /// Turns instrument error codes into messages from an instrument's resources.
    /// </summary>
    public abstract class ErrorProviderBase
    {
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorProviderBase" /> class.
        /// </summary>
        /// <param name="resourceManager">The resources that hold REP_ErrorLogDescriptionCode_&lt;code&gt; texts.</param>
        protected ErrorProviderBase( ResourceManager resourceManager )
        {
            this.resourceManager = resourceManager;
        }

        /// <summary>
        /// Gets the message of an error code, with the instrument's name and serial number, led by
        /// Error or Warning when <paramref name="prefix" /> is true.
        /// </summary>
        public string GetErrorMessage( int errorCode, bool isError, bool isWarning, string name, string serialNumber, bool prefix )
        {
            string text = resourceManager.GetString( "REP_ErrorLogDescriptionCode_" + errorCode )
                ?? string.Format( "Unknown instrument error code {0}.", errorCode );
            string message = string.Format( "{0} ({1}): {2}", name, serialNumber, text );
            if ( prefix && ( isError || isWarning ) )
            {
                message = ( isError ? "Error" : "Warning" ) + " - " + message;
            }
            return message;
        }
    }
}
