using Vallalia.Beratung;
using Vallalia.Beratung.Tabellarisch;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class AssetTableTemplateTests
    {
        // Die IAB-Vorlagen und das steuerliche Verzeichnis zeigen die geminderten AHK des aktuellen Zeitraums.
        [Theory]
        [InlineData("IAB - Hinzurechnung - Rückgängigmachung (quer)", 8)]
        [InlineData("Steuerliches Verzeichnis § 5 Abs. 1 EStG", 5)]
        public void TemplatesShowTheReducedCostColumn(string vorlage, int spalte)
        {
            TabellenDefinition.DefaultDefinition definition = null;
            foreach (TabellenDefinition.DefaultDefinition d in new TabelleAfaNetWGs().GetDefaultDefinitions())
                if (d.Bezeichnung == vorlage)
                    definition = d;
            Assert.NotNull(definition);

            var tabelle = new TabelleAfaNetWGs();
            tabelle.Init(TextTyp.Normal, definition.Aufbau);
            Assert.Equal(TabelleAfaNetWGs.SpalteAfaIABGeminderteAHKAktuellerZeitraum, tabelle.Spalten[spalte].Typ);
        }

        // Die angebotene Spalte "IAB: geminderte AHK gesamt" ist eine Wertspalte wie die des aktuellen Zeitraums.
        [Fact]
        public void ReducedCostColumnsAreValueColumns()
        {
            var tabelle = new TabelleAfaNetWGs();
            tabelle.Init(TextTyp.Normal, "#,##0.00|0=AIGAHKAktZr;1=AIGAHKGES");
            Assert.Equal(2, tabelle.Spalten.Count);
            Assert.All(tabelle.Spalten, s => Assert.IsType<SpaltenDefinitionWertEinfach>(s));
        }
    }
}
