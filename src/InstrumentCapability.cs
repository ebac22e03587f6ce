/*
 * Reports to the platform what this reader supports by answering the base capability queries with
 * fixed values, most of them read from CommonConst. The limit and maximum-value methods hand their
 * results back through out parameters and return true. GetErrorMessage turns an error code into
 * text through ErrorProvider, adding the name and serial number of the Instrument held by the base
 * class.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <summary>
    /// Instrument capability of reader instruments.
    /// </summary>
    public class InstrumentCapability : InstrumentCapabilityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentCapability" /> class.
        /// </summary>
        /// <param name="instrument">The instrument object.</param>
        public InstrumentCapability( Instrument instrument ) : base( instrument )
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is filter measurement capability.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is filter measurement capability; otherwise, <c>false</c>.
        /// </value>
        public override bool IsFilterMeasurementCapability => true;

        #region [ Property ] Monitoring Temperature

        /// <inheritdoc />
        public override bool GetMonitoringTemperatureCentiCelsiusLimits( out int defaultValue, out int min, out int max )
        {
            // Values are in hundredths of a degree: the default of 200 is 2.00 °C, inside the
            // 1.00–5.00 °C span given by 100 and 500.
            defaultValue = CommonConst.DEFAULT_MONITORING_TEMPERATURE_CENTICELSIUS;
            min = CommonConst.MINIMUM_MONITORING_TEMPERATURE_CENTICELSIUS;
            max = CommonConst.MAXIMUM_MONITORING_TEMPERATURE_CENTICELSIUS;

            // Reports success on every call, so the out values are always filled.
            return true;
        }

        #endregion
        #region [ Properties ] Filter

        /// <inheritdoc />
        public override int? GetFilterDefaultBandwidth()
        {
            // No default bandwidth is offered; callers get null rather than a number.
            return null;
        }

        /// <inheritdoc />
        public override int GetFilterDefaultWavelength()
        {
            // The uint constant is cast to int; 500 fits easily and lies inside the 340–850 range
            // returned by GetFilterWavelengthRange.
            return (int) CommonConst.DEFAULT_FILTER_WAVELENGTH;
        }

        /// <inheritdoc />
        public override Range<int> GetFilterBandwidthRange()
        {
            // Returns the same fixed range on every call, with both ends equal at -1.
            return new Range<int>( -1, -1 );
        }

        /// <inheritdoc />
        public override Range<int> GetFilterWavelengthRange()
        {
            return new Range<int>( (int) CommonConst.MINIMUM_FILTER_WAVELENGTH, (int) CommonConst.MAXIMUM_FILTER_WAVELENGTH );
        }

        /// <inheritdoc />
        public override IEnumerable<FilterTechnologyTypes> GetFilterTechnologies()
        {
            // Only one technology is listed, and it matches the default returned by
            // GetDefaultFilterTechnology.
            return new List<FilterTechnologyTypes> { FilterTechnologyTypes.Filter };
        }

        /// <inheritdoc />
        public override FilterTechnologyTypes GetDefaultFilterTechnology()
        {
            return FilterTechnologyTypes.Filter;
        }

        /// <inheritdoc />
        public override int GetFilterNameMaximumLength()
        {
            // Filter names are capped at 20 characters. The regular expression returned below also
            // requires at least one character, with every character drawn from a set of printable
            // ASCII codes.
            return (int) CommonConst.MAXIMUM_NAME_LENGTH;
        }

        /// <inheritdoc />
        public override string GetInstrumentStringValidationRegexp()
        {
            return CommonConst.NAME_VALIDATION_REGEXP;
        }
        #endregion

        /// <summary>
        /// Shake duration and on-time are both capped at 5 hours, while off-time may reach
        /// 23:59:59, the general step maximum.
        /// </summary>
        public override bool GetShakeTimingMaximumValues( out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax )
        {
            durationMax = CommonConst.SHAKE_DURATION_MAX;
            onTimeMax = CommonConst.SHAKE_ON_TIME_MAX;
            offTimeMax = CommonConst.SHAKE_OFF_TIME_MAX;
            return true;
        }

        /// <inheritdoc />
        public override string GetErrorMessage( int errorCode, bool isError, bool isWarning, bool prefix = true )
        {
            // A new ErrorProvider, backed by this reader's resource manager, is built on each
            // call; the instrument's name and serial number are passed along, and prefix is
            // forwarded unchanged.
            return new ErrorProvider().GetErrorMessage( errorCode, isError, isWarning, Instrument.Name, Instrument.SerialNumber, prefix );
        }
    }
}
