/*
 * Caches and dispatches VAT-related checks for one Mandant. The abstract base loads data through
 * subclass hooks (activation per year, activation status, last submission date, migration IDs,
 * Steuerschlüssel, Konten) and memoizes the results in dictionaries. It forwards the per-variant
 * checks to one of two UStVAHelper objects, chosen by a bool flag. CheckBuchungenForUStVASecond
 * derives that kind of flag from the years of a set of bookings, and the forwarding methods take
 * it as useUStVASecond. Dispose releases both helpers and empties three of the caches, and the
 * static helpers copy and look up TemporaryGuid values across bookings and their parts.
 */
using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Subclasses supply the data loaders and the two helper instances; the base owns the caching
    /// and the argument checks around them.
    /// </summary>
    public abstract class UStVAGenerator : IDisposable
    {
        #region base

        /// <summary>
        /// Memo of LoadIsActiveUStVASecond per year; entries are added once and are not removed,
        /// not even by Dispose.
        /// </summary>
        private readonly Dictionary<short, bool> isActiveUStVASecond;
        /// <summary>
        /// Last submission date per year, or null when the loader returned DateTime.MinValue, so a
        /// year without a submission is cached too and not queried again.
        /// </summary>
        private readonly Dictionary<int, DateTime?> cachedAbgabeDates;

        // Categorien für Buchungen laden
        private readonly Dictionary<long, Konto> cachedKonten;

        // Steuerschlüssel laden
        private readonly Dictionary<ArchivKennzeichnen, List<Steuerschluessel>> cachedSteuerschluessel;

        // neue Diktionary für IsUStVASecondActivationRunning  
        private readonly Dictionary<long, (bool, string)> cachedIsUStVASecondActivationRunning =
            new Dictionary<long, (bool, string)>();

        // Methoden, die auch die subklassen implementieren müssen
        public abstract IDataFactory DataFactory { get; }

        /// <summary>
        /// Prüft, ob die UStVASecond im aktuellen Jahr aktiv ist.
        /// </summary>
        protected internal abstract bool LoadIsActiveUStVASecond(short year);
        /// <summary>
        /// Returns the running flag and fills text; IsUStVASecondActivationRunning caches both per
        /// mandantid.
        /// </summary>
        protected internal abstract bool LoadIsUStVASecondActivationRunning(long mandantid, out string text);

        /// <summary>
        /// IsUStVAKorrektur treats a result of DateTime.MinValue as no submission date.
        /// </summary>
        protected internal abstract DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year);

        /// <summary>
        /// Receives booking and part IDs; IsMigrationAltePgUStVA ignores any returned ID it did not
        /// pass in.
        /// </summary>
        protected internal abstract List<long> LoadIsMigrationAltePgUStVA(IEnumerable<long> buchungIds);

        // Steuerschlüssel laden
        protected abstract List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz);

        // Categorien für Buchungen laden
        protected abstract Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds);

        // Felder, die in Subklassen abgerufen und von der Base verwendet werden
        protected abstract UStVAHelper UStVAFirst { get; }   
        protected abstract UStVAHelper UStVASecond { get; }

        // Interner Dispose-Aufruf für subklassenspezifische Dispose-Methoden
        protected abstract void DisposeUStVAFirst();        
        protected abstract void DisposeUStVASecond();

        /// <summary>
        /// Only MandantId is set here; the helpers come from the subclass properties and are read
        /// on demand through GetHelper.
        /// </summary>
        protected UStVAGenerator(long mandantId)
        {
            MandantId           = mandantId;
            isActiveUStVASecond = new Dictionary<short, bool>();
            cachedAbgabeDates   = new Dictionary<int, DateTime?>();
            cachedKonten        = new Dictionary<long, Konto>();
            cachedSteuerschluessel = new Dictionary<ArchivKennzeichnen, List<Steuerschluessel>>();
        }

        /// <summary>
        /// Runs the same cleanup as Dispose, including the subclass helper hooks, because
        /// Dispose(bool) does not branch on its flag.
        /// </summary>
        ~UStVAGenerator()
        {
            Dispose(false);
        }

        protected long MandantId { get; }

        /// <summary>
        /// Prüft, ob die UStVASecond im aktuellen Jahr aktiv ist.
        /// </summary>
        /// <param name="year"></param>
        public bool IsActiveUStVASecond(short year)
        {
            // The first call for a year asks the loader and stores the answer; later calls for
            // that year return the stored value. The assignment inside Add sets returnValue before
            // it is returned.
            if (!isActiveUStVASecond.TryGetValue(year, out var returnValue))
            {
                isActiveUStVASecond.Add(year, returnValue = LoadIsActiveUStVASecond(year));
            }

            return returnValue;
        }

        public bool IsUStVASecondActivationRunning(long mandantid, out string text)
        {
            if (!cachedIsUStVASecondActivationRunning.TryGetValue(mandantid, out var values))
            {
                // Tuple elements are evaluated left to right, so the loader fills text through out
                // before the second element reads it.
                cachedIsUStVASecondActivationRunning.Add(mandantid,
                    values = (LoadIsUStVASecondActivationRunning(mandantid,out text), text));
            }

            // On a cache hit, text comes from the stored tuple, so the out parameter is set on
            // both paths.
            text = values.Item2;

            return values.Item1;
        }


        public HashSet<BuchungBilanz> IsMigrationAltePgUStVA(IEnumerable<BuchungBilanz> buchungen)
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));

            var dictIds = new Dictionary<long, BuchungBilanz>();

            // Only Finanzbuchhaltung bookings are considered, and Distinct drops repeated
            // references to the same booking before its IDs are mapped.
            foreach (var buchung in buchungen.Where(x => x.Typ == BuchungBilanzTypen.Finanzbuchhaltung).Distinct())
            {
                // Maps the booking's own ID and each part's ID to the parent booking, so any
                // matching ID reports the parent. Unsaved entries with Id 0 are skipped, and an ID
                // that occurs twice makes Add throw.
                foreach (var obj in Enumerable.Union(new BuchungBilanzBase[] { buchung }, buchung.Teilbuchungen))
                    if (obj.Id != 0)
                        dictIds.Add(obj.Id, buchung);
            }
            // Skips the loader call when no saved ID is present.
            if (dictIds.Count == 0)
                return new HashSet<BuchungBilanz>();

            var hashset = new HashSet<BuchungBilanz>();

            // Each returned ID is translated back to its parent. If a parent and two of its parts
            // are all returned, the HashSet still holds that booking once.
            foreach (var buchId in LoadIsMigrationAltePgUStVA(dictIds.Keys.ToList()))
                if (dictIds.TryGetValue(buchId, out var buchung))
                    hashset.Add(buchung);

            return hashset;
        }
        /// <summary>
        /// Throws when the subclass returned null for the requested variant, so every forwarding
        /// method fails with a clear message rather than a NullReferenceException.
        /// </summary>
        private UStVAHelper GetHelper(bool useUStVASecond)
        {
            if (useUStVASecond)
                return UStVASecond ?? throw new InvalidOperationException("UStVASecond ist nicht deklariert");
            else
                return UStVAFirst ?? throw new InvalidOperationException("UStVAFirst ist nicht deklariert");
        }

        /// <summary>
        /// Prüft ob Buchungen für die UStVA verarbeitet wurden und bereit sind in den Pool geschrieben zu werden
        /// </summary>
        /// <param name="buchungenMitOriginal">Buchungen for check</param>
        /// <returns></returns>
        public (bool bChecked, string errMsg, bool bUstVAGuid) CheckBuchungenForUStVASecond(Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal)
        {
            // Collects the leaf entries of the edited bookings and of their non-null originals, so
            // the years of the originals count as well.
            var buchList = new List<BuchungBilanzBase>();
            buchList.AddRange(_allBuchs(buchungenMitOriginal.Keys));
            buchList.AddRange(_allBuchs(buchungenMitOriginal.Values.Select(x => x.originalBuch).Where(x => x != null)));

            // Leaf set: a booking without parts stands for itself, otherwise only its parts count;
            // Union also removes duplicate entries.
            IEnumerable<BuchungBilanzBase> _allBuchs(IEnumerable<BuchungBilanz> buchs)
                => buchs.Where(x => x.Teilbuchungen.Count == 0).Select(x => (BuchungBilanzBase)x)
                        .Union(buchs.SelectMany(x => x.Teilbuchungen));

            // Years split by whether the second variant is active for them; the key true means
            // active.
            var allYearsForOldNewUStVA = new Dictionary<bool, HashSet<int>>
            {
                { true, new HashSet<int>() },
                { false, new HashSet<int>() }
            };

            foreach (var b in buchList)
            {
                // The year comes from GetDatumBuchungUStVAWert, the same date IsUStVAKorrektur
                // uses, but the isDatumBelegUsed flag plays no role here.
                var d = BuchungBilanz.GetDatumBuchungUStVAWert(b, out var isDatumBelegUsed);

                // Prüfung, ob UStVASecond oder UstVA alt
                var isUStVASecond = IsActiveUStVASecond((short)d.Year);

                allYearsForOldNewUStVA[isUStVASecond].Add(d.Year);
            }

            // Example: one part falls in a year where the second variant is inactive and another
            // in an active year. Both sets are non-empty, so the message lists each year under its
            // variant and the first result is false.
            if (allYearsForOldNewUStVA[true].Count != 0
                && allYearsForOldNewUStVA[false].Count != 0)
            {
                // Buchungen sind in der alten und der neuen UStVA
                var error = string.Concat(
                    "Es sind Buchungen für die alte und für die neue UStVA angegeben wurden. " + Environment.NewLine,
                    "Die Buchungen bitte getrennt verarbeiten.", Environment.NewLine,
                    "- betroffene Jahre Alte UStVA ", string.Join(", ", allYearsForOldNewUStVA[false]), Environment.NewLine,
                    "- betroffene Jahre Neue UStVA ", string.Join(", ", allYearsForOldNewUStVA[true]));

                return (false, error, false);
            }
            else if (allYearsForOldNewUStVA[true].Count != 0)
            {
                // All years use the second variant, so the third value is true.
                return (true, null, true);
            }
            else
            {
                // Also reached for an empty input, since both sets stay empty.
                return (true, null, false);
            }
        }

        /// <summary>
        /// CheckZM
        /// </summary>
        public bool CheckZM(IWin32Window owner, bool useUStVASecond, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
            => GetHelper(useUStVASecond).CheckZM(owner, buchungenMitOriginal, showMsgBox);

        /// <summary>
        /// Check13B
        /// </summary>
        public bool Check13B(IWin32Window owner, bool useUStVASecond, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox)
            => GetHelper(useUStVASecond).Check13B(owner, buchungenMitOriginal, showMsgBox);

        /// <summary>
        /// Prüfung, dass Buchungen noch nicht in einer der N UStVA sind
        /// </summary>
        /// <param name="useUStVASecond"></param>
        /// <param name="buchungIds"></param>
        /// <param name="isRemoving"></param>
        /// <returns></returns>
        public bool IsUStVAInPool(bool useUStVASecond, IEnumerable<long> buchungIds, bool isRemoving)
            => GetHelper(useUStVASecond).IsUStVAInPool(buchungIds, isRemoving);

        /// <summary>
        /// gibt zurück, ob für diese Buchung keine Änderungen in der UstVA Vorrunde mehr erlaubt sind
        /// </summary>
        /// <param name="bb"></param>
        /// <returns></returns>
        public bool IsUStVAKorrektur(BuchungBilanzBase bb)
        {
            // A zero UStVAZeitraum returns false before any date is loaded.
            if (bb.UStVAZeitraum == 0)
                return false;

            var d = BuchungBilanz.GetDatumBuchungUStVAWert(bb, out var isDatumBelegUsed);

            // When the date came from the Beleg date, the method returns false without looking up
            // submissions.
            if (isDatumBelegUsed)
                return false;

            // The cache key is the year alone, not MandantId; the first booking queried for a year
            // decides the MandantId used for the stored date.
            if (!cachedAbgabeDates.TryGetValue(d.Year, out var date))
            {
                var val = GetLetzteUStVAAbgabeDateTime(bb.MandantId, d.Year);

                if (val != DateTime.MinValue)
                    date = val;

                cachedAbgabeDates.Add(d.Year, date);
            }

            // True only when a submission date exists and the booking date is on or before it, so
            // a booking on the submission day itself also returns true.
            if (date != null && d <= date)
                return true;

            return false;
        }

        public bool CheckUStVA(IWin32Window owner, bool useUStVASecond, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal)
            => GetHelper(useUStVASecond).CheckUStVA(owner, buchungenMitOriginal);

        public bool CheckUStVA_CheckDelPool(IWin32Window owner, bool useUStVASecond)
            => GetHelper(useUStVASecond).CheckUStVA_CheckDelPool(owner);

        public void CheckUStVA_DoFirstUpdates(bool useUStVASecond)
            => GetHelper(useUStVASecond).CheckUStVA_DoFirstUpdates();

        public void CheckUStVA_DoLastUpdates(bool useUStVASecond, IEnumerable<BuchungBilanz> savedBuchungen)
            => GetHelper(useUStVASecond).CheckUStVA_DoLastUpdates(savedBuchungen);

        public void CheckUStVA_Clear(bool useUStVASecond)
            => GetHelper(useUStVASecond).CheckUStVA_Clear();

        // Steuerschlüssel laden
        //
        // Wenn mehrere Zeiträume mehrfach geladen werden sollen, dann sollte das herausgezogen
        // und zwischengespeichert werden.
        //
        public List<Steuerschluessel> CheckLoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            // None is rejected before the lock, so it is never cached.
            if (archivKz == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", nameof(archivKz));

            // Locking on the dictionary serializes concurrent callers of this cache; the other
            // caches in the class are used without a lock.
            lock (cachedSteuerschluessel)
            {
                // Whatever the loader returns, including null, is stored, and later calls hand out
                // that same list instance.
                if (!cachedSteuerschluessel.TryGetValue(archivKz, out var result))
                    cachedSteuerschluessel.Add(archivKz, result = LoadSteuerschluessel(archivKz));

                return result;
            }
        }

        // Categorien für Buchungen laden
        public Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));

            // An empty sequence throws rather than producing an empty dictionary.
            if (!kontenIds.Any())
                throw new ArgumentException("Leere Auflistung übergeben.", nameof(kontenIds));

            lock (cachedKonten)
            {
                // Worked case: the cache holds 1 and 2 and the request is 2 and 3. dictRet takes 2
                // from the cache, the hash shrinks to 3, and only 3 is passed to LoadKonten.
                var kontenIdsHash = kontenIds.ToHashSet();
                var dictRet = cachedKonten.Where(x => kontenIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                kontenIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));

                if (kontenIdsHash.Count > 0)
                {
                    // die nicht im Cache enthaltenen Konten nachladen
                    var load = LoadKonten(kontenIdsHash);

                    // Every ID the loader returns is cached, including null values; IDs it omits
                    // are not cached and are requested again next time.
                    foreach (var id in load.Keys)
                    {
                        load.TryGetValue(id, out var cat);
                        cachedKonten.Add(id, cat);
                        dictRet.Add(id, cat);
                    }
                }

                // Null accounts stay in the cache but are filtered out here, so a caller can get
                // fewer keys than it asked for.
                return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes both helpers and empties the Abgabe, Konten and Steuerschlüssel caches; the
        /// per-year activation and activation-running dictionaries are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            DisposeUStVAFirst();
            DisposeUStVASecond();

            cachedAbgabeDates.Clear();
            cachedKonten.Clear();
            cachedSteuerschluessel.Clear();
        }
        #endregion

        #region helper

        /// <summary>
        /// Copies TemporaryGuid from one instance of a booking to another with the same nonzero ID,
        /// including parts matched by ID.
        /// </summary>
        public static void TransferGuids(BuchungBilanz buchungSet, BuchungBilanz buchungFrom)
        {
            if (buchungSet == null)
                throw new ArgumentNullException(nameof(buchungSet));
            if (buchungFrom == null)
                throw new ArgumentNullException(nameof(buchungFrom));

            // nur vorhandene Buchungen mit gleicher ID setzen, ansonsten hat die Guid-Neuzuweisung im Feinal am wenigsten Konflikte
            if (buchungSet.Id == 0)
                return;
            if (buchungSet.Id != buchungFrom.Id)
                return;

            buchungSet.TemporaryGuid = buchungFrom.TemporaryGuid;

            // The source parts are copied to a list once, so that Find can search them for each
            // target part.
            var listFrom = new List<BuchungBilanzTeil>(buchungFrom.TeilbuchungenAll);

            foreach (var btSet in buchungSet.TeilbuchungenAll)
            {
                // Parts with Id 0 and parts without a matching source ID keep their own Guid.
                if (btSet.Id != 0)
                {
                    var btFrom = listFrom.Find(x => x.Id == btSet.Id);
                    if (btFrom != null)
                        btSet.TemporaryGuid = btFrom.TemporaryGuid;
                }
            }
        }

        /// <summary>
        /// Because the method is an iterator, the null check runs only when enumeration begins, not
        /// at the call.
        /// </summary>
        public static IEnumerable<KeyValuePair<Guid, BuchungBilanzBase>> GetBuchungenByGuids(IEnumerable<BuchungBilanz> buchungen, IEnumerable<Guid> guids)
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));

            // Buchungen nach Guids suchen und zurückgeben
            foreach (var buchung in buchungen)
            {
                var teilList = new List<BuchungBilanzTeil>(buchung.TeilbuchungenAll);
                // geloeschte, noch nicht gespeicherte Teilbuchungen herausnehmen, da diese per Definition nicht mehr benötigt werden
                teilList.RemoveAll(x => x.Geloescht && x.Id == 0);

                // guids is enumerated once per booking. A Guid equal to the parent's skips the
                // part search, and a Guid listed twice yields its pair twice.
                foreach (var g in guids)
                {
                    if (buchung.TemporaryGuid == g)
                        yield return new KeyValuePair<Guid, BuchungBilanzBase>(buchung.TemporaryGuid, buchung);
                    else
                    {
                        var t = teilList.Find(x => x.TemporaryGuid == g);
                        if (t != null)
                            yield return new KeyValuePair<Guid, BuchungBilanzBase>(t.TemporaryGuid, t);
                    }
                }
            }
        }
        #endregion

        #region Helperclasses

        /// <summary>
        /// One implementation per variant; GetHelper chooses between UStVAFirst and UStVASecond,
        /// and the base forwards each call without adding logic.
        /// </summary>
        protected abstract class UStVAHelper : IDisposable
        {
            protected UStVAHelper()
            {
            }

            ~UStVAHelper()
            {
                Dispose(false);
            }

            protected internal abstract bool CheckZM(IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox);
            protected internal abstract bool Check13B(IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal, bool showMsgBox);
            protected internal abstract bool IsUStVAInPool(IEnumerable<long> buchungIds, bool isRemoving);
            protected internal abstract bool CheckUStVA(IWin32Window owner, Dictionary<BuchungBilanz, (bool isOriginal, BuchungBilanz originalBuch)> buchungenMitOriginal);
            protected internal abstract bool CheckUStVA_CheckDelPool(IWin32Window owner);
            protected internal abstract void CheckUStVA_DoFirstUpdates();
            protected internal abstract void CheckUStVA_DoLastUpdates(IEnumerable<BuchungBilanz> savedBuchungen);
            protected internal abstract void CheckUStVA_Clear();

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Base cleanup does nothing; subclasses may override it.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            { }
        }
        #endregion
    }
}
