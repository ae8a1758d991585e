using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;
using Npgsql;
using Vallalia.Data;
using Xunit;

namespace Vallalia.Tests.Data
{
    /// <summary>
    /// The data layer's command helpers against PostgreSQL (the server VALLALIA_TEST_PG names; .ci/run starts one).
    /// Without that variable there is no server to run against and the tests do nothing.
    /// </summary>
    public class NpgsqlCommandTests
    {
        private static readonly string connectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");

        [Fact]
        public void ArrayParameterOnACancellableCommandSelectsTheListedRows()
        {
            if (connectionString == null)
                return;

            using (var con = new NpgsqlConnection(connectionString))
            {
                con.Open();
                using (var create = con.CreateCommand())
                {
                    create.CommandText = "CREATE TEMP TABLE konten (id bigint, bezeichnung text, saldo numeric(12,2), aktiv boolean); " +
                        "INSERT INTO konten VALUES (1200, 'Bank', 150.25, true), (1400, 'Forderungen', NULL, false), (8400, 'Erlöse', -99.10, true)";
                    create.ExecuteNonQuery();
                }

                using (var cmd = new AutoCancelCommand(con.CreateCommand(), CancellationToken.None))
                {
                    cmd.CommandText = "SELECT id, bezeichnung, saldo, aktiv FROM konten WHERE id = ANY(@ids) ORDER BY id";
                    cmd.AddArrayParameter(DbType.Int64, "ids").Value = new long[] { 1400, 8400, 9999 };

                    var rows = new List<string>();
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            rows.Add($"{reader.ReadInt64(0)}|{reader.ReadString(1)}|{reader.ReadDecimal(2, -1m)}|{reader.ReadBoolean(3, true)}");
                    }
                    Assert.Equal(new[] { "1400|Forderungen|-1|False", "8400|Erlöse|-99.10|True" }, rows);
                }
            }
        }

        [Fact]
        public void CancelledTokenStopsTheRunningQueryOnTheServer()
        {
            if (connectionString == null)
                return;

            using (var con = new NpgsqlConnection(connectionString))
            using (var cts = new CancellationTokenSource())
            {
                con.Open();
                using (var cmd = new AutoCancelCommand(con.CreateCommand(), cts.Token))
                {
                    cmd.CommandText = "SELECT pg_sleep(30)";
                    var watch = Stopwatch.StartNew();
                    cts.CancelAfter(300);
                    var ex = Assert.ThrowsAny<DbException>(() => cmd.ExecuteNonQuery());
                    Assert.True(watch.Elapsed < TimeSpan.FromSeconds(15), "Die Abfrage lief trotz Abbruch weiter.");
                    var pg = Assert.IsType<PostgresException>(ex);
                    Assert.Equal("57014", pg.SqlState);
                }
            }
        }
    }
}
