using System;
using Vallalia.Kanzlei.Bescheide;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Tax notices: the result of a notice (back payment or refund) sums tax, church tax,
    /// solidarity surcharge and the further amounts; a refund without its own due date is due when the
    /// notice's deadline runs out.</summary>
    public class BescheidNachzahlungTests
    {
        [Fact]
        public void RefundWithoutDueDateIsDueAtTheNoticeDeadline()
        {
            var bescheid = new BescheidBase { FristAblauf = new DateTime(2026, 3, 15) };
            var ergebnis = bescheid.NachzahlungErstattung;
            ergebnis.Steuer = -500m;
            ergebnis.SoliZuschlag = -27.5m;
            ergebnis.Zinsen = 12m;

            Assert.Equal(-515.5m, ergebnis.SummeSteuer);
            Assert.True(ergebnis.IsErstattung);
            Assert.Equal(new DateTime(2026, 3, 15), ergebnis.FaelligAm);
        }
    }
}
