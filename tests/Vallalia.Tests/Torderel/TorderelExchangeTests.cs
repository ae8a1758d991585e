using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using vallalia.TorderelTransfer;
using Vallalia.Rewe.TORDERELFormat;
using Vallalia.TORDEREL.Documents;
using Xunit;

namespace Vallalia.Tests.Torderel
{
    public class TorderelExchangeTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torderel-" + Guid.NewGuid().ToString("N"));

        public TorderelExchangeTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static string Row(params string[] columns)
        {
            return string.Join(";", columns);
        }

        [Fact]
        public void ReadsBookingRowsOfAnExchangeFile()
        {
            string file = Path.Combine(dir, "EXTF_Buchungsstapel.csv");
            File.WriteAllLines(file, new[]
            {
                Row("1190,00", "\"S\"", "\"EUR\"", "", "", "", "1200", "8400", "\"3\"", "1503", "\"RE-17\"", "", "", "\"Miete \"\"März\"\"\"", "", "", "", "", "", "\"BEDI \"\"4711\"\"\""),
                Row("25,5", "\"H\"", "\"EUR\"", "", "", "", "1000", "4930", "", "908", "\"Q-2\""),
            }, Encoding.UTF8);

            var rows = File.ReadAllLines(file, Encoding.UTF8).Select(l => l.Split(';')).ToList();
            var first = new TORDERELBuchung(rows[0], 2024, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            var second = new TORDERELBuchung(rows[1], 2024, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));

            Assert.Equal(1190.00m, first.Umsatz);
            Assert.Equal("S", first.SollHaben);
            Assert.Equal(1200u, first.Konto);
            Assert.Equal(8400u, first.Gegenkonto);
            Assert.Equal(new DateTime(2024, 3, 15), first.Belegdatum.Datum);
            Assert.Equal("RE-17", first.Beleg1);
            Assert.Equal("Miete \"März\"", first.Buchungstext);
            Assert.True(first.FehlendesDokument);
            // A day without leading zero; the short row leaves later columns at their defaults.
            Assert.Equal(new DateTime(2024, 8, 9), second.Belegdatum.Datum);
            Assert.Equal(25.5m, second.Umsatz);
            Assert.Null(second.Buchungstext);
            Assert.False(second.FehlendesDokument);
        }

        [Theory]
        [InlineData("1503", 2024)]
        [InlineData("1508", 2023)]
        [InlineData("15032025", 2025)]
        public void BookingDateOfAFiscalYearAcrossTwoCalendarYears(string datum, int jahr)
        {
            var row = new[] { "10,00", "\"S\"", "", "", "", "", "1200", "8400", "", datum };
            var booking = new TORDERELBuchung(row, 2023, new DateTime(2023, 7, 1), new DateTime(2024, 6, 30));
            Assert.Equal(jahr, booking.Belegdatum.Datum.Year);
        }

        [Fact]
        public void ReadsDocumentIndex()
        {
            string index = Path.Combine(dir, "index.xml");
            File.WriteAllLines(index, new[]
            {
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>",
                "<archive>",
                "  <header>",
                "    <filingItems>",
                "      <item level=\"1\">Mandanten</item>",
                "      <item level=\"2\">Mandant</item>",
                "    </filingItems>",
                "  </header>",
                "  <content numberOfDocuments=\"2\">",
                "    <document guid=\"0a1b\">",
                "      <file name=\"Rechnung 17.pdf\" />",
                "      <filing level=\"1\">Mandanten</filing>",
                "      <filing level=\"2\" number=\"10001\">Muster GmbH</filing>",
                "      <filing level=\"3\">Belege</filing>",
                "      <year>2024</year>",
                "      <month>3</month>",
                "      <description>Rechnung 17</description>",
                "    </document>",
                "    <document guid=\"2c3d\">",
                "      <file name=\"Vertrag.pdf\" />",
                "      <year>2023</year>",
                "    </document>",
                "  </content>",
                "</archive>",
            });

            TORDERELImportDokumente documents = TORDERELImportDokumente.GetDateiListeFromIndexXml(index);

            Assert.Equal(2, documents.Count);
            Assert.Equal("0a1b", documents[0].dokid);
            Assert.Equal("Rechnung 17.pdf", documents[0].Dateiname);
            Assert.Equal(".pdf", documents[0].erweiterung);
            Assert.Equal("10001", documents[0].mnr);
            Assert.Equal("Muster GmbH", documents[0].mandantenName);
            Assert.Equal("Belege", documents[0].ordner);
            Assert.Equal("2024", documents[0].Jahr);
            Assert.Equal("3", documents[0].monat);
            Assert.Equal("Rechnung 17", documents[0].beschreibung);
            // Elements missing from the second entry keep the placeholders.
            Assert.Equal("2c3d", documents[1].dokid);
            Assert.Equal("ohne Mandant", documents[1].mandantenName);
            Assert.Equal("2023", documents[1].vj);
        }

        [Fact]
        public void ExportsBookingAsLedgerImport()
        {
            var micro = new LedgerImport(new DateTime(2024, 3, 15), "RE-17", true, 70001, "Lieferant GmbH", "Köln",
                null, "DE123456789", false, new DateTime(2024, 4, 14), null,
                new List<LedgerPosition>
                {
                    new LedgerPosition(false, 100m, 19m, "Büromaterial", "Papier", 4930, "Bürobedarf", 12),
                    new LedgerPosition(false, 19.5m, 7m, "Bücher", "Fachliteratur", 4940, "Zeitschriften", null)
                });

            var stream = new MemoryStream();
            vallalia.TorderelTransfer.XmlWriter.Write(micro, stream, "vallalia.workflow3", "Kanzlei Muster");
            stream.Position = 0;
            var doc = new XmlDocument();
            doc.Load(stream);

            const string ns = "http://xml.torderel.de/bedi/tps/ledger/v040";
            var nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("l", ns);
            XmlElement root = doc.DocumentElement;
            Assert.Equal("LedgerImport", root.LocalName);
            Assert.Equal(ns, root.NamespaceURI);
            Assert.Equal("4.0", root.GetAttribute("version"));
            Assert.Equal("vallalia.workflow3", root.GetAttribute("generating_system"));
            Assert.Equal("Kanzlei Muster", root.GetAttribute("generator_info"));
            Assert.Equal(micro.SchemaLocation, root.GetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance"));
            var consolidate = (XmlElement)root.SelectSingleNode("l:consolidate", nsm);
            Assert.Equal("119.50", consolidate.GetAttribute("consolidatedAmount"));
            Assert.Equal("2024-03-15", consolidate.GetAttribute("consolidatedDate"));
            var entries = consolidate.SelectNodes("l:accountsPayableLedger", nsm);
            Assert.Equal(2, entries.Count);
            Assert.Equal("4930", entries[0].SelectSingleNode("l:accountNo", nsm).InnerText);
            Assert.Equal("12", entries[0].SelectSingleNode("l:costCategoryId", nsm).InnerText);
            Assert.Null(entries[1].SelectSingleNode("l:costCategoryId", nsm));
        }
        [Fact]
        public void ArchiveIndexRoundTrip()
        {
            var props = new Dictionary<string, string> { { "Belegnummer", "RE-17" } };
            var documents = new List<Document>
            {
                new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, Guid.Parse("0b9d2c4e-1a2b-4c3d-8e9f-001122334455"),
                    new System.Collections.ObjectModel.Collection<Extension> { new Extension("Rechnung 17.pdf", ExtensionType.File, null) }),
                new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, Guid.Empty,
                    new System.Collections.ObjectModel.Collection<Extension> { new Extension("buchung.xml", ExtensionType.AccountsPayableLedger, props) })
            };
            var archive = new Archive(4711, 10001, new System.Collections.ObjectModel.Collection<string> { "Vallalia", "DTS" }, documents, "DTS-Dokumente");
            string file = Path.Combine(dir, Archive.XmlFileName);
            vallalia.TorderelTransfer.XmlWriter.Write(archive, file, "vallalia - DTS", null);

            using (var reader = new XmlTextReader(file))
            {
                reader.MoveToContent();
                var read = (Archive)Archive.ReadContent(reader);
                var back = read.Dokumente.ToList();
                Assert.Equal("vallalia - DTS", read.GeneratingSystem);
                Assert.Equal(2, back.Count);
                Assert.Equal(documents[0].Guid, back[0].Guid);
                Assert.Equal("Rechnung 17.pdf", back[0].Extension.Single().Dateiname);
                Assert.Equal(ExtensionType.File, back[0].Extension.Single().Typ);
                Assert.Equal(ExtensionType.AccountsPayableLedger, back[1].Extension.Single().Typ);
                Assert.Equal("RE-17", back[1].Extension.Single().Properties["Belegnummer"]);
            }
        }

        [Fact]
        public void ArchiveIndexKeepsTheLedgerFileAndNoGuidOfTheSecondDocument()
        {
            var documents = new List<Document>
            {
                new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, Guid.Parse("0b9d2c4e-1a2b-4c3d-8e9f-001122334455"),
                    new System.Collections.ObjectModel.Collection<Extension> { new Extension("Rechnung 17.pdf", ExtensionType.File, null) }),
                new Document(DocumentType.OhneBelegtyp, Process.Festzuschreiben, Guid.Empty,
                    new System.Collections.ObjectModel.Collection<Extension> { new Extension("buchung.xml", ExtensionType.AccountsPayableLedger, new Dictionary<string, string>()) })
            };
            string file = Path.Combine(dir, Archive.XmlFileName);
            vallalia.TorderelTransfer.XmlWriter.Write(new Archive(4711, 10001, new System.Collections.ObjectModel.Collection<string> { "Vallalia" }, documents, "DTS-Dokumente"), file, "vallalia - DTS", null);

            using (var reader = new XmlTextReader(file))
            {
                reader.MoveToContent();
                var back = ((Archive)Archive.ReadContent(reader)).Dokumente.ToList();
                Assert.Equal(Guid.Empty, back[1].Guid);
                Assert.Equal("buchung.xml", back[1].Extension.Single().Dateiname);
            }
        }

        [Fact]
        public void ReadsBackTheAmountsAndAccountNamesOfALedgerImport()
        {
            var micro = new LedgerImport(new DateTime(2024, 3, 15), "RE-17", true, 70001, "Lieferant GmbH", "Köln",
                null, null, false, null, null,
                new List<LedgerPosition>
                {
                    new LedgerPosition(false, 100m, 19m, "Büromaterial", "Papier", 4930, "Bürobedarf", 12),
                    new LedgerPosition(false, 19.5m, 7m, "Bücher", "Fachliteratur", 4940, "Zeitschriften", null)
                });
            var stream = new MemoryStream();
            vallalia.TorderelTransfer.XmlWriter.Write(micro, stream, "vallalia.workflow3", "Kanzlei Muster");
            stream.Position = 0;

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                var reader = new XmlTextReader(stream);
                reader.MoveToContent();
                var back = (LedgerImport)LedgerImport.ReadContent(reader);
                Assert.Equal(new[] { 100m, 19.5m }, back.Positions.Select(p => p.Betrag));
                Assert.Equal(new[] { "Bürobedarf", "Zeitschriften" }, back.Positions.Select(p => p.GegemKontoName));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
