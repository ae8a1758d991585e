using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DrariRia;
using Npgsql;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Sondermeldungen;
using Vallalia.Rechnungswesen.Sondermeldungen.ViewModels;
using Xunit;

namespace Vallalia.Tests.Steuern
{
    /// <summary>
    /// The OSS revenue kinds that take a fixed branch or a goods supplier (033 BuchungZusatzInfoSondermeldungOSS: kind 3
    /// a branch, kind 4 a goods supplier): 089 OSSGenerator's check of a posting's OSS data as 088's validation calls it,
    /// and 090's branch list of the OSS mask, on a client with the branch "Filiale Wien" and the goods supplier
    /// "Lager Lyon" (against the PostgreSQL server that VALLALIA_TEST_PG names; without the variable the test does nothing).
    /// </summary>
    public sealed class OssNiederlassungTests : IDisposable
    {
        private readonly string adminConnectionString = Environment.GetEnvironmentVariable("VALLALIA_TEST_PG");
        private readonly string database = "vallalia_ossniederl_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public OssNiederlassungTests()
        {
            if (adminConnectionString != null)
                Execute("CREATE DATABASE " + database);
        }

        [Fact]
        public void KindThreeTakesTheBranchAndKindFourTheGoodsSupplier()
        {
            if (adminConnectionString == null)
                return;

            var server = new NpgsqlConnectionStringBuilder(adminConnectionString);
            using (var con = new VallaliaDbConnection(server.Host, server.Port, server.Username, server.Password ?? string.Empty, database))
            using (var pool = new ManagerPool("W:", con))
            using (var generator = new OSSGeneratorInternal(pool.GetManager<BuchungBilanzManager>()))
            {
                var mandant = new Mandant { Nummer = 2001, Bezeichnung = "Handel GmbH", Person = new JuristischePerson() };
                pool.GetManager<MandantManager>().SaveMandant(mandant);
                var oesterreich = new Land { Name = "Österreich", ISOCode2 = "AT", EULand = true };
                pool.GetManager<LandManager>().InsertNew(oesterreich);
                var filiale = new OssNiederlWarenl { MandantId = mandant.Id, Nummer = 1, Handelsname = "Filiale Wien", Art = SonderMeldungOSSArtNiederWarenl.FesteNiederlassung };
                var lager = new OssNiederlWarenl { MandantId = mandant.Id, Nummer = 2, Handelsname = "Lager Lyon", Art = SonderMeldungOSSArtNiederWarenl.Warenlieferer };
                pool.GetManager<OssNiederlWarenlManager>().InsertNew(filiale);
                pool.GetManager<OssNiederlWarenlManager>().InsertNew(lager);

                List<string> Pruefen(SondermeldungOSSUmsatzArten art, long niederlWarenlId)
                {
                    var buchung = new BuchungBilanz { MandantId = mandant.Id, Belegdatum = new DateTime(2026, 8, 3), Typ = BuchungBilanzTypen.Finanzbuchhaltung };
                    buchung.ZusatzInfo.SondermeldungOSS = new BuchungZusatzInfoSondermeldungOSS(art)
                        { FuerLand = SonderMeldungOSSFor.Bestimmungsland, BestimmungslandId = oesterreich.Id, BestimmungslandSteuersatzEx = 20m, NiederWarenlObjId = niederlWarenlId };
                    generator.ValidateOSSDaten(buchung, false, false, out var errors);
                    return errors.SelectMany(e => e.text).ToList();
                }

                Assert.Empty(Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, filiale.Id));
                Assert.Empty(Pruefen(SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten, lager.Id));
                Assert.Equal(new[] { "Der Warenlieferer 'Lager Lyon ()', bei den OSS (One-Stop-Shop) Daten, ist bei der Umsatzart 'Umsätze der festen Niederlassungen – Dienstleistungen' unzulässig." },
                             Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, lager.Id));
                Assert.Equal(new[] { "Es wurde Niederlassung bei den OSS (One-Stop-Shop) Daten für 'Umsätze der festen Niederlassungen – Dienstleistungen' nicht angegeben." },
                             Pruefen(SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, 0));

                // 090's list, loaded by kind from the client's entries (the online repository's answer)
                var helper = new OSSMaskeNiederlWarenlHelper();
                var rep = (IFibuDatenRepository)new NiederlWarenlRepository(pool).GetTransparentProxy();
                foreach (var art in new[] { SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen, SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten })
                    helper.Initialize(rep, mandant.Id, art);
                Assert.Equal(new[] { " ", "Filiale Wien ()" },
                             helper.GetListReadOnly(mandant.Id, SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen).Select(x => x.HandelsnameLand));
                Assert.Equal(new[] { " ", "Filiale Wien ()", "Lager Lyon ()" },
                             helper.GetListReadOnly(mandant.Id, SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten).Select(x => x.HandelsnameLand));
            }
        }

        /// <summary>
        /// The one repository call of 090's list, LoadSondermeldungOSSMandantNiederlWarenl(mandantid, art): the client's
        /// entries of that kind as the master data load them (MandantManager.LoadOSSNiederlWarenl).
        /// </summary>
        private sealed class NiederlWarenlRepository : RealProxy
        {
            private readonly ManagerPool pool;

            public NiederlWarenlRepository(ManagerPool pool) : base(typeof(IFibuDatenRepository)) => this.pool = pool;

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != nameof(IFibuDatenRepository.LoadSondermeldungOSSMandantNiederlWarenl) || call.ArgCount != 2 || !(call.Args[1] is SonderMeldungOSSArtNiederWarenl art))
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                var mandant = new Mandant { Id = (long)call.Args[0] };
                pool.GetManager<MandantManager>().LoadOSSNiederlWarenl(mandant);
                return new ReturnMessage(mandant.OSSNiederlWarenl.Where(x => x.Art == art).ToDictionary(x => x.Id), null, 0, call.LogicalCallContext, call);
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
