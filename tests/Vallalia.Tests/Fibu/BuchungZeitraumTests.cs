using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>
    /// The period condition and the account-value query that the ledger's own statements paste in
    /// (BuchungBilanzBaseManager.SqlBuchungZeitraum, GetKontenwerSql), run on PostgreSQL with their values bound as parameters.
    /// </summary>
    public sealed class BuchungZeitraumTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_bz_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public BuchungZeitraumTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void PostingsOfAPeriodCountByServiceDateOrDocumentDate()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            {
                var manager = pool.GetManager<BuchungBilanzBaseManager>();
                BuchungBilanz Buchung(DateTime beleg, DateTime leistung, long wj) => new BuchungBilanz
                {
                    MandantId = 7, WirtschaftsjahrId = wj, Belegdatum = beleg, Leistungsdatum = leistung, Betrag = 100m,
                    SollHaben = SollHabenKennzeichen.Soll, Typ = BuchungBilanzTypen.Finanzbuchhaltung, KontoId = 4210, GKontoId = 1200,
                };
                var maerzFuerFebruar = Buchung(new DateTime(2026, 3, 31), new DateTime(2026, 2, 15), 3);
                var februar = Buchung(new DateTime(2026, 2, 10), DateTime.MinValue, 3);
                var anderesJahr = Buchung(new DateTime(2026, 2, 20), DateTime.MinValue, 4);
                foreach (var b in new[] { maerzFuerFebruar, februar, anderesJahr })
                    manager.Save(b);

                List<long> Ids(BuchungSearchDates suchdatum)
                {
                    string sql = "SELECT id FROM buchungbilanzbase WHERE mandantid = 7 AND "
                        + BuchungBilanzBaseManager.SqlBuchungZeitraum(con.ServerType, "buchungbilanzbase", suchdatum, new long[] { 3 },
                            BuchungBilanzBaseManager.SqlBuchungZeitraumParamFlags.Range, new DateTime(2026, 2, 1), new DateTime(2026, 2, 28))
                        + " ORDER BY id";
                    var ids = new List<long>();
                    using (DbCommand cmd = pool.CreateCommand(sql, default))
                    using (DbDataReader r = cmd.ExecuteReader())
                        while (r.Read()) ids.Add(r.GetInt64(0));
                    return ids;
                }
                Assert.Equal(new[] { maerzFuerFebruar.Id, februar.Id }, Ids(BuchungSearchDates.Default));
                Assert.Equal(new[] { februar.Id }, Ids(BuchungSearchDates.OnlyBelegdatum));

                // Account values of fiscal year 3: the contra account 1200 gets its two postings on the credit side.
                string kw = BuchungBilanzBaseManager.GetKontenwerSql(con.ServerType, 7, new long[] { 3 }, null, BuchungBilanzTypen.Finanzbuchhaltung,
                    new long[] { 1200 }, null, false, null, null, null, BuchungBilanzBaseManager.GetKontenwerSqlWithoutFields.Datum, "", null,
                    BuchungBilanzBaseManager.GetKontenwerSqlValueModus.RechnungsdatumValueAndDatumsbereiche, null, out var arrays);
                using (DbCommand cmd = pool.CreateCommand(kw, default))
                {
                    foreach (var (name, values) in arrays)
                        cmd.AddArrayParameter(DbType.Int64, name, ParameterDirection.Input).Value = values;
                    using (DbDataReader r = cmd.ExecuteReader())
                    {
                        Assert.True(r.Read());
                        BuchungBilanzBaseManager.FromReaderGetKontenwerSql(r, out long kontoId, out decimal wert, out SollHabenKennzeichen sh,
                            out _, out _, out _, out _, out _, out _, out _, out _, out _, out _);
                        Assert.Equal(1200L, kontoId);
                        Assert.Equal(200m, wert);
                        Assert.Equal(SollHabenKennzeichen.Haben, sh);
                        Assert.False(r.Read());
                    }
                }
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
