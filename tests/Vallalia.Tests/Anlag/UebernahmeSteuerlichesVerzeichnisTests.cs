using System;
using System.Globalization;
using System.Threading;
using Vallalia.Anlag.Lib;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>A row of the previous program's tax register of assets (UebernahmeSteuerlichesVerzeichnis of
    /// 015_VallaliaAnlagLib) read from its text fields, with the German culture the program runs under.</summary>
    public class UebernahmeSteuerlichesVerzeichnisTests
    {
        private static UebernahmeSteuerlichesVerzeichnis Zeile(string erinnerungswert, string sonderAfaArt)
        {
            return new UebernahmeSteuerlichesVerzeichnis("Lkw", "17", "01.03.2020", erinnerungswert, "108", "12.000,50 €", "9.600,40 €",
                sonderAfaArt, "2.400,10 €", "0", "2.400,10 €", "", "linear", "1.066,70 €", "2.133,40 €", "7.467,00 €", "2021");
        }

        [Fact]
        public void TextFieldsBecomeValuesAndOnlyTheOneEuroTextKeepsAResidualValue()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                UebernahmeSteuerlichesVerzeichnis zeile = Zeile("1,- €", "§ 7g (1) alt EStG");
                Assert.Equal(17, zeile.WgNummer);
                Assert.Equal(new DateTime(2020, 3, 1), zeile.Anschaffungsdatum);
                Assert.Equal(108, zeile.AfaMonate);
                Assert.Equal(12000.50m, zeile.Ahk);
                Assert.Equal(7467m, zeile.BuchwertEndeWj);
                Assert.Equal(0m, zeile.SafaLaufend);
                Assert.Equal(2021, zeile.Wirtschaftsjahr);
                Assert.Equal(AfaErinnerungswert.man1Eur, zeile.ErinnerungsWert);
                Assert.Equal("§ 7g (5) EStG", zeile.AfaArtSonder);

                Assert.Equal(AfaErinnerungswert.man0Eur, Zeile("1,00 €", "§ 7g (5) EStG").ErinnerungsWert);
                Assert.Equal(AfaErinnerungswert.man0Eur, Zeile("", "").ErinnerungsWert);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
