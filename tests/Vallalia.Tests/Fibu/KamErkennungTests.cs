using System.Linq;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>The rules the bank statement matching (075) rests on: the client's number patterns find an invoice
    /// number in a statement's purpose text, the payer's IBAN is checked, and a discounted match yields the cash discount.</summary>
    public class KamErkennungTests
    {
        [Fact]
        public void PurposeTextIbanAndDiscountOfAStatementLine()
        {
            // No stored patterns: the defaults apply; stored ones replace them and a missing group falls back.
            var patterns = new DbtKrdKndNrPatternsModel(string.Empty);
            Assert.True(patterns.IsNew);
            var stored = new DbtKrdKndNrPatternsModel("{\"OposNo\":[\"RE-(?<nr>\\\\d+)\"]}");
            Assert.Equal(DbtKrdKndNrPatternsModel.DefaultDebNos.Length, stored.DebitorNoPatterns.Patterns.Count);

            const string verwendungszweck = "Zahlung Rechnung RE-4711 Kd 10234";
            var belegNr = stored.OposNoPatterns.Regexs.Select(r => r.Match(verwendungszweck)).First(m => m.Success).Groups["nr"].Value;
            Assert.Equal("4711", belegNr);
            var debitorNr = patterns.DebitorNoPatterns.Regexs.Select(r => r.Match(verwendungszweck)).First(m => m.Success).Groups["nr"].Value;
            Assert.Equal("10234", debitorNr);

            Assert.True("DE89 3704 0044 0532 0130 00".MaybeIban());
            Assert.False("DE88 3704 0044 0532 0130 00".MaybeIban());
            Assert.True("de89370400440532013000".EqualsIban("DE89 3704 0044 0532 0130 00"));

            // Paid 97.50 on an open item of 100.00: only a discount match books the difference as cash discount.
            Assert.Equal(2.50m, OposHelper.CalcSkonto(100m, 97.50m, MatchReason.OposBelegnummer | MatchReason.OposBelegBetragSkonto));
            Assert.Equal(0m, OposHelper.CalcSkonto(100m, 97.50m, MatchReason.OposBelegnummer | MatchReason.OposBelegBetragExact));
        }
    }
}
