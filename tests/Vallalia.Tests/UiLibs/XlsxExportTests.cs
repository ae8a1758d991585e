using System;
using System.IO;
using OfficeOpenXml;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.Xlsx;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    public class XlsxExportTests
    {
        public class Buchung
        {
            [ColumnName("Belegdatum")]
            public DateTime Datum { get; set; }
            public decimal Betrag { get; set; }
            [Ignore]
            public string Intern { get; set; }
            [Ignore(false)]
            public string Text { get; set; }
        }

        public class Konto
        {
            public int Nummer { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void TwoListsGoToTwoSheetsOfOneFile()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            File.WriteAllText(file, "alt");
            Assert.Throws<IOException>(() => new ExcelExportSimplifier(file));

            using (var export = new ExcelExportSimplifier(file, true))
            {
                export.AddWorkbook("Buchungen", new[]
                {
                    new Buchung { Datum = new DateTime(2024, 1, 31), Betrag = 119.5m, Intern = "x", Text = "Miete" },
                    new Buchung { Datum = new DateTime(2024, 2, 29), Betrag = -20m, Text = "Gutschrift" },
                });
                export.AddWorkbook("Konten", new Konto[0]);
            }

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var buchungen = package.Workbook.Worksheets["Buchungen"];
                Assert.Equal("Belegdatum", buchungen.Cells["A1"].Value);
                Assert.True(buchungen.Cells["A1"].Style.Font.Bold);
                Assert.Equal("Betrag", buchungen.Cells["B1"].Value);
                Assert.Equal("Text", buchungen.Cells["C1"].Value);
                Assert.Null(buchungen.Cells["D1"].Value);
                Assert.Equal(new DateTime(2024, 2, 29), buchungen.Cells["A3"].GetValue<DateTime>());
                Assert.Equal("dd.MM.yyyy", buchungen.Cells["A3"].Style.Numberformat.Format);
                Assert.Equal(119.5, buchungen.Cells["B2"].GetValue<double>());
                Assert.Equal("Gutschrift", buchungen.Cells["C3"].Value);
                Assert.Equal(3, buchungen.Dimension.End.Row);

                var konten = package.Workbook.Worksheets["Konten"];
                Assert.Equal("Nummer", konten.Cells["A1"].Value);
                Assert.Equal("Name", konten.Cells["B1"].Value);
                Assert.Equal(1, konten.Dimension.End.Row);
            }
        }
    }
}
