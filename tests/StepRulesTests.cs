/*
 * Tests the defaults of created steps and the validation rules of each step type against a
 * platform with 405 nm at position 1 and 450 nm at position 2. Most tests apply one change from a
 * TheoryData table to a fresh step, then expect either no errors or exactly one error naming the
 * property at fault. ShakeSpeedCalculator is checked on its own for each preset's frequency,
 * amplitude and minimum time.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.Domain;
using Xunit;
using Texts = Brimerel.MIP.Reader.MultiskanFC.Domain.Resources.MultiskanFC_Domain_Resources;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain.Tests
{
    public class StepRulesTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets a fresh platform.
        /// </summary>
        private readonly Platform platform = new Platform( MeasurementMethods.Photometric, (1, 405), (2, 450) );

        [Fact]
        public void StepCreatorGivesTheInstrumentsDefaults()
        {
            var shake = platform.Create<ShakeStep>( StepType.Shake );
            Assert.Equal( ("Shake", TimeSpan.FromSeconds( 5 ), TimeSpan.FromSeconds( 5 ), TimeSpan.FromSeconds( 5 )), (shake.Name, shake.ShakeDuration, shake.OnTime, shake.OffTime) );
            Assert.Equal( (ShakeSpeed.Normal, ShakeType.Linear, ShakeEndType.ShakeUntilEnd), (shake.Speed.Value, shake.ShakeType, shake.ShakeEnd) );

            var loop = platform.Create<KineticLoopStep>( StepType.KineticLoop );
            // An interval of zero with no total duration is valid as created, per the first
            // KineticLoopCases row.
            Assert.Equal( (10, TimeSpan.Zero, null), (loop.LoopCount, loop.IterationInterval, loop.TotalDuration) );
            Assert.Equal( (ShakeSpeed.Normal, false, true), (loop.ShakeSpeed, loop.BackGroundShake, loop.IsContinuousShake) );

            // Created with StepType.Photometry, yet the step reports PhotometricFilterMeasurement;
            // it starts in continuous, single-point mode with no filter chosen.
            var photometry = platform.Create<PhotometricFilterMeasurementStep>( StepType.Photometry );
            Assert.Equal( StepType.PhotometricFilterMeasurement, photometry.Type );
            Assert.True( photometry.ContinuousMode );
            Assert.True( photometry.IsSinglePointMeasurement );
            Assert.Empty( photometry.Filters );

            Assert.Single( platform.Create<AreaDefinitionStep>( StepType.AreaDefinition ).Wells );
            Assert.Null( platform.Create<PauseStep>( StepType.Pause ).PauseTime );
            Assert.Equal( "PlateOut", platform.Create<PlateOutStep>( StepType.PlateOut ).Name );
            Assert.NotEqual( Guid.Empty, platform.Create<PlateInStep>( StepType.PlateIn ).Id );
        }

        /// <summary>
        /// Each row is a change to a default shake step, the property of the single expected error
        /// or null for none, and the expected message or null to accept any. Fast has a 100 ms
        /// minimum, so 50 ms is too short; Slow needs 400 ms, so a 100 ms on-time fails with one
        /// error on OnTime though OffTime is as short. "Speed" is written out because ShakeStep has
        /// no constant for it. An on-time of five hours plus a second passes the maximum of five
        /// hours.
        /// </summary>
        public static TheoryData<Action<ShakeStep>, string, string> ShakeCases => new TheoryData<Action<ShakeStep>, string, string>
        {
            { s => { }, null, null },
            { s => { s.Speed = ShakeSpeed.Fast; s.ShakeDuration = TimeSpan.FromMilliseconds( 50 ); }, ShakeStep.PROPERTY_NAME_SHAKE_DURATION, Texts.RulesErrorShakeDurationTooShortForSpeed },
            { s => { s.ShakeType = ShakeType.Orbital; s.Speed = ShakeSpeed.Slow; s.OnTime = s.OffTime = TimeSpan.FromMilliseconds( 100 ); }, ShakeStep.PROPERTY_NAME_ON_TIME, Texts.RulesErrorShakeOnTimeTooShort },
            { s => { s.ShakeType = ShakeType.Orbital; s.OnTime = null; }, ShakeStep.PROPERTY_NAME_ON_TIME, Texts.RulesErrorShakeOnTimeNoValue },
            { s => s.Speed = null, "Speed", Texts.RulesErrorShakeNoSpeed },
            { s => s.Speed = (ShakeSpeed) 9, "Speed", Texts.RulesErrorShakeUnknownShakeSpeed },
            { s => s.ShakeDuration = null, ShakeStep.PROPERTY_NAME_SHAKE_DURATION, Texts.RulesErrorShakeDurationNoValue },
            { s => s.OnTime = TimeSpan.FromHours( 5 ).Add( TimeSpan.FromSeconds( 1 ) ), ShakeStep.PROPERTY_NAME_ON_TIME, null }
        };

        [Theory]
        [MemberData( nameof( ShakeCases ) )]
        public void ShakeStepRules( Action<ShakeStep> change, string property, string message )
        {
            var step = platform.Create<ShakeStep>( StepType.Shake );
            change( step );

            // Validate must return true exactly when no error is expected.
            Assert.Equal( property == null, platform.Validate( step, out List<ValidationError> errors ) );
            if ( property == null )
            {
                Assert.Empty( errors );
                return;
            }
            ValidationError error = Assert.Single( errors );
            Assert.Equal( (property, step.Id), (error.Property, error.StepId) );
            // With a null message the comparison always holds, so those rows check only the
            // property and step.
            Assert.Equal( message ?? error.Message, error.Message );
        }

        /// <summary>
        /// Each row is a change, the expected Validate result, the property and severity of the
        /// single entry. A one-second interval over two hours gives only an Info entry and still
        /// passes, so here only warnings fail. Counts 1 and 1001 lie just outside the 2 to 1000
        /// loop limits; eight days at one-hour intervals is too long; one minute is shorter than a
        /// two-minute interval; an off time of one day exceeds the 23:59:59 maximum.
        /// </summary>
        public static TheoryData<Action<KineticLoopStep>, bool, string, Severity> KineticLoopCases => new TheoryData<Action<KineticLoopStep>, bool, string, Severity>
        {
            { k => { }, true, null, default },
            { k => { k.LoopCount = null; k.IterationInterval = TimeSpan.FromSeconds( 1 ); }, false, KineticLoopStep.PROPERTY_NAME_LOOP_COUNT, Severity.Warning },
            { k => k.LoopCount = 1, false, KineticLoopStep.PROPERTY_NAME_LOOP_COUNT, Severity.Warning },
            { k => k.LoopCount = 1001, false, KineticLoopStep.PROPERTY_NAME_LOOP_COUNT, Severity.Warning },
            { k => k.TotalDuration = TimeSpan.FromMinutes( 1 ), false, KineticLoopStep.PROPERTY_NAME_ITERATION_INTERVAL, Severity.Warning },
            { k => { k.IterationInterval = TimeSpan.FromSeconds( 1 ); k.TotalDuration = TimeSpan.FromHours( 2 ); }, true, KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION, Severity.Info },
            { k => { k.IterationInterval = TimeSpan.FromHours( 1 ); k.TotalDuration = TimeSpan.FromDays( 8 ); }, false, KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION, Severity.Warning },
            { k => { k.IterationInterval = TimeSpan.FromMinutes( 2 ); k.TotalDuration = TimeSpan.FromMinutes( 1 ); }, false, KineticLoopStep.PROPERTY_NAME_TOTAL_DURATTION, Severity.Warning },
            { k => k.ShakeOffTime = TimeSpan.FromDays( 1 ), false, nameof( KineticLoopStep.ShakeOffTime ), Severity.Warning }
        };

        [Theory]
        [MemberData( nameof( KineticLoopCases ) )]
        public void KineticLoopRules( Action<KineticLoopStep> change, bool valid, string property, Severity severity )
        {
            var step = platform.Create<KineticLoopStep>( StepType.KineticLoop );
            change( step );

            // The result is asserted apart from the property because an Info row has an entry but
            // is still valid.
            Assert.Equal( valid, platform.Validate( step, out List<ValidationError> errors ) );
            if ( property == null )
            {
                Assert.Empty( errors );
                return;
            }
            ValidationError error = Assert.Single( errors );
            Assert.Equal( (property, severity), (error.Property, error.Severity) );
        }

        /// <summary>
        /// 86399 seconds is 23:59:59, the last value that passes; 86400, a full day, fails with one
        /// error.
        /// </summary>
        [Theory]
        [InlineData( 86399, true )]
        [InlineData( 86400, false )]
        public void PauseLastsAtMostTheGeneralStepMaximum( int seconds, bool valid )
        {
            var step = platform.Create<PauseStep>( StepType.Pause );
            step.PauseTime = TimeSpan.FromSeconds( seconds );

            Assert.Equal( valid, platform.Validate( step, out List<ValidationError> errors ) );
            Assert.Equal( valid ? 0 : 1, errors.Count );
        }

        [Theory]
        [InlineData( "RulesErrorNoFilters" )]
        [InlineData( "RulesErrorTooManyFilters", 1, 405, 2, 450 )]
        [InlineData( "RulesErrorInvalidFilter", 1, 620 )]
        [InlineData( null, 2, 450 )]
        public void PhotometricStepNeedsOneInstalledFilter( string resource, params int[] positionsAndWavelengths )
        {
            var chosen = new List<(int, int)>();
            // The values are read as consecutive position and wavelength pairs.
            for ( int i = 0; i < positionsAndWavelengths.Length; i += 2 )
            {
                chosen.Add( (positionsAndWavelengths[i], positionsAndWavelengths[i + 1]) );
            }
            var step = platform.CreatePhotometry( chosen.ToArray() );

            Assert.Equal( resource == null, platform.Validate( step, out List<ValidationError> errors ) );
            if ( resource == null )
            {
                Assert.Empty( errors );
                return;
            }
            ValidationError error = Assert.Single( errors );
            Assert.Equal( PhotometricFilterMeasurementStep.PROPERTY_NAME_FILTERS, error.Property );
            // Resource texts hold format placeholders filled in at validation, so only the text
            // before the first brace is compared.
            Assert.StartsWith( Texts.ResourceManager.GetString( resource ).Split( '{' )[0], error.Message );
            if ( resource == "RulesErrorInvalidFilter" )
            {
                // For an invalid filter, the step filter's name, F620, must appear in the message.
                Assert.Contains( "F620", error.Message );
            }
        }

        [Fact]
        public void OtherSteps()
        {
            Assert.True( platform.Validate( platform.Create<PlateInStep>( StepType.PlateIn ), out _ ) );
            Assert.True( platform.Validate( platform.Create<PlateOutStep>( StepType.PlateOut ), out _ ) );

            var area = platform.Create<AreaDefinitionStep>( StepType.AreaDefinition );
            // Clearing the one default well must fail with a single error.
            area.Wells.Clear();
            Assert.False( platform.Validate( area, out List<ValidationError> errors ) );
            Assert.Single( errors );

            // UnruledStep reports Photometry but is not a PhotometricFilterMeasurementStep, and
            // validating it must throw ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>( () => platform.Validate( new UnruledStep(), out _ ) );
        }

        [Fact]
        public void InitializeStepChoosesTheInstalledFilterAtTheLowestPosition()
        {
            // These rules come from another platform whose filters are listed out of order;
            // InitializeStep must pick position 2 over 3 and copy the installed filter's name "450
            // nm", not make an "F450" name.
            var rules = new Platform( MeasurementMethods.Photometric, (3, 620), (2, 450) ).Rules;
            var step = platform.CreatePhotometry();
            rules.InitializeStep( step );
            PhotometricFilter filter = Assert.Single( step.Filters );
            Assert.Equal( (2, 450, "450 nm"), (filter.FilterPosition, filter.Wavelength, filter.Name) );

            var chosen = step.Filters;
            // A second initialization, by rules whose instrument has no filters, must keep the
            // very same list instance.
            new Platform().Rules.InitializeStep( step );
            Assert.Same( chosen, step.Filters );
        }

        [Theory]
        [InlineData( ShakeSpeed.Slow, 5, 15, 400 )]
        [InlineData( ShakeSpeed.Normal, 11, 3, 182 )]
        [InlineData( ShakeSpeed.Fast, 20, 1, 100 )]
        [InlineData( (ShakeSpeed) 9, 0, 0, 0 )]
        public void ShakeSpeedPresets( ShakeSpeed speed, int frequency, int amplitude, int minimumMs )
        {
            // A minimum of 0 marks the unknown preset row, where both calls must return false and
            // the frequency and amplitude come back as 0.
            bool known = minimumMs > 0;
            Assert.Equal( known, ShakeSpeedCalculator.GetShakeParameters( speed, out ushort frequencyHz, out ushort amplitudeMm ) );
            Assert.Equal( (frequency, amplitude), (frequencyHz, amplitudeMm) );
            Assert.Equal( known, ShakeSpeedCalculator.GetMinimumTime( speed, out TimeSpan minimum ) );
            // The known minimums match two periods at the preset frequency, such as 2 × 1000 / 11
            // ≈ 181.8 ms for Normal, which is why the value is rounded before comparing; an
            // unknown speed gives TimeSpan.MaxValue.
            Assert.Equal( known ? minimumMs : TimeSpan.MaxValue.TotalMilliseconds, Math.Round( minimum.TotalMilliseconds ) );
        }

        /// <summary>
        /// A minimal IProtocolStep with only a Type, so the rules meet a step whose class they do
        /// not know.
        /// </summary>
        private class UnruledStep : IProtocolStep
        {
            public StepType Type => StepType.Photometry;
        }
    }
}
