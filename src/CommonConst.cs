using System;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <summary>
    ///     Common constant values for the Multiskan FC reader.
    /// </summary>
    public static class CommonConst
    {
        /// <summary>
        ///     The lower limit temperature. (In 1/100 degree Celsius)
        /// </summary>
        public const int MINIMUM_MONITORING_TEMPERATURE_CENTICELSIUS = 100;

        /// <summary>
        ///     The upper limit temperature. (In 1/100 degree Celsius)
        /// </summary>
        public const int MAXIMUM_MONITORING_TEMPERATURE_CENTICELSIUS = 500;

        /// <summary>
        ///     The default value for the temperature. (In 1/100 degree Celsius)
        /// </summary>
        public const int DEFAULT_MONITORING_TEMPERATURE_CENTICELSIUS = 200;

        /// <summary>
        ///     The minimum wavelength.
        /// </summary>
        public const uint MINIMUM_FILTER_WAVELENGTH = 340;

        /// <summary>
        ///     The maximum wavelength.
        /// </summary>
        public const uint MAXIMUM_FILTER_WAVELENGTH = 850;

        /// <summary>
        ///     The default wavelength.
        /// </summary>
        public const uint DEFAULT_FILTER_WAVELENGTH = 500;

        /// <summary>
        ///     The maximum number of filters in measurement.
        /// </summary>
        public const int MAXIMUM_NUMBER_OF_FILTERS_IN_MEASUREMENT = 1;

        /// <summary>
        ///     The maximal length of the name of the filter.
        /// </summary>
        public const uint MAXIMUM_NAME_LENGTH = 20;

        /// <summary>
        ///     The regular expression to validate the filter name.
        /// </summary>
        public const string NAME_VALIDATION_REGEXP = "^[\\x20-\\x25\\x27-\\x7E]+$";

        /// <summary>
        ///     Number of available filter wells in Filter wheel.
        /// </summary>
        public const int NUMBER_OF_FILTER_POSITIONS_IN_FILTER_WHEEL = 10;

        /// <summary>
        /// Default kinetic loop shaking is off, but if switched on it runs continuously rather than
        /// cycling on and off.
        /// </summary>
        public const bool DEFAULT_KINETIC_LOOP_BACKGROUND_SHAKE_ON = false;
        public const bool DEFAULT_KINETIC_LOOP_BACKGROUND_SHAKE_CONTINUOUS = true;

        #region [ Step ] -----------------------------------------------------------------------------------------------
        #region [ Step FIXED Times ] ------------------------------------------------------------------------------------
        /// <summary>
        /// The UI limits (2 to 1000) are narrower than the model limits below (1 to 65535), so a
        /// loaded protocol may hold a count the editor cannot produce.
        /// </summary>
        public const int MINIMUM_KINETIC_LOOP_COUNT_UI = 2;
        public const int MAXIMUM_KINETIC_LOOP_COUNT_UI = 1000;
        public const int DEFAULT_KINETIC_LOOP_COUNT = 10;

        /// <summary>
        /// 65535 is the largest value a 16-bit unsigned count can hold.
        /// </summary>
        public const int MINIMUM_KINETIC_LOOP_COUNT = 1;
        public const int MAXIMUM_KINETIC_LOOP_COUNT = 65535;

        public const ShakeType DEFAULT_SHAKE_TYPE = ShakeType.Linear;
        public const ShakeEndType DEFAULT_SHAKE_END_TYPE = ShakeEndType.ShakeUntilEnd;
        public const ShakeSpeed DEFAULT_SHAKE_SPEED = ShakeSpeed.Normal;
        /// <summary>
        /// Each speed preset pairs a frequency with an amplitude; a faster preset uses a smaller
        /// amplitude, for example 5 Hz at 15 versus 20 Hz at 1.
        /// </summary>
        public const ushort SHAKE_LOW_FREQUENCY_HZ = 5;
        public const ushort SHAKE_LOW_AMPLITUDE_MM = 15;
        public const ushort SHAKE_MEDIUM_FREQUENCY_HZ = 11;
        public const ushort SHAKE_MEDIUM_AMPLITUDE_MM = 3;
        public const ushort SHAKE_HIGH_FREQUENCY_HZ = 20;
        public const ushort SHAKE_HIGH_AMPLITUDE_MM = 1;

        /// <summary>
        /// One second short of a day, so a step duration stays within a single 24-hour clock value
        /// (23:59:59).
        /// </summary>
        public static readonly TimeSpan GENERAL_STEP_MAXIMUM_DURATION = new TimeSpan( 23, 59, 59 );
        #endregion
        #region [ Step DEFAULT Times ] ----------------------------------------------------------------------------------
        /// <summary>
        /// A zero interval means kinetic iterations follow each other with no wait.
        /// </summary>
        public static readonly TimeSpan DEFAULT_KINETIC_INTERVAL = TimeSpan.Zero;
        /// <summary>
        ///     Kinetic duration is not set (there is no duration).
        /// </summary>
        public static readonly TimeSpan? DEFAULT_KINETIC_DURATION = null;
        #endregion
        #region [ Step MAXIMUM Times ] ----------------------------------------------------------------------------------
        /// <summary>
        /// A kinetic duration is capped at the general step maximum, 23:59:59.
        /// </summary>
        public static readonly TimeSpan MAXIMUM_KINETIC_DURATION = GENERAL_STEP_MAXIMUM_DURATION;
        #region [ Shake ] - Shake
        /// <summary>
        /// Plain shake steps allow 0 to 5 hours in 1-second increments; the default is 5 seconds.
        /// </summary>
        public static readonly TimeSpan SHAKE_DURATION_MAX = TimeSpan.FromHours( 5 );
        public static readonly TimeSpan SHAKE_DURATION_MIN = TimeSpan.Zero;
        public static readonly TimeSpan SHAKE_DURATION_STEP_MS = TimeSpan.FromSeconds( 1 );
        public static readonly TimeSpan SHAKE_DURATION_DEFAULT = TimeSpan.FromSeconds( 5 );
        #endregion
        #region [ Shake ] - Shake Measurement
        /// <summary>
        /// The on-time is capped at 5 hours, but the off-time may run up to the general step
        /// maximum of 23:59:59.
        /// </summary>
        public static readonly TimeSpan SHAKE_ON_TIME_MAX = TimeSpan.FromHours( 5 );
        public static readonly TimeSpan SHAKE_ON_TIME_MIN = TimeSpan.Zero;
        public static readonly TimeSpan SHAKE_ON_TIME_STEP_MS = TimeSpan.FromSeconds( 1 );
        public static readonly TimeSpan SHAKE_ON_TIME_DEFAULT = TimeSpan.FromSeconds( 5 );
        public static readonly TimeSpan SHAKE_OFF_TIME_MAX = GENERAL_STEP_MAXIMUM_DURATION;
        public static readonly TimeSpan SHAKE_OFF_TIME_MIN = TimeSpan.Zero;
        public static readonly TimeSpan SHAKE_OFF_TIME_STEP_MS = TimeSpan.FromSeconds( 1 );
        public static readonly TimeSpan SHAKE_OFF_TIME_DEFAULT = TimeSpan.FromSeconds( 5 );
        #endregion
        #region [ Shake ] - Kinetic
        /// <summary>
        /// The loop as a whole may last up to 7 days, much longer than any single step.
        /// </summary>
        public static readonly TimeSpan MAXIMUM_KINETIC_LOOP_DURATION = TimeSpan.FromDays( 7 );
        #endregion
        #endregion
        #endregion
        #region [ Steps ] ----------------------------------------------------------------------------------------------
        /// <summary>
        /// The allowed speeds run from 60 to 1200 RPM in steps of 60, giving 20 values.
        /// </summary>
        public static readonly int[] AllowedSpeedsRPM = { 60, 120, 180, 240, 300, 360, 420, 480, 540, 600, 660, 720, 780, 840, 900, 960, 1020, 1080, 1140, 1200 };
        #endregion
    }
}
