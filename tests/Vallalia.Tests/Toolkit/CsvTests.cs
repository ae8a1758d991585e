using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.OsTools.Io;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class CsvTests
    {
        public class Buchung
        {
            [ColumnName("Konto-Nr")]
            public long Konto { get; set; }

            public string Text { get; set; }

            public decimal Betrag { get; set; }

            [ColumnFormat("dd.MM.yyyy")]
            public DateTime Datum { get; set; }

            public int? Menge { get; set; }

            [Ignore]
            public string Intern { get; set; }
        }

        [Fact]
        public void ObjectsWrittenWithSemicolonsAreReadBack()
        {
            var de = CultureInfo.GetCultureInfo("de-DE");
            var file = Path.Combine(Path.GetTempPath(), "vallalia-csv-" + Guid.NewGuid() + ".csv");
            var buchungen = new[]
            {
                new Buchung { Konto = 1200, Text = "Miete; \"Mai\"", Betrag = 1234.5m, Datum = new DateTime(2024, 5, 31), Menge = 3, Intern = "x" },
                new Buchung { Konto = 8400, Text = "Erlöse", Betrag = -0.25m, Datum = new DateTime(2024, 1, 2) },
            };
            try
            {
                using (var writer = new CsvWriter<Buchung>(file, de, Encoding.UTF8, ";", recordDelimiter: "\r\n"))
                    writer.WriteAll(buchungen);

                var lines = File.ReadAllLines(file, Encoding.UTF8);
                Assert.Equal("Konto-Nr;Text;Betrag;Datum;Menge", lines[0]);
                Assert.Equal("1200;\"Miete; \"\"Mai\"\"\";1234,50;31.05.2024;3", lines[1]);

                using (var reader = new LineWiseCsvReader<Buchung>(file, de, Encoding.UTF8, ";", useHeaders: true))
                {
                    var first = reader.Read();
                    var second = reader.Read();
                    Assert.Null(reader.Read());

                    Assert.Equal(1200, first.Konto);
                    Assert.Equal("Miete; \"Mai\"", first.Text);
                    Assert.Equal(1234.5m, first.Betrag);
                    Assert.Equal(new DateTime(2024, 5, 31), first.Datum);
                    Assert.Equal(3, first.Menge);
                    Assert.Null(first.Intern);
                    Assert.Equal("Erlöse", second.Text);
                    Assert.Equal(-0.25m, second.Betrag);
                    Assert.Null(second.Menge);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ObjectsWrittenWithoutHeaderKeepEveryRowAndDecimal()
        {
            var de = CultureInfo.GetCultureInfo("de-DE");
            var file = Path.Combine(Path.GetTempPath(), "vallalia-csv-" + Guid.NewGuid() + ".csv");
            try
            {
                using (var writer = new CsvWriter(file, de, Encoding.UTF8, ";", recordDelimiter: "\r\n"))
                {
                    writer.WriteValues(new object[] { 1200, 1234.5m });
                    writer.WriteValues(new object[] { 8400, 0.12345m });
                }

                Assert.Equal(new[] { "1200;1234,50", "8400;0,12345" }, File.ReadAllLines(file, Encoding.UTF8));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
