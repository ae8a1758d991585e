using System.Globalization;
using System.Threading;
using Vallalia.Rechnungswesen.Maske;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The booking mask's amount entry (BuchungMaskeBaseManagement.WriteField of the amount field): a trailing
    /// S/H sets debit or credit, digits without a comma are cents, a comma amount is cut to two places.
    /// </summary>
    public sealed class BuchungMaskeBetragTests
    {
        [Fact]
        public void AmountTextGivesAmountAndDebitCredit()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var sh = SollHabenKennzeichen.Haben;
                Assert.True(BuchungMaskeBaseManagement.WriteInternalBetrag("12345S", out var betrag, ref sh));
                Assert.Equal(123.45m, betrag);
                Assert.Equal(SollHabenKennzeichen.Soll, sh);

                Assert.True(BuchungMaskeBaseManagement.WriteInternalBetrag("1,239h", out betrag, ref sh));
                Assert.Equal(1.23m, betrag);
                Assert.Equal(SollHabenKennzeichen.Haben, sh);

                Assert.False(BuchungMaskeBaseManagement.WriteInternalBetrag("abc", out betrag, ref sh));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
