using System;
using System.IO;
using System.Linq;
using Vallalia.Import.Csv;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// The column formulas of a CSV import are read from the settings file beside the data file: an asset column and a
    /// posting column keep their formulas and are bound to their target properties.
    /// </summary>
    public sealed class CsvImportSettingsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "kz13_csv_" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void SavedFormulasAreReadBackForAssetAndPostingColumns()
        {
            Directory.CreateDirectory(dir);
            string csv = Path.Combine(dir, "daten.csv");
            File.WriteAllText(csv, "Zustand;Betrag\r\n1;10,50\r\n");
            File.WriteAllText(csv + ".importsettings.cfg", "[vallalia-Import]\r\n8-FormulaWg=A\r\n6-FormulaUmb=B\r\n");

            var settings = new ImportSettings(new CsvFile(csv));

            PropertyBase zustand = ImportSettings.GetProperties(PropertyBase.PropertyKind.Wirtschaftsgut).Single(p => p.Nummer == 8);
            PropertyBase betrag = ImportSettings.GetProperties(PropertyBase.PropertyKind.Umbuchung).Single(p => p.Nummer == 6);
            Assert.True(settings.TryGetSettings(zustand, out ImportSettings.PropertySettings zustandSettings));
            Assert.True(settings.TryGetSettings(betrag, out ImportSettings.PropertySettings betragSettings));
            Assert.Equal("A", zustandSettings.FormulaSettings);
            Assert.Equal("B", betragSettings.FormulaSettings);
            Assert.True(zustandSettings.ValidSettings);
            Assert.True(betragSettings.ValidSettings);
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
