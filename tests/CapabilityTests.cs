/*
 * Checks the editor limits, the name pattern, the error texts and the feature flags that the rules
 * report for the default Platform, a photometric reader with no installed filters. Every value is
 * read through platform.Rules, so the expected texts depend on the Reader 1 name and SN-1 serial
 * number that Platform gives its instrument.
 */
using System;
using System.Text.RegularExpressions;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain;
using Xunit;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain.Tests
{
    public class CapabilityTests
    {
        private readonly Platform platform = new Platform();

        private InstrumentCapabilityBase Capability => platform.Rules.InstrumentCapability;

        [Fact]
        public void EditorLimits()
        {
            Assert.True( Capability.GetMonitoringTemperatureCentiCelsiusLimits( out int defaultValue, out int min, out int max ) );
            // ProtocolTests probes these bounds with 99, 100 and 501 on the protocol root.
            Assert.Equal( (200, 100, 500), (defaultValue, min, max) );

            Range<int> wavelengths = Capability.GetFilterWavelengthRange();
            Assert.Equal( (340, 850, 500), (wavelengths.Min, wavelengths.Max, Capability.GetFilterDefaultWavelength()) );

            platform.Rules.GetKineticLoopLimits( out min, out max );
            Assert.Equal( (2, 1000), (min, max) );

            Assert.Equal( 20, Capability.GetFilterNameMaximumLength() );
            Assert.True( Capability.GetShakeTimingMaximumValues( out TimeSpan durationMax, out TimeSpan onTimeMax, out TimeSpan offTimeMax ) );
            // The off-time maximum is one second under a day, while duration and on-time stop at
            // five hours; StepRulesTests probes the on-time limit with five hours plus one second.
            Assert.Equal( (TimeSpan.FromHours( 5 ), TimeSpan.FromHours( 5 ), new TimeSpan( 23, 59, 59 )), (durationMax, onTimeMax, offTimeMax) );
        }

        [Theory]
        [InlineData( "Abs 405 nm ~(x)!", true )]
        [InlineData( "A&B", false )]
        [InlineData( "", false )]
        public void FilterNamesArePrintableAsciiWithoutAmpersand( string name, bool valid )
        {
            // IsMatch accepts any matching substring, so "A&B" and the empty string fail only if
            // the pattern spans the whole input and needs at least one character.
            Assert.Equal( valid, Regex.IsMatch( name, Capability.GetInstrumentStringValidationRegexp() ) );
        }

        [Theory]
        [InlineData( 1007, true, false, true, "Error - Reader 1 (SN-1): Instrument error 1007." )]
        [InlineData( 1007, false, true, true, "Warning - Reader 1 (SN-1): Instrument error 1007." )]
        [InlineData( 1007, true, false, false, "Reader 1 (SN-1): Instrument error 1007." )]
        [InlineData( 42, true, false, false, "Reader 1 (SN-1): Unknown instrument error code 42." )]
        public void ErrorMessagesComeFromTheResources( int code, bool isError, bool isWarning, bool prefix, string message )
        {
            // The expected texts show the layout: an "Error - " or "Warning - " label only when
            // prefix is true, then the instrument name and serial number, then the text for the
            // code; code 42 falls back to an unknown-code text.
            Assert.Equal( message, Capability.GetErrorMessage( code, isError, isWarning, prefix ) );
        }

        [Fact]
        public void CapabilityKnowledgeOffersPresetSpeedsAndNoWellInterval()
        {
            IProtocolCapabilityKnowledge knowledge = platform.Rules.CapabilityKnowledge;
            Assert.Equal( PrecisionMeasurementModeType.Optimal, knowledge.PrecisionMeasurementModeType );
            Assert.True( knowledge.AreShakeSpeedPresetsAvailable && knowledge.IsShakeEndTimeModifyVisible && knowledge.IsDynamicRangeAdjustable );
            Assert.False( knowledge.IsShakeFrequencySelectable || knowledge.IsWellIntervalAdjustable || knowledge.IsFilterPairs );
            Assert.False( knowledge.IsPathLengthCorrectionSelectable( platform.CreatePhotometry() ) );

            // Assert.Throws matches the exact type, so these properties must throw a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>( () => knowledge.WellIntervalMsDefault );
            Assert.Throws<Exception>( () => knowledge.DefaultShakeSpeedRPM );
            Assert.Throws<Exception>( () => knowledge.WellMaxFillLimit );
        }
    }
}
