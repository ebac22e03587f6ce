/*
 * Builds new protocol steps with this reader's default settings. CreateProtocolStep fills shake,
 * kinetic loop and photometry steps from CommonConst defaults and hands every other step type to
 * the base creator with the same arguments. Whichever branch produced the step, a measurement step
 * is then switched to single-point measurement before it is returned.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <inheritdoc />
    public class DomainStepCreator: Reader.Domain.DomainStepCreator
    {
        public override ProtocolStep CreateProtocolStep(StepType protocolStepType,
            IEnumerable<WellLocation> defaultAreaSelection,
            string name = null,
            int measureGroupSize = 1 )
        {
            ProtocolStep returnValue = null;
            switch ( protocolStepType )
            {
                #region [ Shake ] - Step
                case StepType.Shake:
                {
                    // Shake defaults are 5 s total duration with 5 s on and 5 s off, normal speed,
                    // linear motion and shaking until the end; each call gets a fresh Guid, so no
                    // two created steps share an Id.
                    returnValue = new ShakeStep
                    {
                        Id = Guid.NewGuid(), Name = name,
                        ShakeDuration = CommonConst.SHAKE_DURATION_DEFAULT,
                        OnTime = CommonConst.SHAKE_ON_TIME_DEFAULT,
                        OffTime = CommonConst.SHAKE_OFF_TIME_DEFAULT,
                        Speed = CommonConst.DEFAULT_SHAKE_SPEED,
                        ShakeType = CommonConst.DEFAULT_SHAKE_TYPE,
                        ShakeEnd = CommonConst.DEFAULT_SHAKE_END_TYPE
                    };
                    break;
                }
                #endregion
                #region [ Kinetic Loop ] - Step
                case StepType.KineticLoop:
                {
                    // A kinetic loop starts with 10 iterations, a zero interval between them and
                    // TotalDuration null, meaning no duration is set; background shake starts off
                    // even though IsContinuousShake is preset to true.
                    returnValue = new KineticLoopStep
                    {
                        Id = Guid.NewGuid(), Name = name,
                        LoopCount = CommonConst.DEFAULT_KINETIC_LOOP_COUNT,
                        IterationInterval = CommonConst.DEFAULT_KINETIC_INTERVAL,
                        TotalDuration = CommonConst.DEFAULT_KINETIC_DURATION,
                        ShakeSpeed = CommonConst.DEFAULT_SHAKE_SPEED,
                        ShakeOnTime = CommonConst.SHAKE_ON_TIME_DEFAULT,
                        ShakeOffTime = CommonConst.SHAKE_OFF_TIME_DEFAULT,
                        BackGroundShake = CommonConst.DEFAULT_KINETIC_LOOP_BACKGROUND_SHAKE_ON,
                        IsContinuousShake = CommonConst.DEFAULT_KINETIC_LOOP_BACKGROUND_SHAKE_CONTINUOUS
                    };
                    break;
                }
                #endregion
                #region [ Photometry ] - Step
                case StepType.Photometry:
                {
                    // Photometry steps are created in continuous mode; no filter or wavelength is
                    // assigned here.
                    returnValue = new PhotometricFilterMeasurementStep
                    {
                        Id = Guid.NewGuid(), Name = name,
                        ContinuousMode = true
                    };
                    break;
                }
                #endregion
                default:
                {
                    // Any other step type is built by the base creator, with all four arguments
                    // passed through unchanged.
                    returnValue = base.CreateProtocolStep( protocolStepType, defaultAreaSelection, name, measureGroupSize );
                    break;
                }
            }

            // This runs after the switch, so it also covers steps the base creator returned; a
            // null result, or any step that is not a MeasurementStep, passes through unchanged.
            if ( returnValue is MeasurementStep measurementStep )
                measurementStep.SetSinglePointMeasurement();

            return returnValue;
        }
    }
}
