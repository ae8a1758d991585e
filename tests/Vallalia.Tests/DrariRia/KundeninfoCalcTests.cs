using System.Collections.Generic;
using DrariRia;
using Vallalia;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// Formula fields of the customer information (KundeninfoCalc): a formula refers to value fields as {id} and is
    /// computed for one person; the group sum takes numbers and formula results.
    /// </summary>
    public sealed class KundeninfoCalcTests
    {
        [Fact]
        public void FormulaIsComputedFromThePersonsValuesAndCountsInTheGroupSum()
        {
            var umsatz = new KundeninfoWert { Id = 1, Bezeichnung = "Umsatz", Datentyp = KundeninfoDatentyp.Numerisch };
            var mitarbeiter = new KundeninfoWert { Id = 2, Bezeichnung = "Mitarbeiter", Datentyp = KundeninfoDatentyp.Numerisch };
            var kennzahl = new KundeninfoWert { Id = 3, Bezeichnung = "Kennzahl", Datentyp = KundeninfoDatentyp.Formel, Formel = "{1}*2+{2}" };
            var gruppe = new KundeninfoGruppe { Id = 10, Bezeichnung = "Stammdaten" };
            gruppe.Values.Add(umsatz);
            gruppe.Values.Add(mitarbeiter);
            gruppe.Values.Add(kennzahl);

            var werte = new Dictionary<long, KundeninfoWertPerson>
            {
                { 1, new KundeninfoWertPerson { KundeninfoWert = umsatz, WertNumerisch = 100m } },
                { 2, new KundeninfoWertPerson { KundeninfoWert = mitarbeiter, WertNumerisch = 5m } },
            };

            using (var calc = new KundeninfoCalc(new[] { gruppe }, werte))
                calc.CalcStructure();

            Assert.Null(kennzahl.CalcErrorMsg);
            Assert.Equal(205m, werte[3].WertNumerisch);
            Assert.Equal(310m, KundeninfoCalc.CalcSum(new[] { gruppe }, werte)[10]);
        }

        [Fact]
        public void AFormulaUsedTwiceInAnotherIsComputedAndNoEndlessLoop()
        {
            var umsatz = new KundeninfoWert { Id = 1, Bezeichnung = "Umsatz", Datentyp = KundeninfoDatentyp.Numerisch };
            var doppelt = new KundeninfoWert { Id = 2, Bezeichnung = "Doppelt", Datentyp = KundeninfoDatentyp.Formel, Formel = "{1}*2" };
            var summe = new KundeninfoWert { Id = 3, Bezeichnung = "Summe", Datentyp = KundeninfoDatentyp.Formel, Formel = "{2}+{2}" };
            var gruppe = new KundeninfoGruppe { Id = 12, Bezeichnung = "Kennzahlen" };
            gruppe.Values.Add(umsatz);
            gruppe.Values.Add(summe);
            gruppe.Values.Add(doppelt);
            var werte = new Dictionary<long, KundeninfoWertPerson> { { 1, new KundeninfoWertPerson { KundeninfoWert = umsatz, WertNumerisch = 100m } } };

            using (var calc = new KundeninfoCalc(new[] { gruppe }, werte))
                calc.CalcStructure();

            Assert.Null(doppelt.CalcErrorMsg);
            Assert.Equal(400m, werte[3].WertNumerisch);
        }

        [Fact]
        public void FormulaReferringToItselfIsReportedAsEndlessLoop()
        {
            var zirkel = new KundeninfoWert { Id = 4, Bezeichnung = "Zirkel", Datentyp = KundeninfoDatentyp.Formel, Formel = "{4}+1" };
            var gruppe = new KundeninfoGruppe { Id = 11, Bezeichnung = "Fehler" };
            gruppe.Values.Add(zirkel);

            using (var calc = new KundeninfoCalc(new[] { gruppe }, new Dictionary<long, KundeninfoWertPerson>()))
                calc.CalcStructure();

            Assert.Equal("Diese Formel enthält eine Endlosschleife.", zirkel.CalcErrorMsg);
        }
    }
}
