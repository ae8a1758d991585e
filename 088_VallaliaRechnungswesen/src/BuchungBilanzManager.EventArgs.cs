/*
 * Defines the event argument types that the partial BuchungBilanzManager uses around validation,
 * calculation info and loading of booking values, plus static helpers that work on loaded data.
 * BeforeLoadBuchungswerteEventArgs carries a fixed load scope (client, type, fiscal years, date
 * range, accounts) and a set of mutable filter settings. AssignFrom overlays those settings from a
 * BuchungListFilter, and the internal predicates decide whether a given booking code or value flag
 * passes the filter. SetExistingSondermeldungOSSForStorno turns an existing OSS record into its
 * reversal in place. FromReaderMonats and FromReaderKostenst take data from a DbDataReader and
 * accumulate it into lookups.dictRet, keyed first by account id and then by (year, month).
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
    {
        /// <summary>
        /// Pairs a booking with the mask field that failed validation. The constructor is internal,
        /// so only this assembly creates instances.
        /// </summary>
        public sealed class ValidationFaultyFieldEventArgs : EventArgs
        {
            internal ValidationFaultyFieldEventArgs(BuchungBilanzBase buchung, BuchungMaskeControlFields field)
            {
                // A null booking is rejected at once. The field is an enum value and needs no
                // check.
                Buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
                Field = field;
            }

            public BuchungBilanzBase Buchung { get; }
            public BuchungMaskeControlFields Field { get; }
        }

        /// <summary>
        /// Carries the scope and filter settings of a booking value load. The scope properties are
        /// fixed at construction. The filter collections and flags can be changed by handlers or by
        /// AssignFrom before the load reads them.
        /// </summary>
        public class BeforeLoadBuchungswerteEventArgs : EventArgs
        {
            /// <summary>
            /// Creates every collection up front, so the filter properties are never null and the
            /// predicates below can use Count without null checks.
            /// </summary>
            private BeforeLoadBuchungswerteEventArgs()
            {
                Buchungscodes = new List<Buchungscodes>();
                BuchungswertKennzeichen = new Dictionary<BuchungBilanzTypen, List<BuchungswertKennzeichen>>();
                KonsoMandIds = new List<long>();

                // Only these five load flags start as true. The other Load flags
                // (VorprogrammKorrekturZaehler, SondermeldungOSS, UStVAKorrekturZeitraumKorrektur)
                // keep the bool default of false.
                LoadWirtschaftsgutIds = true;
                LoadMultiBuchungVerrechnungIds = true;
                LoadUStVAMinderungen = true;
                LoadHasDokumente = true;
                LoadHasKommentare = true;
            }

            public BeforeLoadBuchungswerteEventArgs(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> wirtschaftsjahrIds, DateTime beginn, DateTime ende, IEnumerable<long> kontenIds)
                : this()
            {
                MandantId = mandantId;
                Typ = typ;
                // A null sequence becomes an empty list. The ids are copied into a new list behind
                // a read-only wrapper, so later changes to the caller's collection do not change
                // this scope.
                WirtschaftsjahrIds = new List<long>(wirtschaftsjahrIds ?? Array.Empty<long>()).AsReadOnly();
                Beginn = beginn;
                Ende = ende;
                KontenIds = new List<long>(kontenIds ?? Array.Empty<long>()).AsReadOnly();
            }

            public long MandantId { get; }
            public BuchungBilanzTypen Typ { get; }
            public ReadOnlyCollection<long> WirtschaftsjahrIds { get; }
            public DateTime Beginn { get; }
            public DateTime Ende { get; }
            public ReadOnlyCollection<long> KontenIds { get; }

            /// <summary>
            /// An empty list means no restriction by booking code; see AllowedBuchungscode.
            /// </summary>
            public List<Buchungscodes> Buchungscodes { get; }
            /// <summary>
            /// An empty dictionary, or a dictionary without an entry for the requested type, lets
            /// every flag pass; see AllowedBuchungswertKennzeichen.
            /// </summary>
            public Dictionary<BuchungBilanzTypen, List<BuchungswertKennzeichen>> BuchungswertKennzeichen { get; }

            /// <summary>
            /// When not empty, only Konsolidierung bookings whose code suffix names one of these
            /// client ids pass.
            /// </summary>
            public List<long> KonsoMandIds { get; }

            /// <summary>Display type of the load; GliederungCalculator reads and sets it. This manager sets none.</summary>
            public BuBiAnzeigeTypes BuBiAnzeige { get; set; }

            /// <summary>
            /// The query needs the booking code either when codes are filtered or when the
            /// Konsolidierung client filter is active. The latter also needs the code suffix, so
            /// SqlNeedsBuchungscodeZusatz forces this to true.
            /// </summary>
            internal bool SqlNeedsBuchungscode => Buchungscodes.Count > 0 || SqlNeedsBuchungscodeZusatz;
            internal bool SqlNeedsBuchungscodeZusatz => KonsoMandIds.Count > 0;
            /// <summary>
            /// Applies two filters in order. First, a non-empty code list must contain the code.
            /// Second, for Konsolidierung only, the client filter is checked against the "MId"
            /// values in the suffix. For example, with Buchungscodes empty and KonsoMandIds {7}, a
            /// Konsolidierung booking whose suffix yields MId ["3","7"] passes, and one yielding
            /// ["3"] does not.
            /// </summary>
            internal bool AllowedBuchungscode(Buchungscodes code, string codeZusatz)
            {
                if (Buchungscodes.Count > 0 && !Buchungscodes.Contains(code))
                {
                    return false;
                }

                if (code == Vallalia.Buchungscodes.Konsolidierung)
                {
                    // No client filter means every Konsolidierung booking that passed the code
                    // list is allowed.
                    if (KonsoMandIds.Count == 0)
                    {
                        return true;
                    }

                    // With a client filter active, a missing suffix can name no client, so the
                    // booking is excluded.
                    if (string.IsNullOrEmpty(codeZusatz))
                    {

                        return false;
                    }

                    // Each "MId" value is parsed as a long. Values that do not parse are skipped,
                    // and one matching id is enough to allow the booking.
                    var codeParams = ParseBuchungscodezusatz(codeZusatz);
                    if (codeParams.TryGetValue("MId", out var mIds))
                    {
                        foreach (var mStr in mIds)
                        {
                            if (long.TryParse(mStr, out var mId) && KonsoMandIds.Contains(mId))
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }


                // Codes other than Konsolidierung pass once they have cleared the code list check.
                return true;
            }

            /// <summary>
            /// Returns true unless a list is registered for this type and that list lacks the flag.
            /// For example, {Typ A: [K1]} allows K1 for type A, rejects K2 for type A, and allows
            /// anything for other types.
            /// </summary>
            internal bool AllowedBuchungswertKennzeichen(BuchungBilanzTypen typ, BuchungswertKennzeichen kennzeichen)
            {
                if (BuchungswertKennzeichen.Count == 0 || !BuchungswertKennzeichen.TryGetValue(typ, out var kennzeichen2))
                {
                    return true;
                }

                return kennzeichen2.Contains(kennzeichen);
            }

            public BuchungSearchDates BuchungSearchDate { get; set; }
            public (bool IsNot, IEnumerable<long> KontenIds)? OppositeKonten { get; set; }
            public bool LoadWirtschaftsgutIds { get; set; }
            public bool LoadMultiBuchungVerrechnungIds { get; set; }
            public bool LoadHasDokumente { get; set; }
            public bool LoadHasKommentare { get; set; }
            public bool LoadVorprogrammKorrekturZaehler { get; set; }

            public bool LoadUStVAMinderungen { get; set; }

            public bool LoadSondermeldungOSS { get; set; }
            public bool LoadUStVAKorrekturZeitraumKorrektur { get; set; }
            public long ListeBuchungStartNr { get; set; }
            public long ListeBuchungEndNr { get; set; }
            public long ListeBuchungResultOffset { get; set; }
            public long ListeBuchungResultCount { get; set; }
            public bool ListeBuchungDescending { get; set; }
            public BuchungListeOrderBy ListeBuchungOrderBy { get; set; }
            public bool ListeBuchungOrderByDescending { get; set; }
            public BuchungListeQuellen ListeBuchungQuellen { get; set; }
            public bool ListeBuchungOnlyWithKorrektur { get; set; }
            public bool ListeBuchungOnlyWithKommentar { get; set; }
            public bool ListeBuchungOnlyWithInfoBriefKommentar { get; set; }
            public string ListeBuchungSearchText { get; set; }
            public bool ListeBuchungSearchTextIsRegexPattern { get; set; }
            public string ListeBuchungSearchBeleg { get; set; }
            public bool ListeBuchungSearchBelegIsRegexPattern { get; set; }
            public decimal ListeBuchungSearchBetrag { get; set; }
            public BooleanDefaultable ListeBuchungSearchBetragEqual { get; set; }
            public SollHabenKennzeichen ListeBuchungSearchBetragSHKz { get; set; }
            public IEnumerable<long> ListeSteuerschluesselIds { get; set; }
            public IEnumerable<long> ListeKostenstellenIds { get; set; }
            public IEnumerable<long> ListeKostentraegerIds { get; set; }
            public bool ListeBuchungSearchDirectKontoGKonto { get; set; }
            public string ListeBuchungSearchUStIdNummer { get; set; }
            public bool? ListeBuchungSearchUStVAKorrekturen { get; set; }
            public int ListeBuchungSearchUStVAKorrekturenZeitraum { get; set; }
            public bool? ListeBuchungSearchUStVAKorrekturenStatusOriginal { get; set; }
            public int ListeBuchungSearchUStVAMinderungKz { get; set; }

            /// <summary>
            /// Overlays the filter onto these settings instead of replacing them. A null member of
            /// the filter keeps the current value, including the constructor defaults. For example,
            /// a null filter.LoadHasDokumente leaves true in place, while false overrides it.
            /// </summary>
            public void AssignFrom(BuchungListFilter filter)
            {
                if (filter is null)
                {
                    throw new ArgumentNullException(nameof(filter));
                }

                if (filter.Buchungscodes != null)
                {
                    // The list properties have no setter, so they are cleared and refilled in
                    // place. Code that already holds these list instances sees the new contents.
                    Buchungscodes.Clear();
                    Buchungscodes.AddRange(filter.Buchungscodes);
                }

                if (filter.BuchungswertKennzeichen != null)
                {
                    BuchungswertKennzeichen.Clear();
                    foreach (var item1 in filter.BuchungswertKennzeichen.Keys)
                    {
                        // Each value list is copied with ToList, so later changes to the filter's
                        // lists do not reach this dictionary.
                        BuchungswertKennzeichen.Add(item1, filter.BuchungswertKennzeichen[item1].ToList());
                    }
                }

                if (filter.KonsoMandIds != null)
                {
                    KonsoMandIds.Clear();
                    KonsoMandIds.AddRange(filter.KonsoMandIds);
                }

                // From here on, every scalar uses the same pattern: the filter value wins when it
                // is not null, otherwise the current value stays.
                BuchungSearchDate = filter.BuchungSearchDate ?? BuchungSearchDate;
                OppositeKonten = filter.OppositeKonten ?? OppositeKonten;
                LoadWirtschaftsgutIds = filter.LoadWirtschaftsgutIds ?? LoadWirtschaftsgutIds;
                LoadMultiBuchungVerrechnungIds = filter.LoadMultiBuchungVerrechnungIds ?? LoadMultiBuchungVerrechnungIds;
                LoadHasDokumente = filter.LoadHasDokumente ?? LoadHasDokumente;
                LoadHasKommentare = filter.LoadHasKommentare ?? LoadHasKommentare;
                LoadVorprogrammKorrekturZaehler = filter.LoadVorprogrammKorrekturZaehler ?? LoadVorprogrammKorrekturZaehler;
                LoadUStVAMinderungen = filter.LoadUStVAMinderungen ?? LoadUStVAMinderungen;
                LoadSondermeldungOSS = filter.LoadSondermeldungOSS ?? LoadSondermeldungOSS;
                LoadUStVAKorrekturZeitraumKorrektur = filter.LoadUStVAKorrekturZeitraumKorrektur ?? LoadUStVAKorrekturZeitraumKorrektur;
                ListeBuchungStartNr = filter.ListeBuchungStartNr ?? ListeBuchungStartNr;
                ListeBuchungEndNr = filter.ListeBuchungEndNr ?? ListeBuchungEndNr;
                ListeBuchungResultOffset = filter.ListeBuchungResultOffset ?? ListeBuchungResultOffset;
                ListeBuchungResultCount = filter.ListeBuchungResultCount ?? ListeBuchungResultCount;
                ListeBuchungDescending = filter.ListeBuchungDescending ?? ListeBuchungDescending;
                ListeBuchungOrderBy = filter.ListeBuchungOrderBy ?? ListeBuchungOrderBy;
                ListeBuchungOrderByDescending = filter.ListeBuchungOrderByDescending ?? ListeBuchungOrderByDescending;
                ListeBuchungQuellen = filter.ListeBuchungQuellen ?? ListeBuchungQuellen;
                ListeBuchungOnlyWithKorrektur = filter.ListeBuchungOnlyWithKorrektur ?? ListeBuchungOnlyWithKorrektur;
                ListeBuchungOnlyWithKommentar = filter.ListeBuchungOnlyWithKommentar ?? ListeBuchungOnlyWithKommentar;
                ListeBuchungOnlyWithInfoBriefKommentar = filter.ListeBuchungOnlyWithInfoBriefKommentar ?? ListeBuchungOnlyWithInfoBriefKommentar;
                ListeBuchungSearchText = filter.ListeBuchungSearchText ?? ListeBuchungSearchText;
                ListeBuchungSearchTextIsRegexPattern = filter.ListeBuchungSearchTextIsRegexPattern ?? ListeBuchungSearchTextIsRegexPattern;
                ListeBuchungSearchBeleg = filter.ListeBuchungSearchBeleg ?? ListeBuchungSearchBeleg;
                ListeBuchungSearchBelegIsRegexPattern = filter.ListeBuchungSearchBelegIsRegexPattern ?? ListeBuchungSearchBelegIsRegexPattern;
                ListeBuchungSearchBetrag = filter.ListeBuchungSearchBetrag ?? ListeBuchungSearchBetrag;
                ListeBuchungSearchBetragEqual = filter.ListeBuchungSearchBetragEqual ?? ListeBuchungSearchBetragEqual;
                ListeBuchungSearchBetragSHKz = filter.ListeBuchungSearchBetragSHKz ?? ListeBuchungSearchBetragSHKz;
                ListeSteuerschluesselIds = filter.ListeSteuerschluesselIds ?? ListeSteuerschluesselIds;
                ListeKostenstellenIds = filter.ListeKostenstellenIds ?? ListeKostenstellenIds;
                ListeKostentraegerIds = filter.ListeKostentraegerIds ?? ListeKostentraegerIds;
                ListeBuchungSearchDirectKontoGKonto = filter.ListeBuchungSearchDirectKontoGKonto ?? ListeBuchungSearchDirectKontoGKonto;
                ListeBuchungSearchUStIdNummer = filter.ListeBuchungSearchUStIdNummer ?? ListeBuchungSearchUStIdNummer;
                ListeBuchungSearchUStVAKorrekturen = filter.ListeBuchungSearchUStVAKorrekturen ?? ListeBuchungSearchUStVAKorrekturen;
                ListeBuchungSearchUStVAKorrekturenZeitraum = filter.ListeBuchungSearchUStVAKorrekturenZeitraum ?? ListeBuchungSearchUStVAKorrekturenZeitraum;
                ListeBuchungSearchUStVAKorrekturenStatusOriginal = filter.ListeBuchungSearchUStVAKorrekturenStatusOriginal ?? ListeBuchungSearchUStVAKorrekturenStatusOriginal;
                ListeBuchungSearchUStVAMinderungKz = filter.ListeBuchungSearchUStVAMinderungKz ?? ListeBuchungSearchUStVAMinderungKz;
            }
        }

        /// <summary>
        /// Reports the load result. The count of main bookings loaded by SQL can only be set within
        /// this assembly.
        /// </summary>
        public class AfterLoadBuchungswerteEventArgs : EventArgs
        {
            public AfterLoadBuchungswerteEventArgs() { }

            public long CountSqlLoadedHauptBuchungen { get; internal set; }
        }

        /// <summary>
        /// Reports calculation info text for a booking. IsChanging travels with the text unchanged,
        /// and the booking must not be null.
        /// </summary>
        public sealed class BerechnungInfoEventArgs : EventArgs
        {
            internal BerechnungInfoEventArgs(BuchungBilanzBase buchung, bool isChanging, string infoText)
            {
                Buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
                IsChanging = isChanging;
                InfoText = infoText;
            }

            public BuchungBilanzBase Buchung { get; }
            public bool IsChanging { get; }
            public string InfoText { get; }
        }

        /// <summary>
        /// Turns the given record into its own reversal by mutating it in place. Id is set to 0,
        /// the status becomes Storno, the record is marked as not reported, every amount changes
        /// sign and Zaehler goes up by one. For example, UmsatzNetto 100 with Zaehler 2 becomes
        /// -100 with Zaehler 3. A second call on the same object would flip the signs back.
        /// </summary>
        internal static void SetExistingSondermeldungOSSForStorno(BuchungSondermeldungOSS existing)
        {
            existing.Id = 0;
            existing.Korrekturstatus = SondermeldungOSSKorrekturstatuse.Storno;
            existing.IstGemeldet = false;
            existing.UmsatzNetto *= -1;
            existing.UrsprungslandSteuerbetrag *= -1;
            existing.UrsprungslandSkontobetrag *= -1;
            existing.UrsrpungslandSkontosteuerbetrag *= -1;
            existing.BestimmungslandSteuerbetrag *= -1;
            existing.BestimmungslandSkontobetrag *= -1;
            existing.BestimmungslandSkontosteuerbetrag *= -1;
            existing.Zaehler++;
        }

        /// <summary>
        /// Both branches fill a fresh dictionary of account values through FromReaderKontenwerte.
        /// Only when monateLiefern is set does FromReaderGetKontenwerSql also read the year and
        /// month from the reader. All of its other out values are discarded here. The results are
        /// then merged into lookups.dictRet under that (year, month).
        /// </summary>
        private static void FromReaderMonats(DbDataReader reader,
                                            ref KontenwertLoadOptions beforeLoad,
                                            ref FromReaderAssignKontowertIdLookups lookups,
                                            ref CustomKontenwertLoadDictionaryContext ctx)
        {
            // These stay 0 when monateLiefern is false, so every result is then filed under the
            // key (0, 0).
            int jahr = 0;
            int monat = 0;
            Dictionary<long, BuchungBilanzKontenwert> current;
            if (!beforeLoad.monateLiefern)
            {
                current = new Dictionary<long, BuchungBilanzKontenwert>();
                FromReaderKontenwerte(reader, ctx.bbe, beforeLoad.typ, lookups.lkIds, lookups.lSolmeRexIds, lookups.lKTrIds, current);
            }
            else
            {
                current = new Dictionary<long, BuchungBilanzKontenwert>();
                FromReaderKontenwerte(reader, ctx.bbe, beforeLoad.typ, lookups.lkIds, lookups.lSolmeRexIds, lookups.lKTrIds, current);
                long kId = default;
                decimal value = default;
                SollHabenKennzeichen sHKz = default;
                BuchungswertKennzeichen bwKzKonto = default;
                Buchungscodes bCdKt = default;
                BuchungBilanzTypen bkTyp = default;
                BuchungBilZusatzBetraege bBzBetr = default;
                string bCdKtZsTxt = default;
                BuchungKzKostenstelle bwKzKost = default;
                long bwKostKontoId = default;
                long wsgutId = default;
                FromReaderGetKontenwerSql(reader, out kId, out value, out sHKz, out bwKzKonto, out bCdKt, out bkTyp, out bBzBetr, out bCdKtZsTxt, out jahr, out monat, out bwKzKost, out bwKostKontoId, out wsgutId);
            }

            // Merges each account from this pass into the accumulated result, creating the
            // account's inner dictionary on first sight.
            foreach (var item2 in current.Keys)
            {
                if (!lookups.dictRet.TryGetValue(item2, out var value2))
                {
                    value2 = new Dictionary<(int, int), BuchungBilanzKontenwert>();
                    lookups.dictRet.Add(item2, value2);
                }

                if (!value2.TryGetValue((jahr, monat), out var value3))
                {
                    // On the first hit, the value object from current itself is stored. Later
                    // merges for the same key add onto that same instance.
                    value2.Add((jahr, monat), current[item2]);
                }
                else
                {
                    // Only these five totals are summed. Other fields of later values are not
                    // merged. For example, EB 10 already stored plus EB 5 for the same account and
                    // (year, month) gives EB 15.
                    value3.EB += current[item2].EB;
                    value3.JvzHaben += current[item2].JvzHaben;
                    value3.JvzSoll += current[item2].JvzSoll;
                    value3.UmbHaben += current[item2].UmbHaben;
                    value3.UmbSoll += current[item2].UmbSoll;
                }
            }
        }

        /// <summary>
        /// Reads one cost-center value from the reader and adds it to the account's entry for its
        /// year and month. The row is dropped when a non-empty account, cost-center or cost-unit
        /// lookup does not contain its id. A null or empty lookup imposes no restriction.
        /// </summary>
        private static void FromReaderKostenst(DbDataReader reader,
                                              ref KontenwertLoadOptions beforeLoad,
                                              ref FromReaderAssignKontowertIdLookups lookups)
        {
            long kontoId = default(long);
            long solmerexId = default;
            long trId = default;
            decimal value = default;
            SollHabenKennzeichen sHKz = default(SollHabenKennzeichen);
            KostenstellenBuchungArt bArt = default(KostenstellenBuchungArt);
            int jahr = default(int);
            int monat = default(int);
            KostenstellenBuchungManager.FromReaderGetKostenstellenwertSql(reader, ref kontoId, ref solmerexId, ref trId, ref value, ref sHKz, ref bArt, ref jahr, ref monat);
            // The account ids are checked with Contains, while the other two lookups are
            // dictionaries checked by key.
            if (lookups.lkIds != null && lookups.lkIds.Count > 0 && !lookups.lkIds.Contains(kontoId))
            {
                return;
            }

            if (lookups.lSolmeRexIds != null && lookups.lSolmeRexIds.Count > 0 && !lookups.lSolmeRexIds.ContainsKey(solmerexId))
            {
                return;
            }

            if (lookups.lKTrIds != null && lookups.lKTrIds.Count > 0 && !lookups.lKTrIds.ContainsKey(trId))
            {
                return;
            }

            if (!lookups.dictRet.TryGetValue(kontoId, out var value2))
            {
                value2 = new Dictionary<(int, int), BuchungBilanzKontenwert>();
                lookups.dictRet.Add(kontoId, value2);
            }

            // A missing (year, month) entry is created with only KontoId and Typ set, so its
            // totals start from their defaults before the value is added.
            if (!value2.TryGetValue((jahr, monat), out var value3))
            {
                value3 = new BuchungBilanzKontenwert
                {
                    KontoId = kontoId,
                    Typ = beforeLoad.typ
                };
                value2.Add((jahr, monat), value3);
            }

            // Soll adds to JvzSoll and Haben adds to JvzHaben, and any other flag adds nothing.
            // For example, Soll 50 followed by Haben 20 for the same key leaves JvzSoll 50 and
            // JvzHaben 20.
            switch (sHKz)
            {
                case SollHabenKennzeichen.Soll:
                    value3.JvzSoll += value;
                    break;
                case SollHabenKennzeichen.Haben:
                    value3.JvzHaben += value;
                    break;
            }
        }
    }
}
