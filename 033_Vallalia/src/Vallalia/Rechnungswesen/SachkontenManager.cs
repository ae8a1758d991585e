using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Sachkonten (Tabelle konto) mit ihren datierten Daten (kontodaten) und ihren Kontonummern je
    /// Kontenplan (kontonummernzuordnung). Konten eines Mandanten tragen dessen Id; Archivkonten (Mandant 0) das
    /// Archivkennzeichen ihres Archivs. Ein Mandantenkonto, das aus dem Archiv übernommen wurde, verweist über
    /// <see cref="Konto.ArchivKontoId"/> auf sein Archivkonto.
    /// </summary>
    public class SachkontenManager : ManagerBase<Sachkonto>
    {
        private readonly Dictionary<ArchivKennzeichnen, Dictionary<int, Steuerschluessel>> steuerschluessel =
            new Dictionary<ArchivKennzeichnen, Dictionary<int, Steuerschluessel>>();

        public SachkontenManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SachkontenManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SachkontenManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Platzhalter @p0, @p1, … für eine IN-Liste.</summary>
        internal static string Placeholders(string prefix, int count)
        {
            return string.Join(", ", Enumerable.Range(0, count).Select(i => "@" + prefix + i));
        }

        #region Laden

        /// <summary>Die Sachkonten des Mandanten mit ihren Daten.</summary>
        public Sachkonten LoadSachkontenMandant(long mandantId)
        {
            return LoadSachkontenMandant(mandantId, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadSachkontenMandant(long)"/>
        public Sachkonten LoadSachkontenMandant(long mandantId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var konten = LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Values.ToList();
            LoadSachkontodaten(konten);
            return ToSachkonten(konten);
        }

        /// <summary>Die Sachkonten des Archivs mit ihren Daten und Kontonummern.</summary>
        public Sachkonten LoadSachkontenArchiv(ArchivKennzeichnen archivKz)
        {
            return LoadSachkontenArchiv(archivKz, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadSachkontenArchiv(ArchivKennzeichnen)"/>
        public Sachkonten LoadSachkontenArchiv(ArchivKennzeichnen archivKz, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var konten = LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, KontenTypen.Sachkonto).Values.ToList();
            LoadSachkontodaten(konten);
            LoadKontenzuordnungen(konten);
            return ToSachkonten(konten);
        }

        /// <summary>Lädt die Einstellungen des Kontoauszugsmanagers des Sachkontos (<see cref="Sachkonto.KamSachkonto"/>; null ohne).</summary>
        public void LoadKAMSachkonto(Sachkonto sachkonto)
        {
            if (sachkonto == null)
                throw new ArgumentNullException(nameof(sachkonto));
            KAMSachkonto kam = sachkonto.Id > 0 ? GetManager<KAMSachkontoManager>().LoadBySachkonto(sachkonto.Id) : null;
            if (kam != null)
            {
                kam.Sachkonto = sachkonto;
                kam.Changed = false;
            }
            sachkonto.KamSachkonto = kam;
            sachkonto.KamSachkontoLoaded = true;
        }

        /// <summary>Lädt die Einstellungen des Kontoauszugsmanagers der Konten; mit <paramref name="reload"/> auch schon geladene.</summary>
        public void LoadKAMSachkonten(IEnumerable<Sachkonto> konten, bool reload)
        {
            foreach (Sachkonto konto in konten.Where(k => reload || !k.KamSachkontoLoaded).ToList())
                LoadKAMSachkonto(konto);
        }

        /// <summary>Lädt die Textbausteine der Daten der Konten; mit <paramref name="reload"/> auch schon geladene.</summary>
        public void LoadSachkontodatenTextbausteine(IEnumerable<Sachkonto> konten, bool reload)
        {
            List<Sachkontodaten> daten = konten.SelectMany(k => k.Daten).Where(d => reload || !d.TextbausteinLoaded).ToList();
            List<long> ids = daten.Select(d => d.TextbausteinId).Where(id => id != 0).Distinct().ToList();
            Dictionary<long, BuchungTextbaustein> bausteine = ids.Count > 0 ? GetManager<BuchungTextbausteinManager>().LoadList(ids) : new Dictionary<long, BuchungTextbaustein>();
            foreach (Sachkontodaten item in daten)
            {
                if (bausteine.TryGetValue(item.TextbausteinId, out BuchungTextbaustein baustein))
                    item.SetTextbaustein(baustein, false);
                item.TextbausteinLoaded = true;
            }
        }

        /// <summary>Ein Sachkonto mit Daten und Kontonummern; <c>null</c>, wenn es die Id nicht gibt.</summary>
        public Sachkonto LoadSachkonto(long id)
        {
            if (!LoadList(new[] { id }).TryGetValue(id, out Sachkonto konto))
                return null;
            LoadSachkontodaten(new[] { konto });
            LoadKontenzuordnungen(new[] { konto });
            return konto;
        }

        /// <summary>Die Sachkonten mit den Ids, mit ihren Daten.</summary>
        public Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> ids)
        {
            long[] list = (ids ?? Enumerable.Empty<long>()).ToArray();
            if (list.Length == 0)
                return new Dictionary<long, Sachkonto>();
            Dictionary<long, Sachkonto> konten = LoadList(list);
            LoadSachkontodaten(konten.Values);
            return konten;
        }

        /// <summary>
        /// Die Sachkonten mit den Ids unter den Konten des Mandanten (oder, für Mandant 0, des Archivs), mit ihren Daten.
        /// </summary>
        public Dictionary<long, Sachkonto> LoadSachkonten(long mandantId, ArchivKennzeichnen archivKz, IEnumerable<long> ids)
        {
            return LoadSachkonten(ids).Values.Where(k => !k.Geloescht && k.MandantId == mandantId && (mandantId != 0 || k.ArchivKz == archivKz))
                .ToDictionary(k => k.Id);
        }

        /// <summary>Die Sachkonten des Mandanten als einfache Einträge mit der Kontonummer im Kontenplan und den Bezeichnungen zum Stichtag.</summary>
        public Dictionary<long, SachkontoSimple> LoadSachkontenSimpleMandant(long mandantId, long kontenplanNr, DateTime stichtag)
        {
            return LoadSachkontenSimpleMandant(mandantId, kontenplanNr, stichtag, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadSachkontenSimpleMandant(long, long, DateTime)"/>
        public Dictionary<long, SachkontoSimple> LoadSachkontenSimpleMandant(long mandantId, long kontenplanNr, DateTime stichtag, CancellationToken cancellationToken)
        {
            return ToSimple(LoadSachkontenMandant(mandantId, cancellationToken), kontenplanNr, stichtag);
        }

        /// <summary>Die Sachkonten des Archivs als einfache Einträge mit der Kontonummer im Kontenplan und den Bezeichnungen zum Stichtag.</summary>
        public Dictionary<long, SachkontoSimple> LoadSachkontenSimpleArchiv(ArchivKennzeichnen archivKz, long kontenplanNr, DateTime stichtag)
        {
            return ToSimple(LoadSachkontenArchiv(archivKz), kontenplanNr, stichtag);
        }

        private Dictionary<long, SachkontoSimple> ToSimple(Sachkonten konten, long kontenplanNr, DateTime stichtag)
        {
            LoadKontenzuordnungen(konten);
            var result = new Dictionary<long, SachkontoSimple>();
            foreach (Sachkonto konto in konten)
            {
                konto.Auswertungsdatum = stichtag;
                string nummer = konto.GetKontonummer(kontenplanNr);
                result.Add(konto.Id, new SachkontoSimple
                {
                    Id = konto.Id,
                    Indexnummer = konto.Nummer,
                    Kontonummer = string.IsNullOrEmpty(nummer) ? konto.Nummer : nummer,
                    BezeichnungFibu = konto.CurrentDaten?.BezeichnungFibu ?? konto.BezeichnungFibu,
                    BezeichnungJAB = konto.CurrentDaten?.BezeichnungJAB ?? konto.BezeichnungJAB,
                    BezeichnungFremd = konto.CurrentDaten?.BezeichnungFremd ?? konto.BezeichnungFremd,
                    BezeichnungFremdJAB = konto.CurrentDaten?.BezeichnungFremdJAB ?? konto.BezeichnungFremdJAB,
                    Funktion = konto.Funktion,
                    MandantId = konto.MandantId,
                });
            }
            return result;
        }

        /// <summary>
        /// Die Fassungen der Sachkonten des Mandanten (mit <paramref name="kontoIds"/> nur dieser Konten): je datierter Daten
        /// bis zum <paramref name="stichtag"/> eine <see cref="SachkontoHistory"/> (Schlüssel: Id der Daten), mit
        /// <paramref name="mitDavonPositionen"/> nach dem Laden der Davon-Positionen. Aufrufer: 025 ReportDataManager.StammSachkonten.
        /// </summary>
        public Dictionary<long, SachkontoHistory> LoadHistoryMandant(long mandantId, DateTime stichtag, bool mitDavonPositionen, IEnumerable<long> kontoIds)
        {
            long[] ids = (kontoIds ?? Enumerable.Empty<long>()).Distinct().ToArray();
            List<Sachkonto> konten = (ids.Length > 0 ? LoadSachkonten(ids).Values.Where(k => k.MandantId == mandantId) : LoadSachkontenMandant(mandantId)).ToList();
            if (mitDavonPositionen)
                LoadSachkontodatenDavonPositionen(konten, false);

            var result = new Dictionary<long, SachkontoHistory>();
            foreach (Sachkonto konto in konten)
            {
                foreach (Sachkontodaten d in konto.Daten.Where(f => f.GueltigAb <= stichtag).OrderBy(f => f.GueltigAb))
                    result[d.Id] = new SachkontoHistory(konto, d);
            }
            return result;
        }

        /// <summary>Lädt die datierten Daten der Konten.</summary>
        public void LoadSachkontodaten(IEnumerable<Sachkonto> konten, System.Threading.CancellationToken cancellationToken = default)
        {
            List<Sachkonto> list = konten.Where(k => k.Id != 0).ToList();
            Dictionary<long, List<Sachkontodaten>> daten = GetManager<SachkontodatenManager>().LoadByKonten(list.Select(k => k.Id));
            foreach (Sachkonto konto in list)
            {
                List<Sachkontodaten> items = daten.TryGetValue(konto.Id, out List<Sachkontodaten> found) ? found : new List<Sachkontodaten>();
                foreach (Sachkontodaten item in items)
                    item.SetKonto(konto, false);
                items.Sort();
#pragma warning disable CS0618
                konto.SetDaten(items);
#pragma warning restore CS0618
                konto.DatenLoaded = true;
            }
        }

        /// <summary>Lädt die Konten, auf die die Daten der Konten verweisen (Hauptkonto, EB-Konto, Zinskonto, …).</summary>
        public void LoadSachkontodatenReferencedKonten(IEnumerable<Sachkonto> konten)
        {
            var verweise = new (Func<Sachkontodaten, long> id, Action<Sachkontodaten, Sachkonto> set)[]
            {
                (d => d.HauptKontoId, (d, k) => d.SetHauptKonto(k, false)),
                (d => d.EbKontoId, (d, k) => d.SetEbKonto(k, false)),
                (d => d.ZinsKontoId, (d, k) => d.SetZinsKonto(k, false)),
                (d => d.KontoAutoUmbId, (d, k) => d.SetKontoAutoUmb(k, false)),
                (d => d.KontoLfdAfAId, (d, k) => d.SetKontoLfdAfA(k, false)),
                (d => d.KontoSonderAfAId, (d, k) => d.SetKontoSonderAfA(k, false)),
                (d => d.KontoFoerdermittelId, (d, k) => d.SetKontoFoerdermittel(k, false)),
                (d => d.InterimskontoId, (d, k) => d.SetInterimskonto(k, false)),
                (d => d.UmbKontoId, (d, k) => d.SetUmbKonto(k, false)),
                (d => d.InterimskontoDebitorId, (d, k) => d.SetInterimskontoDebitor(k, false)),
                (d => d.InterimskontoKreditorId, (d, k) => d.SetInterimskontoKreditor(k, false)),
                (d => d.VerdichtungskontoId, (d, k) => d.SetVerdichtungskonto(k, false)),
            };
            List<Sachkontodaten> daten = konten.SelectMany(k => k.Daten).ToList();
            Dictionary<long, Sachkonto> geladen = LoadSachkonten(daten.SelectMany(d => verweise.Select(v => v.id(d))).Where(id => id != 0).Distinct());
            foreach (Sachkontodaten item in daten)
            {
                foreach (var verweis in verweise)
                {
                    if (geladen.TryGetValue(verweis.id(item), out Sachkonto konto))
                        verweis.set(item, konto);
                }
            }
        }

        /// <summary>Lädt die Davon-Positionen der Daten der Konten; mit <paramref name="reload"/> auch schon geladene.</summary>
        public void LoadSachkontodatenDavonPositionen(IEnumerable<Sachkonto> konten)
        {
            LoadSachkontodatenDavonPositionen(konten, false, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadSachkontodatenDavonPositionen(IEnumerable{Sachkonto})"/>
        public void LoadSachkontodatenDavonPositionen(IEnumerable<Sachkonto> konten, bool reload)
        {
            LoadSachkontodatenDavonPositionen(konten, reload, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadSachkontodatenDavonPositionen(IEnumerable{Sachkonto})"/>
        public void LoadSachkontodatenDavonPositionen(IEnumerable<Sachkonto> konten, bool reload, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            List<Sachkontodaten> daten = konten.SelectMany(k => k.Daten).Where(d => d.Id != 0 && (reload || !d.DavonPositionenLoaded)).ToList();
            Dictionary<long, List<DavonPosSachkontoZuordnung>> zuordnungen = GetManager<DavonZuordnungManager>().LoadBySachkontodaten(daten.Select(d => d.Id));
            Dictionary<long, DavonPositionen> positionen = GetManager<DavonPositionManager>().LoadList(null);
            foreach (Sachkontodaten item in daten)
            {
                var liste = zuordnungen.TryGetValue(item.Id, out List<DavonPosSachkontoZuordnung> z)
                    ? z.Where(x => positionen.ContainsKey(x.DavonPositionId)).Select(x => positionen[x.DavonPositionId]).ToList()
                    : new List<DavonPositionen>();
#pragma warning disable CS0618
                item.SetDavonPositionen(liste);
#pragma warning restore CS0618
                item.DavonPositionenLoaded = true;
            }
        }

        /// <summary>Die Davon-Positionen nach Nummer.</summary>
        public Dictionary<int, DavonPositionen> LoadDavonPositionen()
        {
            var result = new Dictionary<int, DavonPositionen>();
            foreach (DavonPositionen position in GetManager<DavonPositionManager>().LoadList(null).Values.OrderBy(p => p.Id))
            {
                if (!result.ContainsKey(position.DavonNr))
                    result.Add(position.DavonNr, position);
            }
            return result;
        }

        /// <summary>Die Davon-Position mit der Id; <c>null</c>, wenn es sie nicht gibt.</summary>
        public DavonPositionen LoadDavonPosition(long id)
        {
            return GetManager<DavonPositionManager>().LoadList(new[] { id }).TryGetValue(id, out DavonPositionen position) && !position.Geloescht ? position : null;
        }

        public void SaveDavonPosition(DavonPositionen position)
        {
            bool neu = position.IsNew;
            GetManager<DavonPositionManager>().Save(position);
            // Texts not loaded were not edited either, so they stay as stored; a new position has only the texts it carries.
            if (neu || position.DavonTextLanguagesLoaded)
            {
                GetManager<DavonLanguageManager>().SaveTexts(position);
                position.DavonTextLanguagesLoaded = true;
            }
        }

        /// <summary>Speichert die Davon-Positionen mit ihren Texten (wie <see cref="SaveDavonPosition"/>, für jede).</summary>
        public void SaveDavonPositionen(IEnumerable<DavonPositionen> positionen)
        {
            foreach (DavonPositionen position in positionen)
                SaveDavonPosition(position);
        }

        /// <summary>
        /// Prüft, ob das Archiv noch Sachkonten mit den alten Indexnummern 1798 oder 1799 hält; <paramref name="fehler"/>
        /// nennt sie. Gibt <c>true</c> zurück, wenn es keine gibt. (guess: the rule shows in no file; the one caller, 098
        /// KontenImporter, passes mandant 0 and false, false and reads neither result, so only the check is written:
        /// a repair (<paramref name="reparieren"/>) is refused.)
        /// </summary>
        public bool CheckInvalidOldIndexNumbers_1798_1799(ArchivKennzeichnen archiv, long mandantId, bool reparieren, bool nachfragen, out string fehler)
        {
            if (reparieren)
                throw new NotSupportedException("Die Korrektur der alten Indexnummern 1798/1799 ist nicht vorhanden.");
            List<string> alte = LoadSachkontenArchiv(archiv).Cast<Sachkonto>()
                .Where(k => !k.Geloescht && (k.Nummer == "1798" || k.Nummer == "1799")).Select(k => k.Nummer).ToList();
            fehler = alte.Count == 0 ? string.Empty : "Das Archiv " + archiv + " enthält noch die alten Indexnummern " + string.Join(", ", alte) + ".";
            return alte.Count == 0;
        }

        /// <summary>
        /// Lädt die Texte der Davon-Positionen in den weiteren Sprachen (<see cref="DavonPositionen.DavonTextLanguages"/>);
        /// schon geladene nur mit <paramref name="reload"/> erneut (Aufrufer: 095 DavonPositionenForm, 098 Konten-Export/-Import).
        /// </summary>
        public void LoadDavonPositionenLanguages(IEnumerable<DavonPositionen> positionen, bool reload)
        {
            List<DavonPositionen> list = positionen.Where(p => p != null && (reload || !p.DavonTextLanguagesLoaded)).ToList();
            if (list.Count == 0)
                return;
            ILookup<long, DavonPositionenLanguage> texte = GetManager<DavonLanguageManager>().LoadByPositionen(list.Select(p => p.Id))
                .ToLookup(t => t.DavonPositionenId);
            foreach (DavonPositionen position in list)
            {
                position.DavonTextLanguages.Clear();
                foreach (DavonPositionenLanguage text in texte[position.Id])
                    position.DavonTextLanguages[text.CultureName] = text.DavonText;
                position.DavonTextLanguagesLoaded = true;
            }
        }

        public bool RemoveDavonPosition(DavonPositionen position)
        {
            return GetManager<DavonPositionManager>().RemoveExisting(position);
        }

        /// <summary>Ob eine andere Davon-Position die Nummer der Position schon trägt.</summary>
        public bool ExistsDavonPositionNummer(DavonPositionen position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));
            return LoadDavonPositionen().TryGetValue(position.DavonNr, out DavonPositionen other) && other.Id != position.Id;
        }

        /// <summary>Lädt die Steuerschlüssel, die die Daten der Konten nennen.</summary>
        public void LoadSachkontodatenSteuerschluessel(IEnumerable<Sachkonto> konten)
        {
            List<Sachkontodaten> daten = konten.SelectMany(k => k.Daten).Where(d => d.SteuerschluesselId != 0).ToList();
            Dictionary<long, Steuerschluessel> schluessel = GetManager<SteuerschluesselManager>().LoadList(daten.Select(d => d.SteuerschluesselId));
            foreach (Sachkontodaten item in daten)
            {
                if (schluessel.TryGetValue(item.SteuerschluesselId, out Steuerschluessel sts))
                    item.SetSteuerschluessel(sts, false);
            }
        }

        /// <summary>
        /// Lädt die Kontonummern der Konten in allen Kontenplänen; mit <paramref name="reload"/> auch die der Konten, deren
        /// Kontonummern schon geladen sind.
        /// </summary>
        public void LoadKontenzuordnungen(IEnumerable<Sachkonto> konten, bool reload, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            List<Sachkonto> list = konten.Where(k => k.Id != 0 && (reload || !k.KontenzuordnungLoaded)).ToList();
            if (list.Count == 0)
                return;
            Dictionary<long, List<KontoNummernZuordnung>> zuordnungen = GetManager<KontoNummernZuordnungManager>().LoadByKonten(list.Select(k => k.Id));
            Dictionary<long, Kontenplan> plaene = GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false);
            foreach (Sachkonto konto in list)
            {
                var collection = new List<KeyValuePair<long, KontoNummernZuordnung>>();
                if (zuordnungen.TryGetValue(konto.Id, out List<KontoNummernZuordnung> items))
                {
                    foreach (KontoNummernZuordnung item in items)
                    {
                        if (plaene.TryGetValue(item.KontenplanId, out Kontenplan plan))
                            collection.Add(new KeyValuePair<long, KontoNummernZuordnung>(plan.Nummer, item));
                    }
                }
#pragma warning disable CS0618
                konto.SetKontonummern(collection);
#pragma warning restore CS0618
                konto.KontenzuordnungLoaded = true;
            }
        }

        /// <inheritdoc cref="LoadKontenzuordnungen(IEnumerable{Sachkonto}, bool, CancellationToken)"/>
        public void LoadKontenzuordnungen(IEnumerable<Sachkonto> konten)
        {
            LoadKontenzuordnungen(konten, false);
        }

        /// <summary>Die Kontonummern der Konten des Mandanten: je Konto-Id die Paare (Kontenplannummer, Kontonummer).</summary>
        public Dictionary<long, List<KeyValuePair<long, string>>> LoadKontenzuordnungMandant(long mandantId)
        {
            return LoadKontenzuordnungMandant(mandantId, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadKontenzuordnungMandant(long)"/>
        public Dictionary<long, List<KeyValuePair<long, string>>> LoadKontenzuordnungMandant(long mandantId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return LoadKontenzuordnung(LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Keys);
        }

        /// <summary>Die Kontonummern der Konten des Archivs: je Konto-Id die Paare (Kontenplannummer, Kontonummer).</summary>
        public Dictionary<long, List<KeyValuePair<long, string>>> LoadKontenzuordnungArchiv(ArchivKennzeichnen archivKz)
        {
            return LoadKontenzuordnung(LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, KontenTypen.Sachkonto).Keys);
        }

        private Dictionary<long, List<KeyValuePair<long, string>>> LoadKontenzuordnung(IEnumerable<long> kontoIds)
        {
            Dictionary<long, Kontenplan> plaene = GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false);
            var result = new Dictionary<long, List<KeyValuePair<long, string>>>();
            foreach (var konto in GetManager<KontoNummernZuordnungManager>().LoadByKonten(kontoIds))
            {
                var list = konto.Value.Where(z => plaene.ContainsKey(z.KontenplanId) && !string.IsNullOrEmpty(z.Kontonummer) && z.Kontonummer != Sachkonto.NummerInvalid)
                    .Select(z => new KeyValuePair<long, string>(plaene[z.KontenplanId].Nummer, z.Kontonummer)).ToList();
                if (list.Count > 0)
                    result.Add(konto.Key, list);
            }
            return result;
        }

        /// <summary>Die Kontenpläne nach Nummer.</summary>
        public Dictionary<long, Kontenplan> LoadKontenplaene()
        {
            var result = new Dictionary<long, Kontenplan>();
            foreach (Kontenplan plan in GetManager<KontenplanManager>().CheckLoadKontenplaeneById(true).Values.OrderBy(p => p.Id))
            {
                if (!result.ContainsKey(plan.Nummer))
                    result.Add(plan.Nummer, plan);
            }
            return result;
        }

        /// <summary>Die Steuerschlüssel des Archivs nach Nummer, einmal je Manager gelesen.</summary>
        public Dictionary<int, Steuerschluessel> CheckLoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            if (!steuerschluessel.TryGetValue(archivKz, out Dictionary<int, Steuerschluessel> result))
            {
                result = new Dictionary<int, Steuerschluessel>();
                foreach (Steuerschluessel sts in GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archivKz).Values.OrderBy(s => s.Id))
                {
                    if (!result.ContainsKey(sts.Nummer))
                        result.Add(sts.Nummer, sts);
                }
                steuerschluessel.Add(archivKz, result);
            }
            return result;
        }

        /// <summary>Die Steuerschlüssel des Vallalia-Archivs nach Nummer.</summary>
        public Dictionary<int, Steuerschluessel> CheckLoadSteuerschluessel()
        {
            return CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia);
        }

        /// <summary>Der jüngste Zeitpunkt, zu dem ein Sachkonto des Mandanten angelegt oder geändert wurde.</summary>
        public DateTime? LoadMandantLastErstelltGeaendertAm(long mandantId)
        {
            return LastErstelltGeaendertAm(LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Values);
        }

        /// <summary>Der jüngste Zeitpunkt, zu dem ein Sachkonto des Archivs angelegt oder geändert wurde.</summary>
        public DateTime? LoadArchivLastErstelltGeaendertAm(ArchivKennzeichnen archivKz)
        {
            return LastErstelltGeaendertAm(LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, KontenTypen.Sachkonto).Values);
        }

        private static DateTime? LastErstelltGeaendertAm(IEnumerable<Sachkonto> konten)
        {
            DateTime? last = null;
            foreach (Sachkonto konto in konten)
            {
                DateTime stamp = konto.GeaendertAm > konto.ErstelltAm ? konto.GeaendertAm : konto.ErstelltAm;
                if (!last.HasValue || stamp > last.Value)
                    last = stamp;
            }
            return last;
        }

        /// <summary>
        /// Die Konten der Auswahl, deren Kontonummer in keinem der Kontenpläne schon ein vorhandenes Konto trägt, nach Id.
        /// </summary>
        public Dictionary<long, Sachkonto> ImportableSachkonten(IEnumerable<Sachkonto> auswahl, IEnumerable<Sachkonto> vorhandene, IEnumerable<long> kontenplanNummern)
        {
            var kandidaten = auswahl.ToList();
            LoadKontenzuordnungen(kandidaten);
            var belegt = new HashSet<(long, string)>();
            foreach (Sachkonto konto in vorhandene)
                foreach (long nr in kontenplanNummern)
                {
                    string nummer = konto.GetKontonummer(nr);
                    if (!string.IsNullOrEmpty(nummer))
                        belegt.Add((nr, nummer));
                }
            var result = new Dictionary<long, Sachkonto>();
            foreach (Sachkonto konto in kandidaten)
            {
                if (!kontenplanNummern.Any(nr => belegt.Contains((nr, konto.GetKontonummer(nr)))))
                    result[konto.Id] = konto;
            }
            return result;
        }

        /// <summary>
        /// Kopien der Konten (mit Daten und Kontonummern) beim selben Mandanten bzw. Archiv, nach der Id des Originals;
        /// gespeichert nur mit <paramref name="save"/> (guess: the flag's meaning).
        /// </summary>
        public Dictionary<long, Sachkonto> CreateCopy(IEnumerable<Sachkonto> konten, bool save)
        {
            List<Sachkonto> quellen = LoadSachkonten(konten.Select(k => k.Id)).Values.ToList();
            LoadKontenzuordnungen(quellen);
            var result = quellen.ToDictionary(q => q.Id, q => Copy(q, q.MandantId, q.ArchivKz, q.ArchivKontoId));
            if (save)
                SaveSachkonten(result.Values);
            return result;
        }

        /// <summary>Ob das Archiv Sachkonten hat.</summary>
        public bool ExistsSachkontenArchiv(ArchivKennzeichnen archivKz)
        {
            return LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, KontenTypen.Sachkonto).Count > 0;
        }

        /// <summary>Ob ein anderes Sachkonto desselben Mandanten (oder Archivs) die Indexnummer des Kontos schon trägt.</summary>
        public bool ExistsSachkontoNummer(Sachkonto konto)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            return LoadWhere("mandantid = @MandantId AND archivkz = @ArchivKz AND typ = @Typ AND nummer = @Nummer AND id <> @Id",
                konto.MandantId, konto.ArchivKz, KontenTypen.Sachkonto, konto.Nummer, konto.Id).Count > 0;
        }

        /// <summary>Ob ein anderes Sachkonto desselben Mandanten (oder Archivs) die Kontonummer im Kontenplan schon trägt.</summary>
        public bool ExistsSachkontoKontonummer(Sachkonto konto, long kontenplanId, string kontonummer)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            var andere = LoadWhere("mandantid = @MandantId AND archivkz = @ArchivKz AND typ = @Typ AND id <> @Id",
                konto.MandantId, konto.ArchivKz, KontenTypen.Sachkonto, konto.Id).Keys;
            return GetManager<KontoNummernZuordnungManager>().LoadByKonten(andere).Values.SelectMany(z => z)
                .Any(z => z.KontenplanId == kontenplanId && z.Kontonummer == kontonummer);
        }

        /// <summary>Ob der Mandant Sachkonten hat.</summary>
        public bool ExistsSachkontenMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Count > 0;
        }

        /// <summary>Die aus dem Archiv übernommenen Konten des Mandanten: Archivkonto-Id → Konto-Id des Mandanten.</summary>
        public Dictionary<long, long> LoadMandantenArchivKonten(long mandantId, bool loadDeleted)
        {
            return LoadMandantenArchivKonten(mandantId, loadDeleted, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadMandantenArchivKonten(long, bool)"/>
        public Dictionary<long, long> LoadMandantenArchivKonten(long mandantId, bool loadDeleted, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var result = new Dictionary<long, long>();
            foreach (Sachkonto konto in MandantKonten(mandantId, loadDeleted).OrderBy(k => k.Geloescht).ThenBy(k => k.Id))
            {
                if (konto.ArchivKontoId != 0 && !result.ContainsKey(konto.ArchivKontoId))
                    result.Add(konto.ArchivKontoId, konto.Id);
            }
            return result;
        }

        /// <summary>Die aus dem Archiv übernommenen Konten des Kanzleiarchivs: Archivkonto-Id → Konto-Id im Kanzleiarchiv.</summary>
        public Dictionary<long, long> LoadKanzleiArchivKonten(bool loadDeleted)
        {
            var result = new Dictionary<long, long>();
            foreach (Sachkonto konto in LoadWhere<Sachkonto>(loadDeleted, "mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ",
                ArchivKennzeichnen.Kanzlei, KontenTypen.Sachkonto).Values.OrderBy(k => k.Geloescht).ThenBy(k => k.Id))
            {
                if (konto.ArchivKontoId != 0 && !result.ContainsKey(konto.ArchivKontoId))
                    result.Add(konto.ArchivKontoId, konto.Id);
            }
            return result;
        }

        /// <summary>Die Id des Mandantenkontos, das aus dem Archivkonto übernommen wurde; 0, wenn es keines gibt.</summary>
        public long LoadMandantenArchivKonto(long mandantId, long archivKontoId)
        {
            return LoadMandantenArchivKonten(mandantId, false).TryGetValue(archivKontoId, out long id) ? id : 0;
        }

        private IEnumerable<Sachkonto> MandantKonten(long mandantId, bool withDeleted)
        {
            if (!withDeleted)
                return LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Values;
            // LoadWhere lässt gelöschte Konten aus: die Ids aller Konten des Mandanten, dann die Konten selbst.
            var ids = new List<long>();
            using (var reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM " + StandardFromList + " WHERE mandantid = @MandantId AND typ = @Typ",
                mandantId, KontenTypen.Sachkonto))
            {
                while (reader.Read())
                    ids.Add(reader.GetInt64(0));
            }
            return ids.Count == 0 ? Enumerable.Empty<Sachkonto>() : LoadList(ids).Values;
        }

        #endregion

        #region Suchen

        /// <summary>
        /// Die Ids der Konten mit der Funktion: die des Mandanten oder, für Mandant 0, die des Archivs; mit einer
        /// Kontenplannummer nur die Konten, die in dem Plan eine Kontonummer tragen.
        /// </summary>
        public List<long> FindKontoIdWithFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen archivKz)
        {
            return FindKontoIdWithFunction(mandantId, funktion, kontenplanNr, archivKz, CancellationToken.None);
        }

        /// <inheritdoc cref="FindKontoIdWithFunction(long, Kontenfunktionen, long, ArchivKennzeichnen)"/>
        public List<long> FindKontoIdWithFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen archivKz, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Dictionary<long, Sachkonto> konten = mandantId != 0
                ? LoadWhere("mandantid = @MandantId AND typ = @Typ AND funktion = @Funktion", mandantId, KontenTypen.Sachkonto, funktion)
                : LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ AND funktion = @Funktion", archivKz, KontenTypen.Sachkonto, funktion);
            if (kontenplanNr == 0)
                return konten.Keys.OrderBy(id => id).ToList();
            Dictionary<long, List<KeyValuePair<long, string>>> nummern = LoadKontenzuordnung(konten.Keys);
            return konten.Keys.Where(id => nummern.TryGetValue(id, out var list) && list.Any(n => n.Key == kontenplanNr)).OrderBy(id => id).ToList();
        }

        /// <summary>
        /// Die Konto-Ids zu den Kontonummern im Kontenplan: unter den Konten des Mandanten oder, für Mandant 0, des Archivs.
        /// Nummern ohne Konto fehlen im Ergebnis.
        /// </summary>
        public Dictionary<string, long> FindKontoIdWithKontonummer(long mandantId, long kontenplanNr, ArchivKennzeichnen archivKz, List<string> kontonummern)
        {
            IEnumerable<long> ids = mandantId != 0
                ? LoadWhere("mandantid = @MandantId AND typ = @Typ", mandantId, KontenTypen.Sachkonto).Keys
                : LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", archivKz, KontenTypen.Sachkonto).Keys;
            var wanted = new HashSet<string>(kontonummern ?? new List<string>());
            var result = new Dictionary<string, long>();
            foreach (var konto in LoadKontenzuordnung(ids).OrderBy(k => k.Key))
            {
                foreach (var nummer in konto.Value.Where(n => n.Key == kontenplanNr && wanted.Contains(n.Value)))
                {
                    if (!result.ContainsKey(nummer.Value))
                        result.Add(nummer.Value, konto.Key);
                }
            }
            return result;
        }

        #endregion

        #region Speichern und Übernehmen

        /// <summary>Speichert das Konto mit seinen Daten und, wenn geändert, seinen Kontonummern.</summary>
        public void SaveSachkonto(Sachkonto konto)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            Save(konto);
            if (konto.Geloescht)
                return;
            var datenManager = GetManager<SachkontodatenManager>();
            foreach (Sachkontodaten daten in konto.DatenAll)
            {
                if (daten.KontoId != konto.Id)
                    daten.SetKonto(konto, false);
                datenManager.Save(daten);
                if (daten.ChangedDavonPositionen)
                {
                    GetManager<DavonZuordnungManager>().SaveDaten(daten);
                    daten.ChangedDavonPositionen = false;
                }
            }
            if (konto.ChangedKontenzuordnungen)
            {
                GetManager<KontoNummernZuordnungManager>().SaveKonto(konto);
                konto.ChangedKontenzuordnungen = false;
            }
        }

        /// <summary>Speichert die Konten mit ihren Daten und Kontonummern, in einer Transaktion.</summary>
        public void SaveSachkonten(IEnumerable<Sachkonto> konten)
        {
            if (konten == null)
                throw new ArgumentNullException(nameof(konten));
            using (VallaliaDbTransaction transaction = StartTransaction())
            {
                foreach (Sachkonto konto in konten.ToList())
                    SaveSachkonto(konto);
                transaction?.Commit();
            }
        }

        /// <summary>Übernimmt alle Konten des Vallalia-Archivs, die der Mandant noch nicht hat.</summary>
        public List<long> ImportSachkontenMandant(long mandantId)
        {
            return ImportSachkontenMandant(mandantId, LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ",
                ArchivKennzeichnen.Vallalia, KontenTypen.Sachkonto).Keys);
        }

        /// <summary>
        /// Übernimmt die Archivkonten mit den Ids in die Konten des Mandanten (mit Daten und Kontonummern), soweit er sie
        /// nicht schon übernommen hat.
        /// </summary>
        /// <returns>Die Ids der neuen Konten des Mandanten.</returns>
        public List<long> ImportSachkontenMandant(long mandantId, IEnumerable<long> archivKontoIds)
        {
            Dictionary<long, long> vorhanden = LoadMandantenArchivKonten(mandantId, false);
            return CopyKonten(mandantId, archivKontoIds.Where(id => !vorhanden.ContainsKey(id)), true);
        }

        /// <summary>
        /// Übernimmt die Konten mit den Ids eines anderen Mandanten (etwa eines Konsolidierungsmandanten) in die Konten des
        /// Mandanten; ein Konto, das aus einem Archivkonto stammt, das der Mandant schon hat, wird nicht noch einmal angelegt.
        /// </summary>
        public List<long> ImportSachkontenMandant(long mandantId, long vonMandantId, IEnumerable<long> kontoIds)
        {
            Dictionary<long, long> vorhanden = LoadMandantenArchivKonten(mandantId, false);
            var konten = LoadSachkonten(kontoIds).Values.Where(k => k.MandantId == vonMandantId && !k.Geloescht
                && (k.ArchivKontoId == 0 || !vorhanden.ContainsKey(k.ArchivKontoId)));
            return CopyKonten(mandantId, konten.Select(k => k.Id), false);
        }

        /// <summary>
        /// Übernimmt die Konten des Kanzleiarchivs mit der Funktion, die im Kontenplan eine Kontonummer tragen.
        /// </summary>
        /// <returns>Die Ids der Konten des Mandanten mit der Funktion (die schon übernommenen eingeschlossen).</returns>
        public List<long> ImportSachkontenWithFunctionFromKanzleiarchiv(long mandantId, Kontenfunktionen funktion, long kontenplanNr)
        {
            ImportSachkontenMandant(mandantId, FindKontoIdWithFunction(0, funktion, kontenplanNr, ArchivKennzeichnen.Kanzlei));
            return FindKontoIdWithFunction(mandantId, funktion, kontenplanNr, ArchivKennzeichnen.None);
        }

        /// <summary>Übernimmt alle Konten des Vallalia-Archivs, die das Kanzleiarchiv noch nicht hat, in das Kanzleiarchiv.</summary>
        public List<long> ImportSachkontenKanzlei()
        {
            return ImportSachkontenKanzlei(LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", ArchivKennzeichnen.Vallalia, KontenTypen.Sachkonto).Keys);
        }

        /// <summary>Übernimmt die Konten des Vallalia-Archivs mit den Ids, die das Kanzleiarchiv noch nicht hat, in das Kanzleiarchiv.</summary>
        /// <returns>Die Ids der neuen Konten des Kanzleiarchivs.</returns>
        public List<long> ImportSachkontenKanzlei(IEnumerable<long> archivKontoIds)
        {
            var vorhanden = new HashSet<long>(LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", ArchivKennzeichnen.Kanzlei, KontenTypen.Sachkonto)
                .Values.Select(k => k.ArchivKontoId));
            var ids = LoadSachkonten(archivKontoIds).Values.Where(k => k.MandantId == 0 && k.ArchivKz == ArchivKennzeichnen.Vallalia && !vorhanden.Contains(k.Id));
            return CopyKonten(0, ids.Select(k => k.Id), true, ArchivKennzeichnen.Kanzlei);
        }

        /// <summary>Was eine erneute Übernahme aus dem Vallalia-Archiv dem Mandanten bringt (Flags).</summary>
        [Flags]
        public enum ReImportPossibleTypes
        {
            /// <summary>Nichts zu übernehmen.</summary>
            None = 0,
            /// <summary>Das Archiv hat Konten, die der Mandant nie übernommen hat (auch nicht über das Kanzleiarchiv).</summary>
            NeueKonten = 1,
            /// <summary>Archivkonten tragen Kontonummern in Kontenplänen, in denen die Konten des Mandanten keine haben.</summary>
            NeueKontonummern = 2,
        }

        /// <summary>
        /// Prüft, ob eine erneute Übernahme aus dem Archiv dem Mandanten Konten oder Kontonummern bringt. Ein Konto, das der
        /// Mandant übernommen und gelöscht hat, gilt als übernommen.
        /// </summary>
        public ReImportPossibleTypes ReImportSachkontenPossible(long mandantId)
        {
            ReImportPossibleTypes result = ReImportPossibleTypes.None;
            if (NichtUebernommeneArchivKonten(mandantId).Count > 0)
                result |= ReImportPossibleTypes.NeueKonten;
            if (FehlendeKontonummern(mandantId).Count > 0)
                result |= ReImportPossibleTypes.NeueKontonummern;
            return result;
        }

        /// <summary>
        /// Übernimmt, was <paramref name="types"/> nennt: die nie übernommenen Archivkonten und die Kontonummern der
        /// Archivkonten in den Kontenplänen, in denen die Konten des Mandanten noch keine haben.
        /// </summary>
        public void ReImportSachkonten(long mandantId, ReImportPossibleTypes types)
        {
            if ((types & ReImportPossibleTypes.NeueKonten) != 0)
                ImportSachkontenMandant(mandantId, NichtUebernommeneArchivKonten(mandantId));
            if ((types & ReImportPossibleTypes.NeueKontonummern) != 0)
            {
                Dictionary<long, List<KontoNummernZuordnung>> fehlend = FehlendeKontonummern(mandantId);
                if (fehlend.Count == 0)
                    return;
                Dictionary<long, Kontenplan> plaene = GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false);
                List<Sachkonto> konten = LoadSachkonten(fehlend.Keys).Values.ToList();
                LoadKontenzuordnungen(konten);
                foreach (Sachkonto konto in konten)
                {
                    foreach (KontoNummernZuordnung zuordnung in fehlend[konto.Id])
                        konto.SetKontonummer(zuordnung.KontenplanId, plaene[zuordnung.KontenplanId].Nummer, zuordnung.Kontonummer);
                }
                SaveSachkonten(konten);
            }
        }

        /// <summary>Die Ids der Konten des Vallalia-Archivs, die der Mandant weder selbst noch über das Kanzleiarchiv übernommen hat.</summary>
        private List<long> NichtUebernommeneArchivKonten(long mandantId)
        {
            var uebernommen = new HashSet<long>(LoadMandantenArchivKonten(mandantId, true).Keys);
            foreach (var kanzleiKonto in LoadKanzleiArchivKonten(true))
            {
                if (uebernommen.Contains(kanzleiKonto.Value))
                    uebernommen.Add(kanzleiKonto.Key);
            }
            return LoadWhere("mandantid = 0 AND archivkz = @ArchivKz AND typ = @Typ", ArchivKennzeichnen.Vallalia, KontenTypen.Sachkonto)
                .Keys.Where(id => !uebernommen.Contains(id)).OrderBy(id => id).ToList();
        }

        /// <summary>
        /// Je Konto des Mandanten (aus dem Archiv übernommen, nicht gelöscht) die Kontonummern seines Archivkontos in den
        /// Kontenplänen, in denen es selbst keine hat.
        /// </summary>
        private Dictionary<long, List<KontoNummernZuordnung>> FehlendeKontonummern(long mandantId)
        {
            var result = new Dictionary<long, List<KontoNummernZuordnung>>();
            Dictionary<long, long> uebernommen = LoadMandantenArchivKonten(mandantId, false);
            if (uebernommen.Count == 0)
                return result;
            Dictionary<long, Kontenplan> plaene = GetManager<KontenplanManager>().CheckLoadKontenplaeneById(false);
            var zuordnungManager = GetManager<KontoNummernZuordnungManager>();
            Dictionary<long, List<KontoNummernZuordnung>> archiv = zuordnungManager.LoadByKonten(uebernommen.Keys);
            Dictionary<long, List<KontoNummernZuordnung>> mandant = zuordnungManager.LoadByKonten(uebernommen.Values);
            foreach (var paar in uebernommen)
            {
                if (!archiv.TryGetValue(paar.Key, out List<KontoNummernZuordnung> archivNummern))
                    continue;
                var vorhanden = new HashSet<long>(mandant.TryGetValue(paar.Value, out List<KontoNummernZuordnung> eigene)
                    ? eigene.Where(z => !string.IsNullOrEmpty(z.Kontonummer) && z.Kontonummer != Sachkonto.NummerInvalid).Select(z => z.KontenplanId)
                    : Enumerable.Empty<long>());
                List<KontoNummernZuordnung> neu = archivNummern.Where(z => plaene.ContainsKey(z.KontenplanId) && !vorhanden.Contains(z.KontenplanId)
                    && !string.IsNullOrEmpty(z.Kontonummer) && z.Kontonummer != Sachkonto.NummerInvalid).ToList();
                if (neu.Count > 0)
                    result.Add(paar.Value, neu);
            }
            return result;
        }

        /// <summary>Markiert die Konten mit ihren Daten und Kontonummern als gelöscht, in einer Transaktion.</summary>
        public void RemoveSachkonten(IEnumerable<Sachkonto> konten)
        {
            if (konten == null)
                throw new ArgumentNullException(nameof(konten));
            using (VallaliaDbTransaction transaction = StartTransaction())
            {
                foreach (Sachkonto konto in konten.Where(k => k.Id != 0).ToList())
                {
                    foreach (Sachkontodaten daten in konto.DatenAll.Where(d => d.Id != 0))
                        GetManager<SachkontodatenManager>().RemoveExisting(daten);
                    foreach (KontoNummernZuordnung zuordnung in GetManager<KontoNummernZuordnungManager>().LoadByKonten(new[] { konto.Id }).Values.SelectMany(z => z))
                        GetManager<KontoNummernZuordnungManager>().RemoveExisting(zuordnung);
                    RemoveExisting(konto);
                }
                transaction?.Commit();
            }
        }

        private List<long> CopyKonten(long mandantId, IEnumerable<long> ids, bool ausArchiv)
        {
            return CopyKonten(mandantId, ids, ausArchiv, ArchivKennzeichnen.None);
        }

        private List<long> CopyKonten(long mandantId, IEnumerable<long> ids, bool ausArchiv, ArchivKennzeichnen archivKz)
        {
            List<Sachkonto> quellen = LoadSachkonten(ids).Values.Where(k => !k.Geloescht).OrderBy(k => k.Id).ToList();
            LoadKontenzuordnungen(quellen);
            var neu = new List<Sachkonto>();
            foreach (Sachkonto quelle in quellen)
                neu.Add(Copy(quelle, mandantId, archivKz, ausArchiv ? quelle.Id : quelle.ArchivKontoId));
            SaveSachkonten(neu);
            return neu.Select(k => k.Id).ToList();
        }

        private static Sachkonto Copy(Sachkonto quelle, long mandantId, ArchivKennzeichnen archivKz, long archivKontoId)
        {
            {
                var konto = new Sachkonto();
                foreach (var property in typeof(Sachkonto).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                    && p.DeclaringType != typeof(BaseObject) && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))
                    && !p.Name.EndsWith("Loaded", StringComparison.Ordinal) && p.Name != nameof(Sachkonto.Auswertungsdatum)))
                {
                    property.SetValue(konto, property.GetValue(quelle));
                }
                konto.MandantId = mandantId;
                konto.ArchivKz = archivKz;
                konto.ArchivKontoId = archivKontoId;
                foreach (Sachkonto.Zuordnung zuordnung in quelle.Kontenzuordnung)
                    konto.SetKontonummer(zuordnung.KontenplanId, zuordnung.Kontenplan, zuordnung.Kontonummer);
                foreach (Sachkontodaten daten in quelle.Daten)
                {
#pragma warning disable CS0618
                    konto.AddDaten(daten);
#pragma warning restore CS0618
                }
                return konto;
            }
        }

        #endregion

        private sealed class DavonPositionManager : ManagerBase<DavonPositionen>
        {
            public DavonPositionManager(ManagerPool pool)
                : base(pool)
            {
            }
        }

        /// <summary>Der Text einer Davon-Position in einer Sprache (guess: Tabelle davonpositionenlanguage und ihre Spalten).</summary>
        private sealed class DavonPositionenLanguage : BaseObject
        {
            public long DavonPositionenId { get; set; }

            public string CultureName { get; set; }

            public string DavonText { get; set; }
        }

        private sealed class DavonLanguageManager : ManagerBase<DavonPositionenLanguage>
        {
            public DavonLanguageManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal List<DavonPositionenLanguage> LoadByPositionen(IEnumerable<long> positionIds)
            {
                long[] ids = positionIds.Where(id => id != 0).Distinct().ToArray();
                if (ids.Length == 0)
                    return new List<DavonPositionenLanguage>();
                return LoadWhere("davonpositionenid IN (" + Placeholders("d", ids.Length) + ")", ids.Cast<object>().ToArray()).Values.ToList();
            }

            /// <summary>Speichert die Sprachtexte der Position so, wie sie sie trägt; Sprachen, die sie nicht mehr hat, werden gelöscht.</summary>
            internal void SaveTexts(DavonPositionen position)
            {
                List<DavonPositionenLanguage> vorhanden = LoadByPositionen(new[] { position.Id });
                foreach (KeyValuePair<string, string> text in position.DavonTextLanguages)
                {
                    DavonPositionenLanguage stored = vorhanden.FirstOrDefault(v => string.Equals(v.CultureName, text.Key, StringComparison.OrdinalIgnoreCase));
                    if (stored == null)
                        stored = new DavonPositionenLanguage { DavonPositionenId = position.Id, CultureName = text.Key };
                    else if (stored.DavonText == text.Value)
                        continue;
                    stored.DavonText = text.Value;
                    stored.Changed = true;
                    Save(stored);
                }
                foreach (DavonPositionenLanguage stored in vorhanden.Where(v => !position.DavonTextLanguages.ContainsKey(v.CultureName)))
                    RemoveExisting(stored);
            }
        }

        private sealed class DavonZuordnungManager : ManagerBase<DavonPosSachkontoZuordnung>
        {
            public DavonZuordnungManager(ManagerPool pool)
                : base(pool)
            {
            }

            internal Dictionary<long, List<DavonPosSachkontoZuordnung>> LoadBySachkontodaten(IEnumerable<long> datenIds)
            {
                long[] ids = datenIds.Distinct().ToArray();
                if (ids.Length == 0)
                    return new Dictionary<long, List<DavonPosSachkontoZuordnung>>();
                return LoadWhere("sachkontodatenid IN (" + Placeholders("d", ids.Length) + ")", ids.Cast<object>().ToArray()).Values
                    .GroupBy(z => z.SachkontodatenId).ToDictionary(g => g.Key, g => g.ToList());
            }

            /// <summary>Legt die Zuordnungen der Daten so an, wie die Daten sie tragen; fehlende werden gelöscht.</summary>
            internal void SaveDaten(Sachkontodaten daten)
            {
                var vorhanden = LoadBySachkontodaten(new[] { daten.Id }).Values.SelectMany(z => z).ToList();
                foreach (DavonPositionen position in daten.DavonPositionen.Where(p => !vorhanden.Any(z => z.DavonPositionId == p.Id)))
                    Save(new DavonPosSachkontoZuordnung { SachkontodatenId = daten.Id, DavonPositionId = position.Id });
                foreach (DavonPosSachkontoZuordnung zuordnung in vorhanden.Where(z => !daten.DavonPositionen.Any(p => p.Id == z.DavonPositionId)))
                    RemoveExisting(zuordnung);
            }
        }

        private static Sachkonten ToSachkonten(IEnumerable<Sachkonto> konten)
        {
            return new Sachkonten(konten.OrderBy(k => k.Nummer, StringComparer.Ordinal).ThenBy(k => k.Id).ToList());
        }
    }
}
