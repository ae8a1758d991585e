using System;
using System.IO;
using DrariRia;
using Npgsql;
using Vallalia.Beratung;
using Vallalia.Data;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text20;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// A letter template kept as a file (the template editor saves it as RTF, Korrespondenz20Form loads it and parses it
    /// with the client's ParseBaustein20), and a letter of the correspondence editor, fill their placeholder fields from a client made for the run, on a fresh
    /// PostgreSQL database on the server that VALLALIA_TEST_PG names; without it the test does nothing.
    /// </summary>
    public sealed class LetterTemplateTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_lt_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly string file = Path.Combine(Path.GetTempPath(), "vorlage_" + Guid.NewGuid().ToString("N") + ".htv");

        public LetterTemplateTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void ATemplateFileFillsItsPlaceholdersFromTheClient()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new Vallalia.ManagerPool("W:", con))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Müller";
                anna.Daten.Eigenschaft.Vorname1 = "Anna";
                var mandant = new Mandant { Nummer = 1001, Bezeichnung = "Müller, Anna", Person = anna };
                pool.GetManager<MandantManager>().SaveMandant(mandant);

                using (var vorlage = new VallaliaServerTextControl20())
                {
                    vorlage.InternalControl.LoadFromString("Mandant ", false);
                    vorlage.InternalControl.SetInputPosition(vorlage.InternalControl.Text.Length);
                    Assert.True(vorlage.InternalControl.InsertTextfield("#MandantNummer#"));
                    vorlage.InternalControl.SaveToFileRtf(file);
                }

                var kuerzel = new BausteinKuerzelCollection(string.Empty, false);
                using (var parser = Baustein.GetBausteinPg<ParseBaustein20>(null, pool, mandant, DateTime.Today, DateTime.Today, false, kuerzel))
                using (var brief = new VallaliaServerTextControl20())
                {
                    brief.InternalControl.LoadFromFileRtf(file);
                    parser.ParseTxTextControl(brief);
                    Assert.Equal("Mandant 1001", brief.Text.TrimEnd());
                }
            }
        }

        [Fact]
        public void ALetterWithThreePlaceholdersGetsAllOfThemFilled()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new Vallalia.ManagerPool("W:", con))
            {
                var anna = new NatuerlichePerson();
                anna.Daten.Eigenschaft.Name1 = "Müller";
                anna.Daten.Eigenschaft.Vorname1 = "Anna";
                var mandant = new Mandant { Nummer = 1002, Bezeichnung = "Müller, Anna", Person = anna };
                pool.GetManager<MandantManager>().SaveMandant(mandant);

                // The correspondence editor's letter (077, TX15 side), filled by its parser as KorrespondenzForm does.
                var kuerzel = new BausteinKuerzelCollection(string.Empty, false);
                using (var parser = Baustein.GetBausteinPg<ParseBaustein>(null, pool, mandant, DateTime.Today, DateTime.Today, false, kuerzel))
                using (var brief = new VallaliaTextControl())
                {
                    foreach (var teil in new[] { "#MandantVorname#", " ", "#MandantName#", ", Mandant ", "#MandantNummer#" })
                    {
                        brief.Select(brief.TextLength, 0);
                        if (teil.StartsWith("#"))
                            Assert.True(brief.InsertTextfield(teil));
                        else
                            brief.SelectedText = teil;
                    }

                    parser.ParseTxTextControl(brief);

                    Assert.Equal("Anna Müller, Mandant 1002", brief.Text.TrimEnd());
                }
            }
        }

        public void Dispose()
        {
            if (File.Exists(file))
                File.Delete(file);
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
