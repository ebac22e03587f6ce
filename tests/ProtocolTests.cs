/*
 * Tests rules that work on the whole protocol: the monitoring temperature on the protocol root,
 * whether the pre-execution request asks for photometric filters, and the check that compares the
 * session's protocol and instrument with the connected instrument. Each test builds its own
 * Platform, so changes to the session do not carry over.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;
using Xunit;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Null means no monitoring and passes; 100 passes while 99 and 501 fail, so the lower
        /// bound of 100 is inclusive and 501 is past the maximum of 500. Each failure adds exactly
        /// one error.
        /// </summary>
        [Theory]
        [InlineData( null, true )]
        [InlineData( 99, false )]
        [InlineData( 100, true )]
        [InlineData( 501, false )]
        public void ProtocolRootMonitorsTemperaturesWithinTheInstrumentsLimits( int? centiCelsius, bool valid )
        {
            var platform = new Platform();
            platform.Session.Protocol.MonitoringTemperatureCentiCelsius = centiCelsius;
            var errors = new List<ValidationError>();

            Assert.Equal( valid, platform.Rules.ValidateProtocolRoot( platform.Session.Protocol, errors ) );
            Assert.Equal( valid ? 0 : 1, errors.Count );
        }

        [Fact]
        public void PreExecutionRequestAsksForFiltersOnlyForPhotometricProtocols()
        {
            var platform = new Platform();
            platform.Session.Protocol.ProtocolSteps.Add( platform.Create<ProtocolStep>( StepType.PlateIn ) );
            // A protocol with only a plate-in step needs nothing read from the instrument, so the
            // request is null rather than an empty request.
            Assert.Null( platform.Rules.GetPreExecutionCheckRequest( false ) );

            platform.Session.Protocol.ProtocolSteps.Add( platform.CreatePhotometry() );
            Assert.True( platform.Rules.GetPreExecutionCheckRequest( false ).AskPhotometricFilters );

            // Without a protocol the request cannot be made, and Assert.Throws expects exactly
            // Exception.
            platform.Session.Protocol = null;
            Assert.Throws<Exception>( () => platform.Rules.GetPreExecutionCheckRequest( false ) );
        }

        /// <summary>
        /// Each failing row changes one thing from the passing last row: the connected methods, the
        /// wavelength at position 1, or the serial number.
        /// </summary>
        [Theory]
        [InlineData( MeasurementMethods.None, 405, 405, "SN-1", false )]
        [InlineData( MeasurementMethods.Photometric, 405, 620, "SN-1", false )]
        [InlineData( MeasurementMethods.Photometric, 405, 405, "SN-2", false )]
        [InlineData( MeasurementMethods.Photometric, 405, 405, "SN-1", true )]
        public void PreExecutionCheckMatchesTheProtocolWithTheConnectedInstrument( MeasurementMethods connectedMethods, int protocolWavelength, int connectedWavelength, string connectedSerialNumber, bool passes )
        {
            var platform = new Platform( MeasurementMethods.Photometric, (1, 405) );
            platform.Session.Protocol.ProtocolSteps.Add( platform.CreatePhotometry( (1, protocolWavelength) ) );
            // The engine gets its own instrument from NewInstrument, separate from the session's,
            // so the check compares two instruments rather than one with itself.
            var engine = new ExecutionEngine( Platform.NewInstrument( connectedSerialNumber, connectedMethods, (1, connectedWavelength) ) );
            var information = new List<PreExecutionInformation>();

            Assert.Equal( passes, new PreExecutionChecker().CheckBeforeExecution( engine, platform.Session, platform.Rules, false, information ) );
            if ( passes )
            {
                Assert.Empty( information );
            }
            else
            {
                // Any mismatch must give exactly one entry, and it must be of Error type.
                Assert.Equal( PreExecutionInformationType.Error, Assert.Single( information ).Type );
            }
        }
    }
}
