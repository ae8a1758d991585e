using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Fibu.Clearing;
using Vallalia.Fibu.Clearing.Sepa;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>
    /// 063's SEPAExport (the export without bookings) writing a credit-transfer file for clearing movements: the bank master
    /// comes from the organisation database on the test PostgreSQL server (VALLALIA_TEST_PG; without it the test does
    /// nothing), the file is written through 038's SEPA writer and checked against the pain.001 schema, then read back.
    /// </summary>
    public sealed class SepaClearingExportTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "sepaclr_" + Guid.NewGuid().ToString("N"));

        public SepaClearingExportTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString != null)
                Execute(adminConnectionString, "CREATE DATABASE " + database);
        }

        private static SEPABewegung Bewegung(long personenkonto, string empfaenger, string iban, string bic, string beleg, decimal betrag) =>
            new SEPABewegung("COBADEFFXXX", "DE89370400440532013000", "Steuerbüro Müller", new DateTime(2026, 11, 2), beleg, betrag, bic, iban, empfaenger,
                             personenkonto, 0m, 0, string.Empty, betrag, string.Empty, string.Empty, 0);

        [Fact]
        public void CreditTransferFileOfTheClearingMovements()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString) { Database = database };
            var org = new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Org, 0, true), org);
            // the organisation database's connection creates the bank master
            using (var con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, false))
                VallaliaDataConnector.ExecuteNonQuery(con, "INSERT INTO Banken (Bankleitzahl, Bankname, BIC) VALUES (37040044, 'Commerzbank', 'COBADEFFXXX')");

            // the schema the export validates against, where the program keeps it
            string schemaOrdner = Path.Combine(laufwerk, "WINHMD", "DATEN", "fib", "SEPA");
            Directory.CreateDirectory(schemaOrdner);
            using (Stream xsd = typeof(SEPAExport).Assembly.GetManifestResourceStream("Vallalia.Common.Sepa.Resources.pain.001.001.03.xsd"))
            using (FileStream ziel = File.Create(Path.Combine(schemaOrdner, "pain.001.001.03.xsd")))
                xsd.CopyTo(ziel);

            var export = new SEPAExport { Bic = "COBADEFFXXX", Iban = "DE89370400440532013000", Kontoinhaber = "Steuerbüro Müller", Bankleitzahl = 37040044, KennzeichenDTAUS = KennzeichenDTAUS.Gutschrift };
            var bewegungen = new List<ISEPABewegung>
            {
                Bewegung(70001, "Meier GmbH", "DE02120300000000202051", "BYLADEM1001", "R-17", 100.50m),
                Bewegung(70001, "Meier GmbH", "DE02120300000000202051", "BYLADEM1001", "R-18", 20m),
                Bewegung(70002, "Schulz KG", "DE89370400440532013000", "COBADEFFXXX", "R-19", 15.25m),
            };

            // the window that shows the run before the file is written is confirmed as a person would
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.OfType<FormAnzeigeVerarbeitung>().ToList())
                    form.DialogResult = DialogResult.OK;
            };
            timer.Start();
            string exportOrdner = Path.Combine(laufwerk, "export");
            VerarbeitungsErgebnis ergebnis;
            string datei;
            try
            {
                ergebnis = SEPAExport.Export(null, laufwerk, exportOrdner, false, null, null, export, ref bewegungen, false, false, DateTime.Today, false, false, false, out datei);
            }
            finally
            {
                timer.Dispose();
            }

            Assert.Equal(VerarbeitungsErgebnis.OK, ergebnis);
            Assert.Equal(Path.Combine(exportOrdner, "sepa1.xml"), datei);
            XNamespace ns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
            XDocument xml = XDocument.Load(datei);
            XElement pmtInf = xml.Descendants(ns + "PmtInf").Single();
            Assert.Equal("DE89370400440532013000", pmtInf.Element(ns + "DbtrAcct").Descendants(ns + "IBAN").Single().Value);
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), pmtInf.Element(ns + "ReqdExctnDt").Value);
            // the two invoices of account 70001 are one transfer
            var zahlungen = pmtInf.Elements(ns + "CdtTrfTxInf").Select(t => new
            {
                Iban = t.Descendants(ns + "IBAN").Single().Value,
                Betrag = decimal.Parse(t.Descendants(ns + "InstdAmt").Single().Value, System.Globalization.CultureInfo.InvariantCulture),
                Zweck = t.Descendants(ns + "Ustrd").Single().Value,
            }).OrderBy(z => z.Betrag).ToList();
            Assert.Equal(2, zahlungen.Count);
            Assert.Equal("DE89370400440532013000", zahlungen[0].Iban);
            Assert.Equal(15.25m, zahlungen[0].Betrag);
            Assert.Equal("DE02120300000000202051", zahlungen[1].Iban);
            Assert.Equal(120.50m, zahlungen[1].Betrag);
            Assert.Contains("R-17", zahlungen[1].Zweck);
            Assert.Contains("R-18", zahlungen[1].Zweck);
            Assert.All(bewegungen, b => Assert.Equal(VerarbeitungsErgebnis.OK, b.Ergebnis));
        }

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute(adminConnectionString, "DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
        }

        private static void Execute(string connectionString, string sql)
        {
            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
