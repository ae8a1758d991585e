using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Gliederungen (Bilanz, GuV, Auswertungen; Tabelle gliederungbase) mit ihren Positionen
    /// (gliederungposbase), deren datierten Daten (gliederungposdatenbase) und den Konten, die den Daten zugeordnet sind
    /// (gliederungkonten). Gliederungen eines Mandanten tragen dessen Id, Archivgliederungen (Mandant 0) das
    /// Archivkennzeichen.
    /// </summary>
    public class GliederungManager : ManagerBase<Gliederung>
    {
        /// <summary>Was beim Laden einer Gliederung mitgeladen wird.</summary>
        [Flags]
        public enum GliederungLoaderFlags
        {
            /// <summary>Positionen, ihre Daten und Konten.</summary>
            None = 0,
            /// <summary>Wie <see cref="None"/>; die Konten der Daten werden bei beiden geladen.</summary>
            Default = 1,
        }

        public GliederungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GliederungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GliederungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        #region Laden

        /// <summary>Die Gliederung mit Positionen, Daten und Konten; <c>null</c>, wenn es sie nicht gibt.</summary>
        public Gliederung LoadGliederung(long id)
        {
            return LoadGliederung(id, null, GliederungLoaderFlags.Default);
        }

        /// <inheritdoc cref="LoadGliederung(long)"/>
        public Gliederung LoadGliederung(long id, GliederungLoaderFlags flags)
        {
            return LoadGliederung(id, null, flags);
        }

        /// <summary>
        /// Die Gliederung mit Positionen, Daten und Konten; die Konten werden unter <paramref name="sachkonten"/> gesucht und
        /// nur die dort fehlenden geladen.
        /// </summary>
        public Gliederung LoadGliederung(long id, Sachkonten sachkonten)
        {
            return LoadGliederung(id, sachkonten, GliederungLoaderFlags.Default);
        }

        /// <inheritdoc cref="LoadGliederung(long, Sachkonten)"/>
        public Gliederung LoadGliederung(long id, Sachkonten sachkonten, GliederungLoaderFlags flags)
        {
            if (!LoadList(new[] { id }).TryGetValue(id, out Gliederung gliederung) || gliederung.Geloescht)
                return null;
            LoadPositionen(gliederung, sachkonten);
            return gliederung;
        }

        /// <summary>Die Gliederung des Mandanten (für Mandant 0 die des Archivs) mit der Nummer; <c>null</c>, wenn es keine gibt.</summary>
        public Gliederung LoadGliederung(int nummer, long mandantId)
        {
            return LoadGliederung(nummer, mandantId, null);
        }

        /// <inheritdoc cref="LoadGliederung(int, long)"/>
        public Gliederung LoadGliederung(int nummer, long mandantId, Sachkonten sachkonten)
        {
            long id = ExistsGliederung(nummer, mandantId);
            return id == 0 ? null : LoadGliederung(id, sachkonten);
        }

        /// <summary>Die Id der Gliederung des Mandanten mit der Nummer; 0, wenn es keine gibt.</summary>
        public long ExistsGliederung(int nummer, long mandantId)
        {
            return LoadWhere("nummer = @Nummer AND mandantid = @MandantId", nummer, mandantId).Keys.DefaultIfEmpty(0).Min();
        }

        /// <summary>Die Id der Archivgliederung mit der Nummer; 0, wenn es keine gibt.</summary>
        public long ExistsGliederung(int nummer, ArchivKennzeichnen archivKz)
        {
            return LoadWhere("nummer = @Nummer AND mandantid = 0 AND archivkz = @ArchivKz", nummer, archivKz).Keys.DefaultIfEmpty(0).Min();
        }

        /// <summary>Ob die Gliederung gelöscht ist (oder es sie nicht gibt).</summary>
        public bool IstGliederungGeloescht(long id)
        {
            return !LoadList(new[] { id }).TryGetValue(id, out Gliederung gliederung) || gliederung.Geloescht;
        }

        /// <summary>Die Gliederungen des Archivs, ohne Positionen.</summary>
        public Dictionary<long, Gliederung> LoadListArchiv(ArchivKennzeichnen archivKz)
        {
            return LoadWhere("mandantid = 0 AND archivkz = @ArchivKz", archivKz);
        }

        /// <summary>Die Gliederungen des Mandanten, ohne Positionen.</summary>
        public Dictionary<long, Gliederung> LoadListMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId);
        }

        /// <summary>Die Gliederungen des Mandanten der Typen <paramref name="typen"/> (alle bei null), ohne Positionen; Hilfsgliederungen nur ohne <paramref name="ohneHilfsgliederungen"/>.</summary>
        public Dictionary<long, Gliederung> LoadListMandant(long mandantId, bool ohneHilfsgliederungen, IEnumerable<Gliederungstyp> typen)
        {
            return LoadListMandant(mandantId).Where(g => !(ohneHilfsgliederungen && g.Value.Hilfsgliederung) && (typen == null || typen.Contains(g.Value.Typ)))
                .ToDictionary(g => g.Key, g => g.Value);
        }

        /// <summary>Die Sachkonten des Archivs, denen die Konten einer Archivgliederung zugeordnet werden.</summary>
        protected virtual Sachkonten LoadSachkontenArchiv(ArchivKennzeichnen archivKz, CancellationToken cancellationToken)
        {
            return GetManager<SachkontenManager>().LoadSachkontenArchiv(archivKz, cancellationToken);
        }

        private void LoadPositionen(Gliederung gliederung, Sachkonten sachkonten)
        {
            List<GliederungPosition> positionen = GetManager<PositionManager>().LoadByGliederung(gliederung.Id);
            var datenManager = GetManager<PositionDatenManager>();
            Dictionary<long, List<GliederungPositionDaten>> daten = datenManager.LoadByPositionen(positionen.Select(p => p.Id));
            List<GliederungPositionDaten> alleDaten = daten.Values.SelectMany(d => d).ToList();
            Dictionary<long, List<GliederungKonto>> konten = GetManager<KontoZuordnungManager>().LoadByPosDaten(alleDaten.Select(d => d.Id));

            var kontoById = new Dictionary<long, Konto>();
            if (sachkonten != null)
            {
                foreach (Sachkonto konto in sachkonten)
                    kontoById[konto.Id] = konto;
            }
            var fehlend = konten.Values.SelectMany(k => k).Select(k => k.KontoId).Where(id => id != 0 && !kontoById.ContainsKey(id)).Distinct().ToList();
            foreach (var konto in GetManager<SachkontenManager>().LoadSachkonten(fehlend))
                kontoById[konto.Key] = konto.Value;

            var positionById = positionen.ToDictionary(p => p.Id);
            foreach (GliederungPosition position in positionen)
            {
                position.SetGliederung(gliederung, false);
                List<GliederungPositionDaten> items = daten.TryGetValue(position.Id, out List<GliederungPositionDaten> found) ? found : new List<GliederungPositionDaten>();
                foreach (GliederungPositionDaten item in items)
                {
                    item.SetPosition(position, false);
                    List<GliederungKonto> zuordnungen = konten.TryGetValue(item.Id, out List<GliederungKonto> k) ? k : new List<GliederungKonto>();
                    foreach (GliederungKonto zuordnung in zuordnungen)
                    {
                        zuordnung.SetGliederung(gliederung, false);
                        zuordnung.SetPosDaten(item, false);
                        if (kontoById.TryGetValue(zuordnung.KontoId, out Konto konto))
                            zuordnung.SetKonto(konto, false);
                        if (positionById.TryGetValue(zuordnung.WechselkontoPosId, out GliederungPosition wechsel))
                            zuordnung.SetWechselkontoPos(wechsel, false);
                        zuordnung.Changed = false;
                    }
#pragma warning disable CS0618
                    item.SetKonten(zuordnungen);
#pragma warning restore CS0618
                    item.Changed = false;
                }
                position.SetDaten(items);
                position.Changed = false;
            }
            gliederung.SetPositionen(positionen.OrderBy(p => p.Nummer));
            gliederung.Changed = false;
        }

        /// <summary>
        /// Lädt die XBRL-Schlüssel aller E-Bilanz-Versionen (gliederungxbrlkey) zu den Positionsdaten der Gliederung und
        /// setzt <see cref="Gliederung.XbrlKeysLoaded"/> (abgeleitet aus den Aufrufern im GliederungCalculator).
        /// </summary>
        public void LoadGliederungXbrlKeys(Gliederung gliederung)
        {
            if (gliederung == null)
                throw new ArgumentNullException(nameof(gliederung));
            var datenById = new Dictionary<long, GliederungPositionDaten>();
            foreach (GliederungPosition position in gliederung.GetPositionen())
                foreach (GliederungPositionDaten daten in position.DatenAll)
                    datenById[daten.Id] = daten;
            foreach (GliederungXbrlKey key in GetManager<XbrlKeyManager>().LoadByGliederung(gliederung.Id))
            {
                if (datenById.TryGetValue(key.PosDatenId, out GliederungPositionDaten daten) && daten.XbrlKeys != null)
                {
                    daten.XbrlKeys[key.EBilanzVersion] = key.XbrlKey;
                    daten.XbrlKeys.Changed = false;
                }
            }
            gliederung.XbrlKeysLoaded = true;
        }

        #endregion

        #region Übernehmen

        /// <summary>
        /// Legt eine Kopie der Gliederung mit ihren Positionen, Daten und Konten im Archiv an; die Konten werden den
        /// Archivkonten mit derselben Indexnummer zugeordnet.
        /// </summary>
        /// <returns>Die gespeicherte Kopie.</returns>
        public Gliederung ImportGliederung(Gliederung gliederung, ArchivKennzeichnen archivKz)
        {
            if (gliederung == null)
                throw new ArgumentNullException(nameof(gliederung));
            Sachkonten konten = LoadSachkontenArchiv(archivKz, CancellationToken.None);
            return Import(gliederung, 0, archivKz, konten, quelle => konten.FirstOrDefault(k => k.Id == quelle.Id)
                ?? konten.FirstOrDefault(k => k.Nummer == quelle.Nummer));
        }

        /// <summary>
        /// Legt eine Kopie der Gliederung beim Mandanten an; die Konten werden seinen Konten zugeordnet, die aus dem
        /// zugeordneten Archivkonto übernommen wurden oder dieselbe Indexnummer tragen.
        /// </summary>
        /// <returns>Die gespeicherte Kopie.</returns>
        public Gliederung ImportGliederung(Gliederung gliederung, long mandantId)
        {
            if (gliederung == null)
                throw new ArgumentNullException(nameof(gliederung));
            Sachkonten konten = GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId);
            return Import(gliederung, mandantId, ArchivKennzeichnen.None, konten, quelle => konten.FirstOrDefault(k => k.Id == quelle.Id)
                ?? konten.FirstOrDefault(k => k.ArchivKontoId != 0 && k.ArchivKontoId == quelle.Id)
                ?? konten.FirstOrDefault(k => k.Nummer == quelle.Nummer));
        }

        private Gliederung Import(Gliederung quelle, long mandantId, ArchivKennzeichnen archivKz, Sachkonten konten, Func<Konto, Sachkonto> findeKonto)
        {
            var kopie = new Gliederung();
            CopySimple(quelle, kopie);
            kopie.MandantId = mandantId;
            kopie.ArchivKz = archivKz;
            var positionen = new List<GliederungPosition>();
            var daten = new List<GliederungPositionDaten>();
            var zuordnungen = new List<KeyValuePair<GliederungKonto, GliederungKonto>>();
            var positionMap = new Dictionary<GliederungPosition, GliederungPosition>();
            foreach (GliederungPosition position in quelle.GetPositionen())
            {
                var neu = new GliederungPosition();
                CopySimple(position, neu);
                neu.Gliederung = kopie;
                positionMap.Add(position, neu);
                var neueDaten = new List<GliederungPositionDaten>();
                foreach (GliederungPositionDaten item in position.Daten)
                {
                    var d = new GliederungPositionDaten();
                    CopySimple(item, d);
                    d.Position = neu;
                    var neueKonten = new List<GliederungKonto>();
                    foreach (GliederungKonto gk in item.Kontenzuordnungen)
                    {
                        Sachkonto konto = findeKonto(gk.Konto);
                        if (konto == null)
                            continue;
                        var k = new GliederungKonto();
                        CopySimple(gk, k);
                        k.Gliederung = kopie;
                        k.PosDaten = d;
                        k.Konto = konto;
                        neueKonten.Add(k);
                        zuordnungen.Add(new KeyValuePair<GliederungKonto, GliederungKonto>(gk, k));
                    }
#pragma warning disable CS0618
                    d.SetKonten(neueKonten);
#pragma warning restore CS0618
                    neueDaten.Add(d);
                }
                neu.SetDaten(neueDaten);
                daten.AddRange(neueDaten);
                positionen.Add(neu);
            }
            foreach (var paar in zuordnungen)
            {
                if (paar.Key.WechselkontoPos is GliederungPosition wechsel && positionMap.TryGetValue(wechsel, out GliederungPosition neu))
                    paar.Value.WechselkontoPos = neu;
                else
                    paar.Value.WechselkontoPosId = 0;
            }
            kopie.SetPositionen(positionen);

            using (VallaliaDbTransaction transaction = StartTransaction())
            {
                Save(kopie);
                foreach (GliederungPosition position in positionen)
                    GetManager<PositionManager>().Save(position);
                foreach (GliederungPositionDaten item in daten)
                    GetManager<PositionDatenManager>().Save(item);
                foreach (var paar in zuordnungen)
                    GetManager<KontoZuordnungManager>().Save(paar.Value);
                transaction?.Commit();
            }
            return kopie;
        }

        /// <summary>Kopiert die einfachen Eigenschaften (ohne Id, Löschkennzeichen und Protokollfelder).</summary>
        private static void CopySimple(object quelle, object ziel)
        {
            foreach (PropertyInfo property in quelle.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(BaseObject)
                    && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)) && !p.Name.EndsWith("Loaded", StringComparison.Ordinal)))
            {
                if (property.DeclaringType.IsAssignableFrom(ziel.GetType()))
                    property.SetValue(ziel, property.GetValue(quelle));
            }
        }

        #endregion

        #region Manager der Teile

        private sealed class PositionManager : ManagerBase<GliederungPosition>
        {
            public PositionManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<GliederungPosition> LoadByGliederung(long gliederungId)
            {
                return LoadWhere("gliederungid = @GliederungId", gliederungId).Values.ToList();
            }
        }

        private sealed class PositionDatenManager : ManagerBase<GliederungPositionDaten>
        {
            public PositionDatenManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal Dictionary<long, List<GliederungPositionDaten>> LoadByPositionen(IEnumerable<long> positionIds)
            {
                long[] ids = positionIds.Distinct().ToArray();
                if (ids.Length == 0)
                    return new Dictionary<long, List<GliederungPositionDaten>>();
                return LoadWhere("positionid IN (" + SachkontenManager.Placeholders("p", ids.Length) + ")", ids.Cast<object>().ToArray()).Values
                    .GroupBy(d => d.PositionId).ToDictionary(g => g.Key, g => g.ToList());
            }
        }

        private sealed class XbrlKeyManager : ManagerBase<GliederungXbrlKey>
        {
            public XbrlKeyManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<GliederungXbrlKey> LoadByGliederung(long gliederungId)
            {
                return LoadWhere("gliederungid = @GliederungId", gliederungId).Values.ToList();
            }
        }

        private sealed class KontoZuordnungManager : ManagerBase<GliederungKonto>
        {
            public KontoZuordnungManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal Dictionary<long, List<GliederungKonto>> LoadByPosDaten(IEnumerable<long> posDatenIds)
            {
                long[] ids = posDatenIds.Distinct().ToArray();
                if (ids.Length == 0)
                    return new Dictionary<long, List<GliederungKonto>>();
                return LoadWhere("posdatenid IN (" + SachkontenManager.Placeholders("d", ids.Length) + ")", ids.Cast<object>().ToArray()).Values
                    .GroupBy(k => k.PosDatenId).ToDictionary(g => g.Key, g => g.OrderBy(k => k.Ordnungszahl).ToList());
            }
        }

        #endregion
    }
}
