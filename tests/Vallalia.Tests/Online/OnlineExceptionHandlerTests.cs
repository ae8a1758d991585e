using System.ServiceModel;
using Vallalia.Data.Online;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The message 044's OnlineExceptionHandler gives for a failed online call: WCF reports an answer over the
    /// binding's MaxReceivedMessageSize as a CommunicationException around a QuotaExceededException.
    /// </summary>
    public class OnlineExceptionHandlerTests
    {
        [Fact]
        public void AnAnswerOverTheSizeLimitIsReportedAsSuch()
        {
            var error = new CommunicationException("Das Kontingent für die maximale Größe eingehender Nachrichten wurde überschritten.",
                new QuotaExceededException("MaxReceivedMessageSize"));

            var result = OnlineExceptionHandler.GetResult(error);

            Assert.Equal(OnlineExceptionType.Communication, result.Type);
            Assert.Equal("Die Daten überschreiten die maximal erlaubte Größe.", result.Message);
            Assert.Same(error, result.Exception);
        }
    }
}
