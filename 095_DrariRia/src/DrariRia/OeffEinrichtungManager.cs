// Aus den Aufrufern abgeleitet (EditOeffBaseControl): der gemeinsame Manager der öffentlichen
// Einrichtungen (Banken, Finanzämter, Gemeinden), von dem BankManager, FinanzamtManager und GemeindeManager erben.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die öffentlichen Einrichtungen (Tabelle <c>oeffeinrichtung</c>) mit ihren Anschriften und den
    /// Zuordnungen ihrer Bankverbindungen, Kontakte und Außenstellen zum Stichtag.
    /// </summary>
    public class OeffEinrichtungManager : ManagerBase<OeffEinrichtung>
    {
        public OeffEinrichtungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OeffEinrichtungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public OeffEinrichtungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Die Art der Einrichtung steht in keiner Spalte; die abgeleiteten Manager erstellen ihre Art.
        /// </summary>
        protected override OeffEinrichtung CreateObject(DbDataReader reader)
        {
            throw new NotSupportedException("Öffentliche Einrichtungen lädt der Manager ihrer Art (BankManager, FinanzamtManager, GemeindeManager).");
        }

        #region Anschriften

        /// <summary>
        /// Lädt die Straßenanschrift der Einrichtung; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadStrAnschrift(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (oeffEinrichtung.StrAnschriftLoaded && !reload)
                return;
            bool changed = oeffEinrichtung.Changed;
            if (oeffEinrichtung.StrAnschriftId != 0)
                oeffEinrichtung.StrAnschrift = LoadAnschrift(oeffEinrichtung.StrAnschriftId) as StrassenAnschrift;
            oeffEinrichtung.StrAnschriftLoaded = true;
            oeffEinrichtung.Changed = changed;
        }

        /// <summary>
        /// Lädt die Straßenanschriften der Einrichtungen. Die Anschrift ist ein fester Verweis der Einrichtung (keine
        /// Zuordnung mit Zeitraum); der Stichtag ändert darum nichts.
        /// </summary>
        public void LoadStrAnschrift(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime stichtag)
        {
            foreach (OeffEinrichtung oeffEinrichtung in oeffEinrichtungen)
                LoadStrAnschrift(oeffEinrichtung, false);
        }

        /// <summary>
        /// Lädt die noch nicht geladenen Straßenanschriften der Einrichtungen als <typeparamref name="TAnschrift"/> (in
        /// einer Abfrage für alle).
        /// </summary>
        public void LoadStrAnschrift<TAnschrift>(IEnumerable<OeffEinrichtung> oeffEinrichtungen) where TAnschrift : StrassenAnschrift, new()
        {
            if (oeffEinrichtungen == null)
                throw new ArgumentNullException(nameof(oeffEinrichtungen));
            List<OeffEinrichtung> list = oeffEinrichtungen.Where(o => o != null && !o.StrAnschriftLoaded).ToList();
            long[] ids = list.Select(o => o.StrAnschriftId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TAnschrift> anschriften = ids.Length == 0 ? new Dictionary<long, TAnschrift>() : GetManager<StrassenAnschriftManager>().LoadList<TAnschrift>(ids);
            foreach (OeffEinrichtung oeffEinrichtung in list)
            {
                bool changed = oeffEinrichtung.Changed;
                if (anschriften.TryGetValue(oeffEinrichtung.StrAnschriftId, out TAnschrift anschrift))
                    oeffEinrichtung.StrAnschrift = anschrift;
                oeffEinrichtung.StrAnschriftLoaded = true;
                oeffEinrichtung.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt die Postfachanschrift der Einrichtung; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadPostfach(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (oeffEinrichtung.PostfachLoaded && !reload)
                return;
            bool changed = oeffEinrichtung.Changed;
            if (oeffEinrichtung.PostfachId != 0)
                oeffEinrichtung.Postfach = LoadAnschrift(oeffEinrichtung.PostfachId) as PostfachAnschrift;
            oeffEinrichtung.PostfachLoaded = true;
            oeffEinrichtung.Changed = changed;
        }

        /// <summary>
        /// Lädt die Postfachanschriften der Einrichtungen (fester Verweis, der Stichtag ändert nichts).
        /// </summary>
        public void LoadPostfach(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime stichtag)
        {
            foreach (OeffEinrichtung oeffEinrichtung in oeffEinrichtungen)
                LoadPostfach(oeffEinrichtung, false);
        }

        /// <summary>
        /// Lädt die noch nicht geladenen Postfachanschriften der Einrichtungen als <typeparamref name="TAnschrift"/> (in
        /// einer Abfrage für alle).
        /// </summary>
        public void LoadPostfach<TAnschrift>(IEnumerable<OeffEinrichtung> oeffEinrichtungen) where TAnschrift : PostfachAnschrift, new()
        {
            if (oeffEinrichtungen == null)
                throw new ArgumentNullException(nameof(oeffEinrichtungen));
            List<OeffEinrichtung> list = oeffEinrichtungen.Where(o => o != null && !o.PostfachLoaded).ToList();
            long[] ids = list.Select(o => o.PostfachId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TAnschrift> anschriften = ids.Length == 0 ? new Dictionary<long, TAnschrift>() : GetManager<PostfachAnschriftManager>().LoadList<TAnschrift>(ids);
            foreach (OeffEinrichtung oeffEinrichtung in list)
            {
                bool changed = oeffEinrichtung.Changed;
                if (anschriften.TryGetValue(oeffEinrichtung.PostfachId, out TAnschrift anschrift))
                    oeffEinrichtung.Postfach = anschrift;
                oeffEinrichtung.PostfachLoaded = true;
                oeffEinrichtung.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt das Bundesland der Einrichtung; ist es schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBundesland(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (reload)
                oeffEinrichtung.BundeslandLoaded = false;
            LoadBundesland<Bundesland>(new[] { oeffEinrichtung });
        }

        /// <summary>
        /// Lädt die noch nicht geladenen Bundesländer der Einrichtungen als <typeparamref name="TBundesland"/> (in einer
        /// Abfrage für alle); der Änderungsstand der Einrichtungen bleibt.
        /// </summary>
        public void LoadBundesland<TBundesland>(IEnumerable<OeffEinrichtung> oeffEinrichtungen) where TBundesland : Bundesland, new()
        {
            if (oeffEinrichtungen == null)
                throw new ArgumentNullException(nameof(oeffEinrichtungen));
            List<OeffEinrichtung> list = oeffEinrichtungen.Where(o => o != null && !o.BundeslandLoaded).ToList();
            long[] ids = list.Select(o => o.BundeslandId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TBundesland> laender = ids.Length == 0 ? new Dictionary<long, TBundesland>() : GetManager<BundeslandManager>().LoadList<TBundesland>(ids);
            foreach (OeffEinrichtung oeffEinrichtung in list)
            {
                if (laender.TryGetValue(oeffEinrichtung.BundeslandId, out TBundesland bundesland))
                    oeffEinrichtung.SetBundesland(bundesland, true);
                oeffEinrichtung.BundeslandLoaded = true;
            }
        }

        /// <summary>Die Anschrift mit der Id; <c>null</c>, wenn es sie nicht gibt.</summary>
        protected Anschrift LoadAnschrift(long anschriftId)
        {
            return GetManager<AnschriftManager>().LoadList(new[] { anschriftId }).TryGetValue(anschriftId, out Anschrift anschrift) ? anschrift : null;
        }

        #endregion

        #region Zuordnungen (Bankverbindungen, Kontakte, Außenstellen)

        // Je Liste eine Tabelle oeffeinrichtung + Eigenschaft mit der Spalte oeffeinrichtungid und der Spalte der Daten
        // (wie die Zuordnungen der Personen, z. B. personkontakte).
        private const string BesitzerColumn = "oeffeinrichtungid";
        private const string BankverbindungenTable = "oeffeinrichtungbankverbindungen";
        private const string BankverbindungenColumn = "bankverbindungenid";
        private const string KontakteTable = "oeffeinrichtungkontakte";
        private const string KontakteColumn = "kontakteid";
        private const string AussenstellenTable = "oeffeinrichtungaussenstellen";
        private const string AussenstellenColumn = "aussenstellenid";

        /// <summary>
        /// Lädt die Bankverbindungen der Einrichtung; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadBankverbindungen(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (oeffEinrichtung.BankverbindungenLoaded && !reload)
                return;
            LoadBankverbindungen(new[] { oeffEinrichtung }, null);
        }

        /// <summary>Lädt die Bankverbindungen der Einrichtungen, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadBankverbindungen(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime stichtag)
        {
            LoadBankverbindungen(oeffEinrichtungen, (DateTime?)stichtag);
        }

        private void LoadBankverbindungen(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime? stichtag)
        {
            LoadZuordnungen(oeffEinrichtungen, stichtag, BankverbindungenTable, BankverbindungenColumn, ids => GetManager<BankverbindungManager>().LoadList(ids),
                o => o.Bankverbindungen.Clear(), (o, konto, ab, bis) => o.AddBankverbindungen(konto, ab, bis), o => o.BankverbindungenLoaded = true);
        }

        /// <summary>
        /// Ordnet der Einrichtung die Bankverbindung für den Zeitraum zu; gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddBankverbindungen(DateTime gueltigAb, DateTime gueltigBis, long oeffEinrichtungId, long bankverbindungId)
        {
            return AddZuordnung(BankverbindungenTable, BankverbindungenColumn, gueltigAb, gueltigBis, oeffEinrichtungId, bankverbindungId);
        }

        /// <summary>Markiert die Zuordnung einer Bankverbindung mit der Id als gelöscht.</summary>
        public void RemoveBankverbindungen(long zuordnungId)
        {
            PersonManager.RemoveZuordnung(Connection, BankverbindungenTable, BesitzerColumn, BankverbindungenColumn, zuordnungId);
        }

        /// <summary>
        /// Alle Bankverbindungen der Einrichtung mit der Id, die bis zum <paramref name="stichtag"/> beginnen (wie
        /// GemeindeManager.LoadAllHebesaetze); <c>null</c>, wenn es die Einrichtung nicht gibt.
        /// </summary>
        public StichtagZuordnungCollection<Bankverbindung> LoadAllBankverbindungen(long oeffEinrichtungId, DateTime stichtag)
        {
            if (!LoadList(new[] { oeffEinrichtungId }).TryGetValue(oeffEinrichtungId, out OeffEinrichtung oeffEinrichtung))
                return null;
            LoadBankverbindungen(new[] { oeffEinrichtung }, null);
            for (int i = oeffEinrichtung.Bankverbindungen.Count - 1; i >= 0; i--)
            {
                if (oeffEinrichtung.Bankverbindungen[i].GueltigAb > stichtag)
                    oeffEinrichtung.Bankverbindungen.RemoveAt(i);
            }
            return oeffEinrichtung.Bankverbindungen;
        }

        /// <summary>
        /// Alle Kontakte der Einrichtung mit der Id, die bis zum <paramref name="stichtag"/> beginnen (wie
        /// GemeindeManager.LoadAllHebesaetze); <c>null</c>, wenn es die Einrichtung nicht gibt.
        /// </summary>
        public StichtagZuordnungCollection<Kontakt> LoadAllKontakte(long oeffEinrichtungId, DateTime stichtag)
        {
            if (!LoadList(new[] { oeffEinrichtungId }).TryGetValue(oeffEinrichtungId, out OeffEinrichtung oeffEinrichtung))
                return null;
            LoadKontakte(new[] { oeffEinrichtung }, null);
            for (int i = oeffEinrichtung.Kontakte.Count - 1; i >= 0; i--)
            {
                if (oeffEinrichtung.Kontakte[i].GueltigAb > stichtag)
                    oeffEinrichtung.Kontakte.RemoveAt(i);
            }
            return oeffEinrichtung.Kontakte;
        }

        /// <summary>
        /// Lädt die Kontakte der Einrichtung; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadKontakte(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (oeffEinrichtung.KontakteLoaded && !reload)
                return;
            LoadKontakte(new[] { oeffEinrichtung }, null);
        }

        /// <summary>Lädt die Kontakte der Einrichtungen, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadKontakte(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime stichtag)
        {
            LoadKontakte(oeffEinrichtungen, (DateTime?)stichtag);
        }

        private void LoadKontakte(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime? stichtag)
        {
            LoadZuordnungen(oeffEinrichtungen, stichtag, KontakteTable, KontakteColumn, ids => GetManager<KontaktManager>().LoadList(ids),
                o => o.Kontakte.Clear(), (o, kontakt, ab, bis) => o.AddKontakte(kontakt, ab, bis), o => o.KontakteLoaded = true);
        }

        /// <summary>
        /// Ordnet der Einrichtung den Kontakt für den Zeitraum zu; gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddKontakte(DateTime gueltigAb, DateTime gueltigBis, long oeffEinrichtungId, long kontaktId)
        {
            return AddZuordnung(KontakteTable, KontakteColumn, gueltigAb, gueltigBis, oeffEinrichtungId, kontaktId);
        }

        /// <summary>Markiert die Zuordnung eines Kontakts mit der Id als gelöscht.</summary>
        public void RemoveKontakte(long zuordnungId)
        {
            PersonManager.RemoveZuordnung(Connection, KontakteTable, BesitzerColumn, KontakteColumn, zuordnungId);
        }

        /// <summary>
        /// Lädt die Außenstellen der Einrichtung; sind sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAussenstellen(OeffEinrichtung oeffEinrichtung, bool reload)
        {
            if (oeffEinrichtung == null)
                throw new ArgumentNullException(nameof(oeffEinrichtung));
            if (oeffEinrichtung.AussenstellenLoaded && !reload)
                return;
            LoadAussenstellen(new[] { oeffEinrichtung }, null);
        }

        /// <summary>Lädt die Außenstellen der Einrichtungen, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadAussenstellen(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime stichtag)
        {
            LoadAussenstellen(oeffEinrichtungen, (DateTime?)stichtag);
        }

        private void LoadAussenstellen(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime? stichtag)
        {
            LoadZuordnungen(oeffEinrichtungen, stichtag, AussenstellenTable, AussenstellenColumn, ids => GetManager<AussenstelleManager>().LoadList(ids),
                o => o.Aussenstellen.Clear(), (o, stelle, ab, bis) => o.AddAussenstellen(stelle, ab, bis), o => o.AussenstellenLoaded = true);
        }

        /// <summary>
        /// Ordnet der Einrichtung die Außenstelle für den Zeitraum zu; gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddAussenstellen(DateTime gueltigAb, DateTime gueltigBis, long oeffEinrichtungId, long aussenstelleId)
        {
            return AddZuordnung(AussenstellenTable, AussenstellenColumn, gueltigAb, gueltigBis, oeffEinrichtungId, aussenstelleId);
        }

        /// <summary>Markiert die Zuordnung einer Außenstelle mit der Id als gelöscht.</summary>
        public void RemoveAussenstellen(long zuordnungId)
        {
            PersonManager.RemoveZuordnung(Connection, AussenstellenTable, BesitzerColumn, AussenstellenColumn, zuordnungId);
        }

        protected long AddZuordnung(string table, string column, DateTime gueltigAb, DateTime gueltigBis, long oeffEinrichtungId, long datenId)
        {
            return PersonManager.SaveZuordnung(Connection, table, BesitzerColumn, column, new PersonManager.DatenZuordnung
            {
                PersonId = oeffEinrichtungId,
                DatenId = datenId,
                GueltigAb = gueltigAb,
                GueltigBis = gueltigBis,
            });
        }

        /// <summary>
        /// Liest die Zuordnungen der gespeicherten Einrichtungen (mit Stichtag nur die dann geltenden), lädt die Daten und
        /// setzt die Liste jeder Einrichtung neu; der Änderungsstand der Einrichtungen bleibt.
        /// </summary>
        protected void LoadZuordnungen<TDaten>(IEnumerable<OeffEinrichtung> oeffEinrichtungen, DateTime? stichtag, string table, string column,
            Func<IEnumerable<long>, Dictionary<long, TDaten>> load, Action<OeffEinrichtung> clear,
            Func<OeffEinrichtung, TDaten, DateTime, DateTime, StichtagZuordnung<TDaten>> add, Action<OeffEinrichtung> setLoaded) where TDaten : BaseObject
        {
            if (oeffEinrichtungen == null)
                throw new ArgumentNullException(nameof(oeffEinrichtungen));
            List<OeffEinrichtung> liste = oeffEinrichtungen.Where(o => o != null && o.Id > 0).ToList();
            List<PersonManager.DatenZuordnung> zuordnungen = PersonManager.LoadAllZuordnungen(Connection, table, BesitzerColumn, column,
                liste.Select(o => o.Id).Distinct().ToArray());
            if (stichtag.HasValue)
                zuordnungen = zuordnungen.Where(z => z.GueltigAb <= stichtag.Value && stichtag.Value <= z.GueltigBis).ToList();
            Dictionary<long, TDaten> daten = zuordnungen.Count == 0 ? new Dictionary<long, TDaten>() : load(zuordnungen.Select(z => z.DatenId));
            foreach (OeffEinrichtung oeffEinrichtung in liste)
            {
                bool changed = oeffEinrichtung.Changed;
                clear(oeffEinrichtung);
                foreach (PersonManager.DatenZuordnung zuordnung in zuordnungen.Where(z => z.PersonId == oeffEinrichtung.Id))
                {
                    if (!daten.TryGetValue(zuordnung.DatenId, out TDaten item))
                        continue;
                    StichtagZuordnung<TDaten> eintrag = add(oeffEinrichtung, item, zuordnung.GueltigAb, zuordnung.GueltigBis);
                    eintrag.Id = zuordnung.Id;
                    eintrag.Changed = false;
                }
                setLoaded(oeffEinrichtung);
                oeffEinrichtung.Changed = changed;
            }
        }

        #endregion
    }
}
