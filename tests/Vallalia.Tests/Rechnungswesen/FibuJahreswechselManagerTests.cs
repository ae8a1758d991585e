using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The fiscal-year change of the bookkeeping through FibuJahreswechselManager, against the PostgreSQL server that
    /// VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class FibuJahreswechselManagerTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_jw_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public FibuJahreswechselManagerTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheNextYearIsPreparedWithItsBalanceAndCarryForwardAccountsButNotChangedWithoutPermission()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var wj = new Wirtschaftsjahr { Beginndatum = new DateTime(2025, 1, 1), Endedatum = new DateTime(2025, 12, 31), Status = WirtschaftsjahrStatus.Aktuell,
                    Kontenplan = plan, Versteuerungsart = Versteuerungsart.Ist };
                var mandant = new Mandant { Nummer = 1002, Bezeichnung = "Schulz KG", Person = new JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                pool.GetManager<MandantManager>().SaveMandant(mandant);

                var sachkonten = pool.GetManager<SachkontenManager>();
                sachkonten.SaveSachkonten(new[] {
                    Archivkonto(plan, "1000", Kontenfunktionen.Kasse, Kontenzuordnung.Bilanz, ArchivKennzeichnen.Vallalia),
                    Archivkonto(plan, "0400", Kontenfunktionen.Undefiniert, Kontenzuordnung.Bilanz, ArchivKennzeichnen.Vallalia),
                    Archivkonto(plan, "8400", Kontenfunktionen.Undefiniert, Kontenzuordnung.GuV, ArchivKennzeichnen.Vallalia),
                    Archivkonto(plan, "1776", Kontenfunktionen.Umsatzsteuerkonto, Kontenzuordnung.Bilanz, ArchivKennzeichnen.Vallalia),
                    // only the office archive holds the carry-forward account for general ledger accounts
                    Archivkonto(plan, "9000", Kontenfunktionen.Sachkonten_EBWert, Kontenzuordnung.Bilanz, ArchivKennzeichnen.Kanzlei) });
                sachkonten.ImportSachkontenMandant(mandant.Id);
                pool.GetManager<KontenwertManager>().LoadList(new long[0]);

                using (var manager = new FibuJahreswechselManager(pool))
                {
                    Assert.True(manager.LoadJahreswechselInfos(wj.Id, out Wirtschaftsjahr currentWj, out Wirtschaftsjahr nextWj, out Dictionary<SachkontoSimple, bool> bilanzkonten,
                        out List<SachkontoSimple> sachkontenVortrag, out List<SachkontoSimple> debitorenVortrag, out List<SachkontoSimple> kreditorenVortrag,
                        out bool kontenImported, out string errorText), errorText);

                    // the next year is built, unsaved, for the twelve months after the current one, taxed as Soll
                    Assert.Equal(0, nextWj.Id);
                    Assert.Equal(new DateTime(2026, 1, 1), nextWj.Beginndatum);
                    Assert.Equal(new DateTime(2026, 12, 31), nextWj.Endedatum);
                    Assert.Equal(Versteuerungsart.Soll, nextWj.Versteuerungsart);

                    // balance accounts are offered, the cash account preselected; profit-and-loss and VAT accounts are not
                    Assert.Equal(new[] { "0400", "1000" }, bilanzkonten.Keys.Select(k => k.Kontonummer).OrderBy(n => n));
                    Assert.True(bilanzkonten.Single(k => k.Key.Kontonummer == "1000").Value);
                    Assert.False(bilanzkonten.Single(k => k.Key.Kontonummer == "0400").Value);

                    // the client had no carry-forward account, so the only one of the office archive was taken over
                    Assert.True(kontenImported);
                    Assert.Equal("9000", Assert.Single(sachkontenVortrag).Kontonummer);
                    Assert.Empty(debitorenVortrag);
                    Assert.Empty(kreditorenVortrag);

                    // without a signed-in user the change itself is refused before anything is saved
                    var settings = new FibuJahreswechselSettings { CurrentWirtschaftsjahr = currentWj, NextWirtschaftsjahr = nextWj };
                    pool.GetManager<MandantFibuAktivManager>().Save(new MandantFibuAktiv { MandantId = mandant.Id });
                    Assert.False(manager.DoJahreswechsel(settings, out errorText));
                    Assert.Equal("Sie haben keine Berechtigung Fibu Buchungen zu erfassen.", errorText);
                    Assert.Single(pool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandant.Id, false));
                }
            }
        }

        private static Sachkonto Archivkonto(Kontenplan plan, string nummer, Kontenfunktionen funktion, Kontenzuordnung zuordnung, ArchivKennzeichnen archiv)
        {
            var konto = new Sachkonto { Nummer = nummer, ArchivKz = archiv, Funktion = funktion };
            konto.SetKontonummer(plan, nummer);
            var daten = konto.AddDaten(new DateTime(2020, 1, 1));
            daten.BezeichnungFibu = nummer;
            daten.BilanzGuv = zuordnung;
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
