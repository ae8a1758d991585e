using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Fibu;
using Vallalia.Fibu.Clearing;
using Vallalia.Fibu.Clearing.DTAUS;
using Vallalia.Fibu.Clearing.Sepa;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Tests.Rechnungswesen;
using Mandant = Vallalia.Stamm.Mandant;
using MandantenManager = Vallalia.Stamm.MandantenManager;
using Xunit;

namespace Vallalia.Tests.Payments
{
    /// <summary>
    /// 063's clearing exports with bookings on a company and a client database that start empty on the test PostgreSQL
    /// server (VALLALIA_TEST_PG; without it the tests do nothing): the connections of the program create the tables of their
    /// database kind, the client is created through MandantenManager.CreateMandant, its accounts through the managers. The
    /// licence check after the client's master is read stays in force (no licence library here).
    /// </summary>
    public sealed class ClearingExportFreshDatabaseTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string orgDatabase = "vallalia_org_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string mandDatabase = "vallalia_mand_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string laufwerk = Path.Combine(Path.GetTempPath(), "clrfresh_" + Guid.NewGuid().ToString("N"));

        public ClearingExportFreshDatabaseTests()
        {
            Directory.CreateDirectory(laufwerk);
            if (adminConnectionString == null)
                return;
            Execute("CREATE DATABASE " + orgDatabase);
            Execute("CREATE DATABASE " + mandDatabase);
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Org, 0, true), Server(orgDatabase));
            ConnectionStringCache.AddConnectionString(new VallaliaDbKey(laufwerk, VallaliaDbTypEnum.Mand, 1001, true), Server(mandDatabase));

            using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, false))
                MandantenManager.CreateMandant(org, new Mandant { Nummer = 1001, Name = "Müller GmbH", Suchname = "MUELLER" });
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            {
                // the fiscal period as the older accounting program keeps it
                VallaliaDataConnector.ExecuteNonQuery(mand, "INSERT INTO zeitraumsdaten (zeitraumsnummer, beginnwirtschaftsjahr, endewirtschaftsjahr, waehrung) VALUES (@nr, @beginn, @ende, @waehrung)",
                    7, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), "EUR");
                using (var pool = new ManagerPool(laufwerk, mand))
                {
                    var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                    pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                    pool.GetManager<SachkontenManager>().SaveSachkonten(new[] { "1200", "1400" }.Select(n =>
                    {
                        var konto = new Sachkonto { Nummer = n, ArchivKz = ArchivKennzeichnen.Vallalia };
                        konto.SetKontonummer(plan, n);
                        konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = n;
                        return konto;
                    }).ToArray());
                }
            }
        }

        private VallaliaConnectionString Server(string database)
        {
            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            return new VallaliaConnectionString(ServerTypes.PostgreSQL, server.Host, server.Port, MsSQLAuthTypes.UserPassword, server.Username, server.Password ?? string.Empty, database);
        }

        /// <summary>Confirms the window that shows the run before the bookings and closes the preview of the accompanying sheet, as a person would.</summary>
        private static T Confirmed<T>(Func<T> export)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.OfType<FormAnzeigeVerarbeitung>().ToList())
                    form.DialogResult = DialogResult.OK;
                foreach (Form form in Application.OpenForms.OfType<FormPrintPreview>().ToList())
                    form.Close();
            };
            timer.Start();
            try
            {
                return export();
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void DtausExportReadsTheClientAndBehindTheLicenceCheckBooksRecordsAndWritesTheFile()
        {
            if (adminConnectionString == null)
                return;

            var export = new DTAUSExport { Bankleitzahl = 37040044, Konto = 532013000, Kontoinhaber = "Steuerbuero Mueller", KennzeichenDTAUS = KennzeichenDTAUS.Gutschrift };
            var bewegungen = new List<IDTAUSBewegung>
            {
                new DTAUSBewegung(37040044, 532013000, "Steuerbuero Mueller", 12030000, 202051, "Meier GmbH", new DateTime(2026, 11, 2), "R-17", 1400, 100.5m, 100.5m, 0m, 0, 0, 0, 0,
                                  KennzeichenZahlung.NotSet, "R-17", string.Empty, string.Empty, 0),
            };
            DTAUSExport.SetBuchungsDatum(new DateTime(2026, 12, 15));
            string datei = Path.Combine(laufwerk, "DTAUS1");

            Assert.Equal(VerarbeitungsErgebnis.OK, ExportBehindTheLicenceCheck(export, bewegungen, datei));

            Assert.StartsWith("0128AGK37040044", File.ReadAllText(datei));
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, true))
            using (var reader = VallaliaDataConnector.ExecuteReader(mand, "SELECT d.zeitraumsnummer, d.persktonr, d.betrag, b.betrag FROM dtaus d JOIN buchungbilanzbase b ON b.nummer = d.erfassungsnummer"))
            {
                Assert.True(reader.Read());
                Assert.Equal(7, VallaliaSQLValues.GetInt(reader, 0));
                Assert.Equal(1400, VallaliaSQLValues.GetInt(reader, 1));
                Assert.Equal(100.5m, VallaliaSQLValues.GetDecimal(reader, 2));
                Assert.Equal(100.5m, VallaliaSQLValues.GetDecimal(reader, 3));
                Assert.False(reader.Read());
            }
        }

        /// <summary>063's DTAUS export up to the licence check, then behind it on the client's connection as the export opens it.</summary>
        private object ExportBehindTheLicenceCheck(DTAUSExport export, List<IDTAUSBewegung> bewegungen, string datei)
        {
            // the client's master comes from the company database; the licence check behind it stays in force
            Assert.Throws<VallaliaLicenseException>(() => DTAUSExport.Export(null, laufwerk, 1001, 1200, laufwerk, false, null, null, export, ref bewegungen,
                new DateTime(2026, 12, 18), false, false, false, false));

            var args = new object[] { null, 1200L, datei, export, bewegungen, new DateTime(2026, 12, 18), false, false, false, false };
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            {
                args[0] = mand;
                return Confirmed(() => typeof(DTAUSExport).GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args));
            }
        }

        [Fact]
        public void ADtausExportsClearingPostingIsListedInTheJournalAndCountedInTheTotalsListAndDeletingTheRecordTakesItOut()
        {
            if (adminConnectionString == null)
                return;

            // the client's bookkeeping in its database: the client as the program makes one (the database gives its id, which
            // differs from its number), its fiscal year 2026 and its accounts taken over from the archive
            var stamm = new DrariRia.Mandant { Nummer = 1001, Bezeichnung = "Müller GmbH" };
            DrariRia.Wirtschaftsjahr wj;
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                pool.GetManager<DrariRia.MandantManager>().InsertNew(stamm);
                wj = new DrariRia.Wirtschaftsjahr { MandantId = stamm.Id, Kontenplan = pool.GetManager<KontenplanManager>().LoadKontenplanByNr(3),
                    Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(wj);
                pool.GetManager<SachkontenManager>().ImportSachkontenMandant(stamm.Id);
            }

            // a credit transfer of 833.00 from account 1400, cleared against the bank account 1200 on 15.12.2026
            var export = new DTAUSExport { Bankleitzahl = 37040044, Konto = 532013000, Kontoinhaber = "Steuerbuero Mueller", KennzeichenDTAUS = KennzeichenDTAUS.Gutschrift };
            var bewegungen = new List<IDTAUSBewegung>
            {
                new DTAUSBewegung(37040044, 532013000, "Steuerbuero Mueller", 12030000, 202051, "Meier GmbH", new DateTime(2026, 11, 2), "R-18", 1400, 833m, 833m, 0m, 0, 0, 0, 0,
                                  KennzeichenZahlung.NotSet, "R-18", string.Empty, string.Empty, 0),
            };
            DTAUSExport.SetBuchungsDatum(new DateTime(2026, 12, 15));
            Assert.Equal(VerarbeitungsErgebnis.OK, ExportBehindTheLicenceCheck(export, bewegungen, Path.Combine(laufwerk, "DTAUS1")));

            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                Assert.Equal(new[] { $"1400 1200 {833m:N2}" }, FreshDatabaseBookkeepingTests.Fibuliste(pool, stamm, wj, ReportFibuTypes.Erfassungsliste, new DateTime(2026, 12, 31),
                    ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag));
                // up to the end of December from the stored values of whole months, up to 20 December summed from the postings
                var summen = new[] { $"1200 {0m:N2} {833m:N2}", $"1400 {833m:N2} {0m:N2}" };
                Assert.Equal(summen, FreshDatabaseBookkeepingTests.Fibuliste(pool, stamm, wj, ReportFibuTypes.Kontenliste, new DateTime(2026, 12, 31),
                    ReportColumnType.KontoNr, ReportColumnType.JvzSoll, ReportColumnType.JvzHaben));
                Assert.Equal(summen, FreshDatabaseBookkeepingTests.Fibuliste(pool, stamm, wj, ReportFibuTypes.Kontenliste, new DateTime(2026, 12, 20),
                    ReportColumnType.KontoNr, ReportColumnType.JvzSoll, ReportColumnType.JvzHaben));
                Assert.Equal(new[] { (0m, 833m), (833m, 0m) }, GespeicherteWerte(pool, stamm, wj));
            }

            // the clearing run's record deleted as 113's ClearingManager does: the posting leaves the journal, the totals list and the stored values
            var clearing = new ClearingManager(laufwerk, 1001);
            var satz = Assert.Single(clearing.GetClearingDetails(laufwerk, 1001, Assert.Single(clearing.GetClearings())));
            Assert.True(clearing.DeleteErfassung(satz));
            using (var mand = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mand, 1001, false))
            using (var pool = new ManagerPool(laufwerk, mand))
            {
                Assert.Empty(FreshDatabaseBookkeepingTests.Fibuliste(pool, stamm, wj, ReportFibuTypes.Erfassungsliste, new DateTime(2026, 12, 31),
                    ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag));
                Assert.Empty(FreshDatabaseBookkeepingTests.Fibuliste(pool, stamm, wj, ReportFibuTypes.Kontenliste, new DateTime(2026, 12, 31),
                    ReportColumnType.KontoNr, ReportColumnType.JvzSoll, ReportColumnType.JvzHaben));
                Assert.All(GespeicherteWerte(pool, stamm, wj), w => Assert.Equal((0m, 0m), w));
            }
        }

        /// <summary>The client's stored values of the bookkeeping in the fiscal year (debit, credit), by account number.</summary>
        private static (decimal, decimal)[] GespeicherteWerte(ManagerPool pool, DrariRia.Mandant stamm, DrariRia.Wirtschaftsjahr wj)
        {
            var konten = pool.GetManager<SachkontenManager>().LoadList(new long[0]).Values.ToDictionary(k => k.Id, k => k.Nummer);
            return pool.GetManager<KontenwertManager>().LoadKontenwerte(null, stamm.Id, wj.Id, KontenwertArt.Fibu).OrderBy(w => konten[w.Key])
                .Select(w => (w.Value.JvzSoll, w.Value.JvzHaben)).ToArray();
        }

        [Fact]
        public void SepaExportOfAClientReadsItsMasterUpToTheLicenceCheck()
        {
            if (adminConnectionString == null)
                return;

            var export = new SEPAExport { Bic = "COBADEFFXXX", Iban = "DE89370400440532013000", Kontoinhaber = "Steuerbuero Mueller", Bankleitzahl = 37040044, KennzeichenDTAUS = KennzeichenDTAUS.Gutschrift };
            var bewegungen = new List<ISEPABewegung>
            {
                new SEPABewegung("COBADEFFXXX", "DE89370400440532013000", "Steuerbuero Mueller", new DateTime(2026, 11, 2), "R-17", 100.5m, "BYLADEM1001",
                                 "DE02120300000000202051", "Meier GmbH", 1400, 0m, 0, string.Empty, 100.5m, string.Empty, string.Empty, 0),
            };
            SEPAExport.SetBuchungsDatum(new DateTime(2026, 12, 15));

#pragma warning disable CS0618
            Assert.Throws<VallaliaLicenseException>(() => SEPAExport.Export(null, laufwerk, 1001, 1200, Path.Combine(laufwerk, "export"), false, null, null, export, ref bewegungen,
                false, false, new DateTime(2026, 12, 18), false, false, false, false));
#pragma warning restore CS0618
        }

        public void Dispose()
        {
            ConnectionStringCache.Clear();
            Directory.Delete(laufwerk, true);
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + orgDatabase + " WITH (FORCE)");
            Execute("DROP DATABASE IF EXISTS " + mandDatabase + " WITH (FORCE)");
        }

        private void Execute(string sql)
        {
            using (var con = new NpgsqlConnection(adminConnectionString))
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
