/*
 * Describes which protocol settings this reader lets the user adjust, using fixed answers. Twelve
 * of the fifteen flags are false; dynamic range, shake speed presets and shake end-time editing
 * are enabled, and precision mode is fixed at Optimal. Each numeric value member (the four well
 * interval values, default shake speed, default shaking force and the well fill limit) throws an
 * Exception with the message "Value not selectable" when read. Code that reads one of them for
 * this reader therefore fails at run time; related flags such as IsWellIntervalAdjustable and
 * IsShakingForceSelectable are false.
 */
using System;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <inheritdoc />
    public class ProtocolCapabilityKnowledge : IProtocolCapabilityKnowledge
    {
		/// <inheritdoc />
        public PrecisionMeasurementModeType PrecisionMeasurementModeType => PrecisionMeasurementModeType.Optimal;

        /// <inheritdoc />
        public bool IsExecutionOrderAdjustable => false;

        /// <inheritdoc />
        public bool IsSettleDelaySelectable => false;

		/// <inheritdoc />
        public bool IsWellIntervalAdjustable => false;

		/// <inheritdoc />
        public bool IsShakeEndTimeModifyVisible => true;

        /// <inheritdoc />
        public int WellIntervalMsMin => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public int WellIntervalMsMax => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public int WellIntervalMsDefault => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public int WellIntervalMsStep => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public bool IsSamplingTimeAdjustable => false;

		/// <inheritdoc />
        public bool IsDynamicRangeAdjustable => true;

        /// <inheritdoc />
        public bool IsMeasurementIntervalAdjustable => false;

        /// <inheritdoc />
        public bool IsLagTimeAdjustable => false;

        /// <inheritdoc />
        public bool IsGasAtmosphereCheckSelectable => false;

        /// <inheritdoc />
        public bool AreShakeSpeedPresetsAvailable => true;

        /// <inheritdoc />
        public bool IsShakeFrequencySelectable => false;
        
        /// <inheritdoc />
        public int DefaultShakeSpeedRPM => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public bool IsShakingForceSelectable => false;
        
        /// <inheritdoc />
        public int DefaultShakingForce => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public bool IsMeasurementGroupSizeSelectable => false;

        /// <inheritdoc />
        public bool IsSmallerApertureSelectable => false;

        /// <inheritdoc />
        public uint WellMaxFillLimit => throw new Exception( "Value not selectable" );

        /// <inheritdoc />
        public bool IsFilterPairs => false;

        /// <inheritdoc />
        public bool IsPathLengthCorrectionSelectable( IProtocolStep step )
        {
            // Path length correction is never offered: the answer is false whatever step is
            // passed.
            return false;
        }
    }
}
