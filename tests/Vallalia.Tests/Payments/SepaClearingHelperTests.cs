using System;
using Vallalia.Fibu.Clearing.Sepa;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>The SEPA clearing helper of 063_VallaliaFibuClearing: the collection day moves over weekends and the
    /// holidays of 100's Feiertage, texts are cut to the SEPA character set (transfers keep blanks, debits do not).</summary>
    public class SepaClearingHelperTests
    {
        [Fact]
        public void CollectionDaySkipsHolidaysAndWeekendAndTextIsCutToTheSepaCharacterSet()
        {
            // 24.12. is a working day; 25./26.12. are holidays, then the weekend: the second working day is the 28th.
            Assert.Equal(new DateTime(2026, 12, 28), SepaHelper.AddWeekDays(new DateTime(2026, 12, 23), 2));
            Assert.True(SepaHelper.IstFeiertag(new DateTime(2026, 12, 25)));
            Assert.False(SepaHelper.IstFeiertag(new DateTime(2026, 12, 24)));

            Assert.Equal("Buerogemeinschaft Weiss  Soehne", SepaHelper.GetValidTextForRestricted("Bürogemeinschaft Weiß & Söhne", 1));
            Assert.Equal("BuerogemeinschaftWeissSoehne", SepaHelper.GetValidTextForRestricted("Bürogemeinschaft Weiß & Söhne", 2));
            Assert.Throws<ArgumentException>(() => SepaHelper.GetValidTextForRestricted("x", 3));
        }
    }
}
