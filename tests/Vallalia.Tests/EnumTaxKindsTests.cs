using System;
using System.Reflection;
using Npgsql;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Stamm;
using Vallalia.Steuern;
using Xunit;

namespace Vallalia.Tests
{
    /// <summary>
    /// Texts built through the tax kinds' and the OSS revenue kinds' DescriptiveEnumConverter: a tax liability as
    /// Steuerpflicht.ToString and 113 SteuerNummer show it, and 089 OSSGenerator's check of the OSS data of a posting
    /// (against the PostgreSQL server that VALLALIA_TEST_PG names; without the variable that test does nothing).
    /// </summary>
    public sealed class EnumTaxKindsTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_enum_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public EnumTaxKindsTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void TaxLiabilityReadsItsKindAndNumber()
        {
            var steuerpflicht = new Steuerpflicht { Steuerart = Steuerarten.Einkommensteuer, StNr = "12/345/67890" };

            Assert.Equal("Einkommensteuer 12/345/67890", steuerpflicht.ToString().TrimEnd());
            SteuerNummer nummer = SteuerNummer.FromSteuerPflicht(steuerpflicht);
            Assert.Equal("Einkommensteuer 12/345/67890", nummer.SteuerArt + " " + nummer.Steuernummer);
        }

        [Fact]
        public void TaxOfficeOfATaxLiabilityKeepsItsTaxKindForLetters()
        {
            // 078's BausteinPersonFinanzamt, as the tax office placeholders list a client's tax liabilities
            Type typ = typeof(Vallalia.Beratung.Objects.BausteinPersonFinanzamt);
            foreach (var (art, erwartet) in new[] { (Steuerarten.Einkommensteuer, MandantFinanzamtSteuerArt.Einkommensteuer), (Steuerarten.Koerperschaftsteuer, MandantFinanzamtSteuerArt.Koerperschaftsteuer) })
            {
                object finanzamt = Activator.CreateInstance(typ, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Steuerpflicht { Steuerart = art } }, null);
                Assert.Equal(erwartet, typ.GetProperty("SteuerArt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(finanzamt));
            }
        }

        [Fact]
        public void OssCheckNamesTheRevenueKindThatTakesNoBranch()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var generator = new OSSGeneratorInternal(pool.GetManager<BuchungBilanzManager>()))
            {
                // services of the taxpayer itself, booked with a branch
                var buchung = new BuchungBilanz { MandantId = 1, Belegdatum = new DateTime(2026, 8, 3) };
                buchung.ZusatzInfo.SondermeldungOSS = new BuchungZusatzInfoSondermeldungOSS(SondermeldungOSSUmsatzArten.Dienstleistungen)
                    { FuerLand = SonderMeldungOSSFor.Bestimmungsland, NiederlWarenl_Old = "Filiale Wien" };

                Assert.False(generator.ValidateOSSDaten(buchung, false, false, out var errors));
                Assert.Contains(errors, e => e.prop == "NiederlWarenl_Old" && e.text.Contains("Es wurde eine Niederlassung/Warenlieferer bei den OSS (One-Stop-Shop) Daten angegeben, obwohl laut 'Umsätze des Steuerpflichtigen - Dienstleistungen' keine Niederlassung/Warenlieferer benötigt wird."));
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
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}
