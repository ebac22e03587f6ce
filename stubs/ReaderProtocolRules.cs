// Stand-in for the reader platform (Brimerel.MIP.Reader.Domain), not the real platform.
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Reader.Domain
{
    /// <summary>
    /// The protocol rules that every reader shares; an instrument's rules derive from it.
    /// </summary>
    public abstract class ReaderProtocolRules
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReaderProtocolRules" /> class.
        /// </summary>
        /// <param name="session">The session whose protocol the rules check.</param>
        protected ReaderProtocolRules( Session session )
        {
            CurrentSession = session;
        }

        /// <summary>
        /// Gets the session whose protocol the rules check.
        /// </summary>
        public Session CurrentSession { get; }

        /// <summary>
        /// Gets what the editor may offer for the instrument.
        /// </summary>
        public IProtocolCapabilityKnowledge CapabilityKnowledge { get; protected set; }

        /// <summary>
        /// Gets the limits and texts of the instrument.
        /// </summary>
        public InstrumentCapabilityBase InstrumentCapability { get; protected set; }

        /// <summary>
        /// Gets the lowest and highest kinetic loop count that the editor offers.
        /// </summary>
        public abstract void GetKineticLoopLimits( out int min, out int max );

        /// <summary>
        /// Validates the settings of the protocol itself; entries are added to <paramref name="errors" />.
        /// </summary>
        public abstract bool ValidateProtocolRoot( Protocol protocol, List<ValidationError> errors );

        /// <summary>
        /// Validates one step; entries are added to <paramref name="errors" />.
        /// </summary>
        public abstract bool ValidateStep( IProtocolStep step, List<ValidationError> errors );

        /// <summary>
        /// Gets what must be read from the instrument before the protocol runs, or null for nothing.
        /// </summary>
        public abstract PreExecutionCheckRequest GetPreExecutionCheckRequest( bool checkPlateBeforeExecution );

        /// <summary>
        /// Checks the protocol against the connected instrument; entries are added to <paramref name="errors" />.
        /// </summary>
        public abstract bool PreExecutionValidate( IInstrument actualInstrument, bool checkPlateBeforeExecution, List<PreExecutionInformation> errors );

        /// <summary>
        /// Gives a new step the instrument's initial settings.
        /// </summary>
        public abstract void InitializeStep( ProtocolStep step );

        /// <summary>
        /// Checks the monitoring temperature against the instrument's limits; unset is valid.
        /// </summary>
        protected bool ValidateTemperatureMonitoring( Protocol protocol, List<ValidationError> errors )
        {
            int? temperature = protocol.MonitoringTemperatureCentiCelsius;
            if ( temperature.HasValue
                && InstrumentCapability.GetMonitoringTemperatureCentiCelsiusLimits( out _, out int min, out int max )
                && ( temperature < min || temperature > max ) )
            {
                errors.Add( NewError( nameof( Protocol.MonitoringTemperatureCentiCelsius ),
                    string.Format( "The monitoring temperature must be from {0} to {1} hundredths of a degree Celsius.", min, max ), Guid.Empty ) );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the shake times of a shake step or kinetic loop against the instrument's maxima;
        /// the first time over its maximum gives <paramref name="error" />.
        /// </summary>
        protected bool ValidateMaximumShakeTimes( ProtocolStep step, out ValidationError error )
        {
            error = null;
            if ( !InstrumentCapability.GetShakeTimingMaximumValues( out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax ) )
            {
                return true;
            }

            var times = new List<(string Property, TimeSpan? Value, TimeSpan Maximum)>();
            if ( step is ShakeStep shake )
            {
                times.Add( ( ShakeStep.PROPERTY_NAME_SHAKE_DURATION, shake.ShakeDuration, durationMax ) );
                times.Add( ( ShakeStep.PROPERTY_NAME_ON_TIME, shake.OnTime, onTimeMax ) );
                times.Add( ( ShakeStep.PROPERTY_NAME_OFF_TIME, shake.OffTime, offTimeMax ) );
            }
            else if ( step is KineticLoopStep loop )
            {
                times.Add( ( nameof( KineticLoopStep.ShakeOnTime ), loop.ShakeOnTime, onTimeMax ) );
                times.Add( ( nameof( KineticLoopStep.ShakeOffTime ), loop.ShakeOffTime, offTimeMax ) );
            }

            foreach ( var time in times )
            {
                if ( time.Value > time.Maximum )
                {
                    error = NewError( time.Property, string.Format( "{0} must be at most {1}.", time.Property, time.Maximum ), step.Id );
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that an area selects at least one well.
        /// </summary>
        protected bool ValidateAreaStep( AreaDefinitionStep step, List<ValidationError> errors )
        {
            if ( step.Wells.Count == 0 )
            {
                errors.Add( NewError( nameof( AreaDefinitionStep.Wells ), "The area selects no well.", step.Id ) );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks that the session's instrument can perform a measurement step.
        /// </summary>
        protected bool ValidateMeasurementStep( MeasurementStep step, List<ValidationError> errors )
        {
            Instrument instrument = CurrentSession.Instrument;
            if ( !step.Validate( instrument.GetMeasurementMethods(), instrument.GetMeasurementTechnologyTypes() ) )
            {
                errors.Add( NewError( nameof( step.Type ), "The instrument cannot perform this measurement.", step.Id ) );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks that the step may stand where it is in the protocol.
        /// </summary>
        protected bool CanHaveProtocolStep( IProtocolStep step, List<ValidationError> errors )
        {
            // The stand-in protocol is a flat list with no nesting rules, so every step may stand anywhere.
            return true;
        }

        /// <summary>
        /// Checks a pause step: a negative time is invalid, no time is a valid pause.
        /// </summary>
        protected virtual bool ValidatePauseStep( PauseStep step, List<ValidationError> errors )
        {
            if ( step.PauseTime < TimeSpan.Zero )
            {
                errors.Add( NewError( PauseStep.PROPERTY_NAME_PAUSE_TIME, "The pause time cannot be negative.", step.Id ) );
                return false;
            }
            return true;
        }

        private static ValidationError NewError( string property, string message, Guid stepId )
        {
            return new ValidationError
            {
                Category = ValidationErrorCategory.Dynamic,
                Severity = Severity.Warning,
                Property = property,
                Message = message,
                StepId = stepId
            };
        }
    }

    /// <summary>
    /// The check that the platform makes before a protocol runs; an instrument's checker derives from it.
    /// </summary>
    /// <typeparam name="TRules">The instrument's protocol rules.</typeparam>
    public abstract class ReaderPreExecutionChecker<TRules> where TRules : ReaderProtocolRules
    {
        /// <summary>
        /// Checks the session's protocol against the instrument connected to the engine.
        /// </summary>
        /// <param name="engine">The engine of the connected instrument.</param>
        /// <param name="session">The session.</param>
        /// <param name="rules">The rules of the session's instrument.</param>
        /// <param name="checkPlateBeforeExecution">Whether the plate is checked before the run.</param>
        /// <param name="information">Receives the entries of the check.</param>
        /// <returns><c>true</c> when the protocol can run.</returns>
        public bool CheckBeforeExecution( IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information )
        {
            return Check( engine, session, rules, checkPlateBeforeExecution, information );
        }

        /// <summary>
        /// Checks that the connected instrument is the session's instrument.
        /// </summary>
        protected virtual bool Check( IExecutionEngine engine, Session session, TRules rules, bool checkPlateBeforeExecution, List<PreExecutionInformation> information )
        {
            IInstrument actualInstrument = engine.GetActualInstrument();
            if ( actualInstrument.SerialNumber != session.Instrument.SerialNumber )
            {
                information.Add( new PreExecutionInformation( PreExecutionInformationType.Error )
                {
                    Message = "The connected instrument is not the instrument of the session."
                } );
                return false;
            }
            return true;
        }
    }
}
