using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// An external booking handed to the document-intake workflow through ExternBuchungManager, against the PostgreSQL
    /// server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class ExternBuchungManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_eb_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public ExternBuchungManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ABookingGoesToTheWorkflowAsOneDocumentWithItsKnownFields()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31), Status = WirtschaftsjahrStatus.Aktuell, Kontenplan = plan };
                var mandant = new Mandant { Nummer = 1003, Bezeichnung = "Becker e.K.", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                pool.GetManager<MandantFibuAktivManager>().Save(new MandantFibuAktiv { MandantId = mandant.Id });

                var sachkonten = pool.GetManager<SachkontenManager>();
                sachkonten.SaveSachkonten(new[] { Archivkonto(plan, "1000", Kontenfunktionen.Kasse), Archivkonto(plan, "8400", Kontenfunktionen.Undefiniert) });
                sachkonten.ImportSachkontenMandant(mandant.Id);
                var konten = sachkonten.LoadSachkontenSimpleMandant(mandant.Id, 3, wj.Endedatum).Values.ToList();

                var args = new ExternBuchungArgs
                {
                    KontoId = konten.Single(k => k.Kontonummer == "1000").Id, GKontoId = konten.Single(k => k.Kontonummer == "8400").Id,
                    Betrag = 119m, SollHaben = SollHabenKennzeichen.Haben, Belegdatum = new DateTime(2026, 3, 2), BelegNr = "R-17", Text = "Barverkauf",
                    Typ = BuchungBilanzTypen.Finanzbuchhaltung, TypBetrag = BuchungswertKennzeichen.JVZ,
                };
                args.Anhaenge.Add(new ExternBuchungArgs.AnhangArgs(4711));

                using (var manager = new ExternBuchungManager(pool))
                {
                    var result = manager.TransferWorkflowToDokumentenPool(mandant.Id, plan, new[] { args }, out Dictionary<ExternBuchungArgs, List<string>> errors);

                    Assert.Empty(errors);
                    ExternTransferDokument dokument = result[args];
                    // neither account is a debtor's or creditor's, so the document is unsorted
                    Assert.Equal(TransferDokumentTyp.Workflow_Unsortiert, dokument.Typ);
                    Assert.Equal(4711, dokument.DokumentId);
                    Assert.True(dokument.Id > 0);

                    Dictionary<long, TransferDokumentFeld> felder = pool.GetManager<TransferDokumentFeldManager>().LoadList(dokument.ExternFelder.Select(f => f.Id));
                    Assert.All(felder.Values, f => Assert.Equal(dokument.Id, f.TransDokumentId));
                    var werte = felder.Values.ToDictionary(f => f.FeldKnown, f => f.WertErmittelt);
                    Assert.Equal("3", werte[TransferDokumentFeldKnown.Kontenplan]);
                    Assert.Equal("1000", werte[TransferDokumentFeldKnown.Konto]);
                    Assert.Equal("8400", werte[TransferDokumentFeldKnown.Gegenkonto]);
                    Assert.Equal("R-17", werte[TransferDokumentFeldKnown.BelegNr]);
                    Assert.Equal("Barverkauf", werte[TransferDokumentFeldKnown.Text]);
                    Assert.Equal("H", werte[TransferDokumentFeldKnown.SollHabenKennzeichen]);
                    Assert.Equal(119m, decimal.Parse(werte[TransferDokumentFeldKnown.SummeBrutto]));
                }
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, Kontenfunktionen funktion)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = ArchivKennzeichnen.Vallalia, Funktion = funktion };
            konto.SetKontonummer(plan, nummer);
            konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = nummer;
            return konto;
        }

        public void Dispose()
        {
            if (adminConnectionString == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Execute("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)");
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
