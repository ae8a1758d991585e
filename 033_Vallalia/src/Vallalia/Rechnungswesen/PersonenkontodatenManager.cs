using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Die datierten Daten der Personenkonten (Tabelle kontodaten), für <see cref="PersonenkontenManager"/>.
    /// Aus den Aufrufern abgeleitet (BuchungBilanzManager).
    /// </summary>
    public class PersonenkontodatenManager : ManagerBase<Personenkontodaten>
    {
        public PersonenkontodatenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public PersonenkontodatenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public PersonenkontodatenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Tabelle und, für die SQL, die die Daten der Personenkonten unter ihrem eigenen Namen verknüpft (088 OposManager,
        /// MahnungManager), die Sicht personenkontodaten über die Zeilen, die dieser Manager in kontodaten führt, außer die
        /// Datenbank führt sie in einer Tabelle dieses Namens.
        /// </summary>
        protected override void EnsureTables(Type[] entities)
        {
            base.EnsureTables(entities);
            object art = VallaliaDataConnector.ExecuteScalar(Connection, "SELECT relkind::text FROM pg_class WHERE relname = 'personenkontodaten' AND pg_table_is_visible(oid)");
            if (art == null || "v".Equals(art))
                VallaliaDataConnector.ExecuteNonQuery(Connection, "CREATE OR REPLACE VIEW personenkontodaten AS SELECT * FROM " + TableName);
        }

        /// <summary>Die Daten der Konten, nach Konto.</summary>
        internal Dictionary<long, List<Personenkontodaten>> LoadByKonten(IEnumerable<long> kontoIds)
        {
            var result = new Dictionary<long, List<Personenkontodaten>>();
            long[] ids = kontoIds.Distinct().ToArray();
            if (ids.Length == 0)
                return result;
            foreach (Personenkontodaten daten in LoadWhere("kontoid IN (" + SachkontenManager.Placeholders("k", ids.Length) + ")", ids.Cast<object>().ToArray()).Values)
            {
                if (!result.TryGetValue(daten.KontoId, out List<Personenkontodaten> list))
                    result.Add(daten.KontoId, list = new List<Personenkontodaten>());
                list.Add(daten);
            }
            return result;
        }

        /// <summary>
        /// Lädt die Person der Daten mit ihrer Anschrift (Wohnort der natürlichen, Unternehmen der juristischen
        /// Person); eine schon geladene Person nur mit <paramref name="reload"/> neu. Aufrufer: 025 ReportDataManager.FibuOpos, 095 PersonenkontoForm (auch der folgenden Load-Methoden).
        /// </summary>
        public void LoadPersonEx(Personenkontodaten daten, bool reload = false)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.PersonLoaded && !reload)
                return;
            bool changed = daten.Changed;
            DrariRia.Person person = daten.PersonId == 0 ? null : GetManager<DrariRia.PersonManager>().LoadPerson(daten.PersonId);
            if (person is DrariRia.NatuerlichePerson np)
                GetManager<DrariRia.NatuerlichePersonManager>().LoadAnschriftWohnort(np, reload);
            else if (person is DrariRia.JuristischePerson jp)
                GetManager<DrariRia.JuristischePersonManager>().LoadAnschriftUntern(jp, reload);
            daten.Person = person;
            daten.PersonLoaded = true;
            daten.Changed = changed;
        }

        /// <summary>Lädt das Konsolidierungskonto der Daten (ein Sachkonto; guess: kein Personenkonto).</summary>
        public void LoadKonsoKonto(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.KonsoKontoLoaded, reload))
                return;
            daten.SetKonsoKonto(daten.KonsoKontoId == 0 ? null : GetManager<SachkontenManager>().LoadSachkonto(daten.KonsoKontoId), false);
            daten.KonsoKontoLoaded = true;
        }

        /// <summary>Lädt das Sammelkonto der Daten.</summary>
        public void LoadSammelKonto(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.SammelKontoLoaded, reload))
                return;
            daten.SetSammelKonto(daten.SammelKontoId == 0 ? null : GetManager<SachkontenManager>().LoadSachkonto(daten.SammelKontoId), false);
            daten.SammelKontoLoaded = true;
        }

        /// <summary>Lädt die Kostenstelle der Daten.</summary>
        public void LoadSolmerex(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.SolmerexLoaded, reload))
                return;
            daten.SetSolmerex(daten.SolmerexId == 0 ? null : GetManager<KostenstelleManager>().LoadKostenstelleTraeger(daten.SolmerexId), false);
            daten.SolmerexLoaded = true;
        }

        /// <summary>Lädt den Kostenträger der Daten.</summary>
        public void LoadKtr(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.KtrLoaded, reload))
                return;
            daten.SetKtr(daten.KtrId == 0 ? null : GetManager<KostenstelleManager>().LoadKostenstelleTraeger(daten.KtrId), false);
            daten.KtrLoaded = true;
        }

        /// <summary>Lädt die erste Bankverbindung der Daten.</summary>
        public void LoadBankverbindung1(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.Bankverbindung1Loaded, reload))
                return;
            daten.SetBankverbindung1(LoadBankverbindung(daten.Bankverbindung1Id), false);
            daten.Bankverbindung1Loaded = true;
        }

        /// <summary>Lädt die zweite Bankverbindung der Daten.</summary>
        public void LoadBankverbindung2(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.Bankverbindung2Loaded, reload))
                return;
            daten.SetBankverbindung2(LoadBankverbindung(daten.Bankverbindung2Id), false);
            daten.Bankverbindung2Loaded = true;
        }

        /// <summary>Lädt die dritte Bankverbindung der Daten.</summary>
        public void LoadBankverbindung3(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.Bankverbindung3Loaded, reload))
                return;
            daten.SetBankverbindung3(LoadBankverbindung(daten.Bankverbindung3Id), false);
            daten.Bankverbindung3Loaded = true;
        }

        /// <summary>Lädt die vierte Bankverbindung der Daten.</summary>
        public void LoadBankverbindung4(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.Bankverbindung4Loaded, reload))
                return;
            daten.SetBankverbindung4(LoadBankverbindung(daten.Bankverbindung4Id), false);
            daten.Bankverbindung4Loaded = true;
        }

        /// <summary>Lädt die fünfte Bankverbindung der Daten.</summary>
        public void LoadBankverbindung5(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.Bankverbindung5Loaded, reload))
                return;
            daten.SetBankverbindung5(LoadBankverbindung(daten.Bankverbindung5Id), false);
            daten.Bankverbindung5Loaded = true;
        }

        /// <summary>Lädt die Vorlage der Mahnbriefe (ein Dokument) der Daten.</summary>
        public void LoadMahnbriefVorlage(Personenkontodaten daten, bool reload = false)
        {
            if (Skip(daten, daten?.MahnbriefVorlageLoaded, reload))
                return;
            Vallalia.Kanzlei.DokBase vorlage = null;
            if (daten.MahnbriefVorlageId != 0)
                GetManager<Vallalia.Kanzlei.DokBaseManager>().LoadList(new[] { daten.MahnbriefVorlageId }).TryGetValue(daten.MahnbriefVorlageId, out vorlage);
            daten.SetMahnbriefVorlage(vorlage, false);
            daten.MahnbriefVorlageLoaded = true;
        }

        private static bool Skip(Personenkontodaten daten, bool? loaded, bool reload)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            return loaded.Value && !reload;
        }

        private DrariRia.Bankverbindung LoadBankverbindung(long id)
        {
            if (id == 0)
                return null;
            return GetManager<DrariRia.BankverbindungManager>().LoadList(new[] { id }).TryGetValue(id, out DrariRia.Bankverbindung bankverbindung) ? bankverbindung : null;
        }

        /// <summary>
        /// Lädt das Land der Daten; ein schon geladenes Land nur mit <paramref name="reload"/> neu.
        /// </summary>
        public void LoadLand(Personenkontodaten daten, bool reload = false)
        {
            if (daten == null)
                throw new ArgumentNullException(nameof(daten));
            if (daten.LandLoaded && !reload)
                return;
            daten.SetLand(daten.LandId == 0 ? null : GetManager<DrariRia.LandManager>().LoadLand(daten.LandId), false);
            daten.LandLoaded = true;
        }
    }
}
