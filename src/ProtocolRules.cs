/*
 * Validates protocol content for this reader and prepares new steps. ValidateStep sends each step
 * to a validator chosen by its type; each validator adds ValidationError entries to the caller's
 * list and returns false when a rule fails, and the result is then combined with the base
 * CanHaveProtocolStep check. Before a run, GetPreExecutionCheckRequest asks for photometric filter
 * confirmation when the protocol has a photometric measurement step, and PreExecutionValidate
 * compares the protocol against the actual instrument. Shake rules use ShakeSpeedCalculator for a
 * minimum time per speed, and filter checks and step initialization read the session's instrument
 * filter list.
 */
namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Brimerel.MIP.Platform.Domain;
	using Brimerel.MIP.Reader.Domain;
	using ResourceTexts = Brimerel.MIP.Reader.MultiskanFC.Domain.Resources.MultiskanFC_Domain_Resources;

	public class ProtocolRules : ReaderProtocolRules
	{
		public ProtocolRules(Session session)
			: base(session)
		{
			// session.Instrument is read here, so the constructor needs a non-null session that
			// carries an instrument.
			this.CapabilityKnowledge = new ProtocolCapabilityKnowledge();
			this.InstrumentCapability = new InstrumentCapability(session.Instrument);
		}

		public override void GetKineticLoopLimits(out int min, out int max)
		{
			// Reports only the UI limits, while ValidateKineticLoopStep enforces the tighter of
			// the UI and internal limits, so a value allowed here can still fail validation.
			min = CommonConst.MINIMUM_KINETIC_LOOP_COUNT_UI;
			max = CommonConst.MAXIMUM_KINETIC_LOOP_COUNT_UI;
		}

		public override bool ValidateProtocolRoot(Brimerel.MIP.Platform.Domain.Protocol protocol, List<ValidationError> errors)
		{
			// Temperature monitoring is the only root-level rule checked here.
			if (!this.ValidateTemperatureMonitoring(protocol, errors))
			{
				return false;
			}

			return true;
		}

		public override bool ValidateStep(IProtocolStep step, List<ValidationError> errors)
		{
			bool bResult = false;
			// Each case casts with 'as', so a step's Type must match its runtime class for the
			// validator to receive a non-null step.
			switch (step.Type)
			{
				case StepType.Shake:
					bResult = this.ValidateShakeStep(step as ShakeStep, errors);
					break;
				case StepType.KineticLoop:
					bResult = this.ValidateKineticLoopStep(step as KineticLoopStep, errors);
					break;
				case StepType.AreaDefinition:
					bResult = this.ValidateAreaStep(step as AreaDefinitionStep, errors);
					break;
				case StepType.Pause:
					bResult = this.ValidatePauseStep(step as PauseStep, errors);
					break;
				case StepType.PhotometricFilterMeasurement:
					bResult = this.ValidatePhotometricFilterMeasurementStep(step as PhotometricFilterMeasurementStep, errors);
					break;
				case StepType.PlateIn:
                    bResult = this.ValidatePlateInStep(step as PlateInStep, errors);
                    break;
                case StepType.PlateOut:
                    bResult = this.ValidatePlateOutStep(step as PlateOutStep, errors);
                    break;
				default:
					// Step types without a case throw instead of returning false, so every new
					// StepType needs its own case here.
					throw new ArgumentOutOfRangeException("No implementation of this step type validation.");
			}

			// The compound '&=' always evaluates CanHaveProtocolStep, so its errors are collected
			// even when the type-specific validation has already failed.
			bResult &= this.CanHaveProtocolStep(step, errors);

			errors = errors.SortBySeverity();
			return bResult;
		}

		public override PreExecutionCheckRequest GetPreExecutionCheckRequest(bool checkPlateBeforeExecution)
		{
			// A null result means no pre-execution question; this happens when there is no session
			// or no photometric step.
			PreExecutionCheckRequest request = null;
			if (this.CurrentSession != null)
			{
				if (this.CurrentSession.Protocol == null)
				{
					// A session that exists without a protocol is treated as a broken state, not
					// as a case with nothing to check.
					throw new Exception("Session must have protocol");
				}

				if (this.CurrentSession.Protocol.ProtocolSteps.Any(s => s.Type == StepType.PhotometricFilterMeasurement))
				{
					request = new PreExecutionCheckRequest();
					request.AskPhotometricFilters = true;
				}
			}

			return request;
		}

		public override bool PreExecutionValidate(IInstrument actualInstrument, bool checkPlateBeforeExecution, List<PreExecutionInformation> errors)
		{
			//check measurement technology/methods match between instrument and step
			MeasurementMethods availableMethods = actualInstrument.GetMeasurementMethods();
			MeasurementTechnologyTypes availableTechnologies = actualInstrument.GetMeasurementTechnologyTypes();
			// The foreach casts each step to MeasurementStep, so every step for which
			// IsMeasurementStep is true must be that type.
			foreach (MeasurementStep measurementStep in this.CurrentSession.Protocol.ProtocolSteps.Where(s => s.IsMeasurementStep()))
			{
				if (!measurementStep.Validate(availableMethods, availableTechnologies))
				{
					PreExecutionInformation error = new PreExecutionInformation(PreExecutionInformationType.Error)
					{
						Message = string.Format(ResourceTexts.RulesErrorMeasureMethodOrTechnologyMissing, measurementStep.Name)
					};
					errors.Add(error);
					return false;
				}
			}

			if (this.CurrentSession.Protocol.ProtocolSteps.Any(s => s.Type == StepType.PhotometricFilterMeasurement))
			{
				var existingFilters = actualInstrument.GetInstrumentFilters();
				foreach (PhotometricFilter photoFilter in this.CurrentSession.Protocol.GetPhotometricFilters())
				{
					// Each protocol filter must match at least one installed filter through
					// IsCorresponding; a single unmatched filter fails the whole check.
					if (!existingFilters.Any(f => photoFilter.IsCorresponding(f)))
					{
						// protocol filter is not installed on the instrument
                        PreExecutionInformation error = new PreExecutionInformation(PreExecutionInformationType.Error)
                        {
							Message = ResourceTexts.RulesErrorFilterMissingFromInstrument
						};
						errors.Add(error);
						return false;
					}
				}
			}

			return true;
		}

		public override void InitializeStep(ProtocolStep step)
		{
			// Only photometric measurement steps get initialization; steps of every other type are
			// left unchanged.
			switch (step.Type)
			{
				case StepType.PhotometricFilterMeasurement:
					this.InitializePhotometricStepFilters(step as PhotometricFilterMeasurementStep);
					break;
			}
		}

		protected override bool ValidatePauseStep(PauseStep step, List<ValidationError> errors)
		{
			// The base result is kept, and the duration limit can only turn it false; a null
			// PauseTime skips the limit.
			bool result = base.ValidatePauseStep(step, errors);

			if (step.PauseTime.HasValue)
			{
				if (step.PauseTime.Value > CommonConst.GENERAL_STEP_MAXIMUM_DURATION)
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = PauseStep.PROPERTY_NAME_PAUSE_TIME,
						Message = string.Format(ResourceTexts.RulesErrorStepMaxDuration, CommonConst.GENERAL_STEP_MAXIMUM_DURATION),
						StepId = step.Id
					});
					result = false;
				}
			}

			return result;
		}

		protected bool ValidatePlateInStep(PlateInStep step, List<ValidationError> errors)
		{
			// This step has no rules of its own; the method gives ValidateStep a target, and
			// CanHaveProtocolStep still runs afterwards.
			return true;
		}

		protected bool ValidatePlateOutStep(PlateOutStep step, List<ValidationError> errors)
		{
			return true;
		}

		protected bool ValidateShakeStep(ShakeStep step, List<ValidationError> errors)
		{
			bool result = true;

			ValidationError validationError;
			// The maximum-shake-time check is independent of the checks below, so it can add an
			// error in addition to theirs.
			if (!this.ValidateMaximumShakeTimes(step, out validationError))
			{
				errors.Add(validationError);
				result = false;
			}

			// The checks are nested: a duration is required, then a speed, then a speed that
			// ShakeSpeedCalculator knows; a missing level adds one warning and skips the deeper
			// checks.
			if (step.ShakeDuration != null)
			{
				if (step.Speed.HasValue)
				{
					TimeSpan minTime;
					if (ShakeSpeedCalculator.GetMinimumTime(step.Speed.Value, out minTime))
					{
						// For example, with a minimum time of 0.2 s, a 0.1 s duration adds this
						// warning, while 0.2 s passes.
						if (step.ShakeDuration < minTime)
						{
							errors.Add(new ValidationError
							{
								Category = ValidationErrorCategory.Dynamic,
								Severity = Severity.Warning,
								Property = ShakeStep.PROPERTY_NAME_SHAKE_DURATION,
								Message = ResourceTexts.RulesErrorShakeDurationTooShortForSpeed,
								StepId = step.Id
							});
							result = false;
						}

						// For orbital shaking, one on/off period must last at least the minimum
						// time: OnTime 0.15 s plus OffTime 0.1 s gives 0.25 s, which passes a 0.2
						// s minimum; a null OffTime counts as zero.
						if (step.ShakeType == ShakeType.Orbital)
						{
							if (step.OnTime != null)
							{
								TimeSpan duration = step.OnTime.Value;
								if (step.OffTime != null)
								{
									duration += step.OffTime.Value;
								}

								if (duration < minTime)
								{
									errors.Add(new ValidationError
									{
										Category = ValidationErrorCategory.Dynamic,
										Severity = Severity.Warning,
										Property = ShakeStep.PROPERTY_NAME_ON_TIME,
										Message = ResourceTexts.RulesErrorShakeOnTimeTooShort,
										StepId = step.Id
									});
									result = false;
								}
							}
							else
							{
								// Only reached when OnTime is null, so every orbital step without
								// an on-time gets this warning.
								if (step.OnTime == null)
								{
									errors.Add(new ValidationError
									{
										Category = ValidationErrorCategory.Dynamic,
										Severity = Severity.Warning,
										Property = ShakeStep.PROPERTY_NAME_ON_TIME,
										Message = ResourceTexts.RulesErrorShakeOnTimeNoValue,
										StepId = step.Id
									});
									result = false;
								}

								if (step.OffTime == null && step.OnTime < step.ShakeDuration)
								{
									errors.Add(new ValidationError
									{
										Category = ValidationErrorCategory.Dynamic,
										Severity = Severity.Warning,
										Property = ShakeStep.PROPERTY_NAME_OFF_TIME,
										Message = ResourceTexts.RulesErrorShakeOnTimeNoValue,
										StepId = step.Id
									});
									result = false;
								}
							}
						}
					}
					else
					{
						// GetMinimumTime returns false only for a speed outside Slow, Normal and
						// Fast.
						errors.Add(new ValidationError
						{
							Category = ValidationErrorCategory.Dynamic,
							Severity = Severity.Warning,
							Property = "Speed",
							Message = ResourceTexts.RulesErrorShakeUnknownShakeSpeed,
							StepId = step.Id
						});
						result = false;
					}
				}
				else
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = "Speed",
						Message = ResourceTexts.RulesErrorShakeNoSpeed,
						StepId = step.Id
					});
					result = false;
				}
			}
			else
			{
				errors.Add(new ValidationError
				{
					Category = ValidationErrorCategory.Dynamic,
					Severity = Severity.Warning,
					Property = ShakeStep.PROPERTY_NAME_SHAKE_DURATION,
					Message = ResourceTexts.RulesErrorShakeDurationNoValue,
					StepId = step.Id
				});
				result = false;
			}

			return result;
		}

		protected bool ValidateKineticLoopStep(KineticLoopStep step, List<ValidationError> errors)
		{
			bool result = true;

			// loopCount or total duration
			if (step.GetTotalDurationCentiseconds() <= 0)
			{
				// The step needs either a positive total duration or a loop count above zero; a
				// null count and a zero count both fail when no duration is set.
				if (!step.LoopCount.HasValue || step.LoopCount.Value == 0)
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = KineticLoopStep.PROPERTY_NAME_LOOP_COUNT,
						Message = ResourceTexts.RulesErrorKineticLoopNoLoopCountOrDuration,
						StepId = step.Id
					});
					result = false;
				}
			}

			// loopCount limit
			if (step.LoopCount.HasValue)
			{
				// The stricter (larger) of the internal and UI minimums is enforced.
				int min = Math.Max(CommonConst.MINIMUM_KINETIC_LOOP_COUNT, CommonConst.MINIMUM_KINETIC_LOOP_COUNT_UI);
				if (step.LoopCount.Value > 0)       // =0 => duration mode
				{
					if (step.LoopCount.Value < min)
					{
						errors.Add(new ValidationError
						{
							Category = ValidationErrorCategory.Dynamic,
							Severity = Severity.Warning,
							Property = KineticLoopStep.PROPERTY_NAME_LOOP_COUNT,
							Message = string.Format(ResourceTexts.RulesErrorLoopCountUnderMin, min),
							StepId = step.Id
						});
						result = false;
					}
				}

				// The stricter (smaller) of the internal and UI maximums is enforced, and it
				// applies even when the count is zero.
				int max = Math.Min(CommonConst.MAXIMUM_KINETIC_LOOP_COUNT, CommonConst.MAXIMUM_KINETIC_LOOP_COUNT_UI);
				if (step.LoopCount.Value > max)
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = KineticLoopStep.PROPERTY_NAME_LOOP_COUNT,
						Message = string.Format(ResourceTexts.RulesErrorLoopCountOverMax, max),
						StepId = step.Id
					});
					result = false;
				}

				if (step.TotalDuration != null)
				{
					if (step.IterationInterval != null)
					{
						double totalDurationMilliSec = step.TotalDuration.Value.TotalMilliseconds;
						double iterationIntervalMilliSec = step.IterationInterval.Value.TotalMilliseconds;
						// Convert.ToInt64 rounds to the nearest millisecond.
						long totalDurationInt = Convert.ToInt64(totalDurationMilliSec);
						long iterationIntervalInt = Convert.ToInt64(iterationIntervalMilliSec);

						// If iteration interval is zero, test if total duration is zero too, else trigger a warning.
						if (iterationIntervalInt == 0)
						{
							// This compares the unrounded total, so a total that rounds to 0 ms
							// but is not exactly zero still adds the warning.
							if (totalDurationMilliSec != 0)
							{
								errors.Add(new ValidationError
								{
									Category = ValidationErrorCategory.Dynamic,
									Severity = Severity.Warning,
									Property = KineticLoopStep.PROPERTY_NAME_ITERATION_INTERVAL,
									Message = ResourceTexts.RulesErrorKineticIntervalNotZero,
									StepId = step.Id
								});
								result = false;
							}
						}
						else
						{
							// Calculate maximum kinetic loop count
							long maxCalculateCount = totalDurationInt / iterationIntervalInt + 1;
							// The start iteration plus one per interval: 10000 ms total with a
							// 1000 ms interval gives 10000 / 1000 + 1 = 11; an overrun is reported
							// as Info and does not set result to false.
							if (totalDurationInt > 0 && iterationIntervalInt > 0 && maxCalculateCount > max)
							{
								errors.Add(new ValidationError
								{
									Category = ValidationErrorCategory.Dynamic,
									Severity = Severity.Info,
									Property = KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION,
									Message = string.Format(ResourceTexts.RulesErrorKineticLoopCountTooBig, max, maxCalculateCount),
									StepId = step.Id
								});
							}
						}
					}
				}
			}
			else if (step.IterationInterval != null)
			{
				// Without a loop count, a zero interval is the only interval rule checked in this
				// branch.
				if (step.IterationInterval.Value == TimeSpan.Zero)
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = KineticLoopStep.PROPERTY_NAME_ITERATION_INTERVAL,
						Message = ResourceTexts.RulesErrorKineticIntervalNotZero,
						StepId = step.Id
					});
					result = false;
				}
			}

			// total duration limit
			if (step.TotalDuration != null)
			{
				// The duration cap applies whether or not a loop count is set.
				if (step.TotalDuration.Value > CommonConst.MAXIMUM_KINETIC_LOOP_DURATION)
				{
					errors.Add(new ValidationError
					{
						Category = ValidationErrorCategory.Dynamic,
						Severity = Severity.Warning,
						Property = KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION,
						Message = string.Format(ResourceTexts.RulesErrorKineticLoopDurationTooLong, CommonConst.MAXIMUM_KINETIC_LOOP_DURATION),
						StepId = step.Id
					});
					result = false;
				}

				if (step.IterationInterval != null)
				{
					// An interval longer than the total duration would leave no room for a second
					// iteration.
					if (step.IterationInterval.Value.TotalMilliseconds > step.TotalDuration.Value.TotalMilliseconds)
					{
						errors.Add(new ValidationError
						{
							Category = ValidationErrorCategory.Dynamic,
							Severity = Severity.Warning,
							Property = KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION,
							Message = ResourceTexts.RulesErrorKineticIntervalLongerThanTotalDuration,
							StepId = step.Id
						});
						result = false;
					}
				}
			}

			ValidationError validationError;
			// The shake-time check runs last and independently of the loop rules, so its error
			// adds to theirs.
			if (!this.ValidateMaximumShakeTimes(step, out validationError))
			{
				errors.Add(validationError);
				result = false;
			}

			return result;
		}

		protected bool ValidatePhotometricFilterMeasurementStep(PhotometricFilterMeasurementStep step, List<ValidationError> errors)
		{
			// Both validators run as separate statements before the results are combined, so the
			// errors of both are collected.
			bool result = this.ValidateMeasurementStep(step, errors);

			bool goodFilters = this.ValidatePhotometricFilters(step, errors);

			return result && goodFilters;
		}

		private bool ValidatePhotometricFilters(PhotometricFilterMeasurementStep step, List<ValidationError> errors)
		{
			// At most one error is produced per call: an empty list, too many filters, or the
			// first filter the instrument lacks, in that order of priority.
			string message = null;
			var filters = step.Filters;

			if (filters.Count == 0)
			{
				// no filters
				message = ResourceTexts.RulesErrorNoFilters;
			}
			else if (filters.Count > CommonConst.MAXIMUM_NUMBER_OF_FILTERS_IN_MEASUREMENT)
			{
				message = string.Format(ResourceTexts.RulesErrorTooManyFilters, CommonConst.MAXIMUM_NUMBER_OF_FILTERS_IN_MEASUREMENT);
			}

			if (message == null)
			{
				// Step filters are checked only against the dynamic container of the photometric
				// cassette on the session's instrument.
				IList<Filter> instrumentFilters = this.CurrentSession.Instrument.GetFilters(InstrumentModuleType.PhotometricCassette, FilterContainerType.Dynamic);
				// Finds the first step filter that has no corresponding instrument filter; its
				// name, position and wavelength go into the message.
				PhotometricFilter missingFilter = filters.FirstOrDefault(filter => !instrumentFilters.Any(instrumentFilter => filter.IsCorresponding(instrumentFilter)));

				if (missingFilter != null)
				{
					message = string.Format(ResourceTexts.RulesErrorInvalidFilter, missingFilter.Name, missingFilter.FilterPosition, missingFilter.Wavelength);
				}
			}

			if (message != null)
			{
				errors.Add(new ValidationError
				{
					Category = ValidationErrorCategory.Dynamic,
					Severity = Severity.Warning,
					Property = PhotometricFilterMeasurementStep.PROPERTY_NAME_FILTERS,
					Message = message,
					StepId = step.Id
				});
			}

			return message == null;
		}

		private void InitializePhotometricStepFilters(PhotometricFilterMeasurementStep step)
		{
			// The seed filter is the installed filter with the lowest position; with no installed
			// filters the step is left unchanged.
			Filter firstFilter = this.CurrentSession.Instrument.GetFilters(InstrumentModuleType.PhotometricCassette, FilterContainerType.Dynamic).OrderBy(x => x.Position).FirstOrDefault();
			if (null == firstFilter)
			{
				return;
			}

			PhotometricFilter newFilter = new PhotometricFilter
			{
				Id = Guid.NewGuid(),
				FilterPosition = firstFilter.Position,
				Wavelength = firstFilter.Wavelength,
				Name = firstFilter.Name
			};

			// Any filters already on the step are replaced by this single new filter with a fresh
			// Id.
			step.Filters = new List<PhotometricFilter> { newFilter };
		}
	}
}
