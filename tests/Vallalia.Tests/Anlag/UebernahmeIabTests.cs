using System;
using System.Globalization;
using System.Threading;
using Vallalia.Anlag.Lib;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>An investment deduction (IAB) taken over from the previous program's text fields (UebernahmeIAB of
    /// 015_VallaliaAnlagLib), read with the German culture the program runs under.</summary>
    public class UebernahmeIabTests
    {
        private static UebernahmeIAB Iab(string ahk, string prozent, string abzugsbetrag, string anschaffungsdatum, string wgNummer)
        {
            return new UebernahmeIAB("Lkw", "IAB", ahk, "2019", prozent, abzugsbetrag, anschaffungsdatum,
                wgNummer, "", "", "", "", "", "", "", "2", "", "", "", "", "", "", "");
        }

        [Fact]
        public void TextFieldsBecomeValuesAndEmptyOrZeroStaysUnset()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                UebernahmeIAB iab = Iab("12.000,50 €", "40 %", "0", "010320", "17");
                Assert.Equal(12000.50m, iab.VorrausAhk);
                Assert.Equal(40m, iab.Prozent);
                Assert.Null(iab.Abzugsbetrag);
                Assert.Equal(new DateTime(2020, 3, 1), iab.AnschaffungsDatum);
                Assert.Equal(17, iab.WgNummer);
                Assert.Equal(2019, iab.FuerWj);
                Assert.Equal((AfaIABGrundRGM)2, iab.GrundRGM);
                Assert.Null(iab.TatsaechlicheAhk);
                Assert.Equal(0, iab.Wirtschaftsjahr);

                UebernahmeIAB unlesbar = Iab("", "", "4.800,00", "2020-03-01", "x");
                Assert.Null(unlesbar.VorrausAhk);
                Assert.Equal(4800m, unlesbar.Abzugsbetrag);
                Assert.Null(unlesbar.AnschaffungsDatum);
                Assert.Null(unlesbar.WgNummer);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
