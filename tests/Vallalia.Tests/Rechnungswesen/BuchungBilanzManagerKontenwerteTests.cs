using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The account values of a client's fiscal year summed from its postings through BuchungBilanzManager.LoadKostenstellenwerte,
    /// and its provision bookings through SetRueckstellungen, against the PostgreSQL server that VALLALIA_TEST_PG names.
    /// </summary>
    public sealed class BuchungBilanzManagerKontenwerteTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bbm_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BuchungBilanzManagerKontenwerteTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TheAccountValuesOfAFiscalYearAreSummedFromItsPostings()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(wj);
                var manager = pool.GetManager<BuchungBilanzManager>();
                // two postings of the year and one opening balance, with the value kinds postings are saved with
                foreach (var (betrag, art) in new[] { (119.00m, BuchungswertKennzeichen.JVZ), (50.00m, BuchungswertKennzeichen.JVZ), (30.00m, BuchungswertKennzeichen.EB) })
                {
                    manager.Save(new BuchungBilanz
                    {
                        MandantId = 7, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 3, 31), Betrag = betrag,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                        BetragTyp = art, KontoId = 4210, GKontoId = 1200,
                    });
                }

                Dictionary<long, BuchungBilanzKontenwert> werte = manager.LoadKostenstellenwerte(new long[] { 4210, 1200 }, null, null, 7,
                    new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), BuchungBilanzTypen.Finanzbuchhaltung, false, System.Threading.CancellationToken.None);

                Assert.Equal(169.00m, werte[4210].JvzSoll);
                Assert.Equal(169.00m, werte[1200].JvzHaben);
                Assert.Equal(30.00m, werte[4210].EB);
                Assert.Equal(-30.00m, werte[1200].EB);
            }
        }

        [Fact]
        public void ABeforeLoadHandlersBookingCodesFilterTheAccountValues()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var wj = new DrariRia.Wirtschaftsjahr { MandantId = 7, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31) };
                pool.GetManager<DrariRia.WirtschaftsjahrManager>().InsertNew(wj);
                var manager = pool.GetManager<BuchungBilanzManager>();
                // one consolidation posting and one posting without a booking code
                foreach (var (betrag, code) in new[] { (119.00m, Buchungscodes.Konsolidierung), (50.00m, default(Buchungscodes)) })
                {
                    manager.Save(new BuchungBilanz
                    {
                        MandantId = 7, WirtschaftsjahrId = wj.Id, Belegdatum = new DateTime(2026, 3, 31), Betrag = betrag,
                        SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                        BetragTyp = BuchungswertKennzeichen.JVZ, KontoId = 4210, GKontoId = 1200, Buchungscode = code,
                    });
                }

                // the handler asks for the consolidation postings only
                manager.BeforeLoadBuchungswerte += (sender, e) => e.Buchungscodes.Add(Buchungscodes.Konsolidierung);
                Dictionary<long, BuchungBilanzKontenwert> werte = manager.LoadKostenstellenwerte(new long[] { 4210 }, null, null, 7,
                    new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), BuchungBilanzTypen.Finanzbuchhaltung, false, System.Threading.CancellationToken.None);

                Assert.Equal(119.00m, werte[4210].JvzSoll);
            }
        }

        [Fact]
        public void ABonusOnAnExpenseAccountWithoutANumberInTheYearsChartIsNotBooked()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                // a limited company balancing on SKR 03; its provision account 3070 has a number there, its expense account only in SKR 04
                var plan = new Kontenplan { Nummer = 3, Bezeichnung = "SKR 03" };
                pool.GetManager<KontenplanManager>().SaveKontenplan(plan);
                var gmbh = new DrariRia.Rechtsform { RF = Rechtsformen.Kapitalgesellschaft, Art = RechtsformArten.Kapitalgesellschaft, Bezeichnung = "GmbH" };
                pool.GetManager<DrariRia.RechtsformManager>().SaveRechtsform(gmbh);
                var wj = new DrariRia.Wirtschaftsjahr { Kontenplan = plan, Beginndatum = new DateTime(2026, 1, 1), Endedatum = new DateTime(2026, 12, 31),
                    Status = WirtschaftsjahrStatus.Aktuell, Gewinnermittlung = RechtsformGewinnermittlung.Bilanz };
                var mandant = new DrariRia.Mandant { Nummer = 1005, Bezeichnung = "Müller GmbH", Person = new DrariRia.JuristischePerson() };
                mandant.Wirtschaftsjahre.Add(wj);
                mandant.WirtschaftsjahreLoaded = true;
                mandant.Rechtsformen.Add(new DrariRia.MandantRechtsform { GueltigAb = new DateTime(2020, 1, 1), Rechtsform = gmbh });
                mandant.SetMandantRechtsformLoaded();
                pool.GetManager<DrariRia.MandantManager>().SaveMandant(mandant);
                var sachkonten = pool.GetManager<SachkontenManager>();
                sachkonten.SaveSachkonten(new[] { ("3070", plan), ("6024", new Kontenplan { Nummer = 4 }) }.Select(k =>
                {
                    var konto = new Sachkonto { Nummer = k.Item1, ArchivKz = ArchivKennzeichnen.Vallalia };
                    konto.SetKontonummer(k.Item2, k.Item1);
                    konto.AddDaten(new DateTime(2020, 1, 1)).BezeichnungFibu = k.Item1;
                    return konto;
                }).ToArray());
                sachkonten.ImportSachkontenMandant(mandant.Id);
                var konten = sachkonten.LoadSachkontenMandant(mandant.Id);
                (wj.TantiemeKontoAufwandId, wj.TantiemeKontoRueckstellungId) = (konten.Single(k => k.Nummer == "6024").Id, konten.Single(k => k.Nummer == "3070").Id);

                pool.GetManager<BuchungBilanzManager>().SetRueckstellungen(mandant.Id, wj,
                    new Dictionary<RueckstellungTyp, decimal> { [RueckstellungTyp.Tantieme] = 5000m }, out var fehler);

                Assert.Equal("Aufwandskonto hat laut Kontenplan des Wirtschaftsjahres keine Kontonummer gesetzt.", fehler[RueckstellungTyp.Tantieme]);
            }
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
