/*
 * Imports the account balances of one or more subsidiary mandants into a fiscal year of a main
 * mandant, as opening-balance (EB) and year-movement (JVZ) bookings. StartImport loads the
 * subsidiaries' fiscal years and charts of accounts. CheckImportKonso then copies the needed
 * accounts into the main mandant and turns each month's subsidiary values into bookings, grouped
 * by target account. In suffix mode (ktoNrStellen set) copies get a number suffix; otherwise
 * accounts are matched by number or through archive accounts. SaveKonsolidierung matches the
 * bookings against the stored ones with the same booking code, then saves, removes and
 * recalculates. Problems are collected in Errors rather than thrown, and progress is reported
 * through StatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Import
{
    /// <summary>
    /// Meant for a single run per instance: the per-subsidiary caches are filled with
    /// Dictionary.Add, so a second StartImport on the same instance throws when it reaches a
    /// subsidiary that was already loaded.
    /// </summary>
    public class Konsolidierung : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Selects the booking code, the booking text and whether consolidation accounts
        /// (KonsoKontoId) are followed; the constructor rejects Unknown.
        /// </summary>
        public enum Modes
        {
            /// <summary>
            /// Accepted only as a default value; passing it to the constructor throws
            /// ArgumentException.
            /// </summary>
            Unknown,
            DefaultKonsolidierung,
            SimpleImportMandant
        }

        private Mandant mandant;
        private Wirtschaftsjahr wirtschaftsjahr;
        /// <summary>
        /// Subsidiaries keyed by Id; SaveKonsolidierung also uses the keys to decide which old
        /// bookings belong to this run.
        /// </summary>
        private Dictionary<long, Mandant> konsoMandanten;
        /// <summary>
        /// Counter account for JVZ bookings; the constructor requires it to be non-null and to have
        /// the JVZ account function.
        /// </summary>
        private Sachkonto jvzGKonto;
        private Sachkonto ebSachGKonto;
        private Sachkonto ebDebGKonto;
        private Sachkonto ebKredGKonto;
        /// <summary>
        /// Decides the mode of account takeover: with a value, subsidiary accounts are copied under
        /// suffixed numbers and resolved through an id map; without one, they are matched by number
        /// in the main chart or through archive accounts.
        /// </summary>
        private readonly uint? ktoNrStellen;
        /// <summary>
        /// When true, debtors and creditors are neither copied nor booked, and collective accounts
        /// are not forced into the set of importable accounts.
        /// </summary>
        private readonly bool keinePersonenkontenUebernehmen;
        /// <summary>
        /// Messages collected by SetError, each text stored once.
        /// </summary>
        private readonly List<string> errors;

        /// <summary>
        /// The three cached account lists of the main mandant are loaded lazily by their
        /// properties; reading a field directly can see null before the first property access.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, Eigenschaft Sachkonten nutzen")]
        private Sachkonten sachkonten;

        [Obsolete("Nicht direkt verwenden, Eigenschaft Debitoren nutzen")]
        private Debitoren debitoren;

        [Obsolete("Nicht direkt verwenden, Eigenschaft Kreditoren nutzen")]
        private Kreditoren kreditoren;

        /// <summary>
        /// Account lists of each subsidiary, keyed by subsidiary Id and filled in
        /// CheckImportKonsoKonten; GetImportableKonten, FindKonto and the value loop in
        /// CheckImportKonso index these directly, so they must be filled first.
        /// </summary>
        private readonly Dictionary<long, Sachkonten> sachkontenKonso;
        private readonly Dictionary<long, Debitoren> debitorenKonso;
        private readonly Dictionary<long, Kreditoren> kreditorenKonso;

        /// <summary>
        /// Tax keys by number, loaded on first use; CreateKonsolBuchung reads entry 99, and the
        /// SortedDictionary indexer throws KeyNotFoundException if that number is absent.
        /// </summary>
        [Obsolete("Nicht direkt verwenden, Eigenschaft SteuerschlusselByNr nutzen")]
        private SortedDictionary<int, Steuerschluessel> steuerschlusselByNr;

        public Konsolidierung(ManagerPool managerPool, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, IEnumerable<Mandant> konsoMandanten, Sachkonto jvzGKonto, Sachkonto ebSachGKonto, Sachkonto ebDebGKonto, Sachkonto ebKredGKonto, uint? ktoNrStellen, bool keinePersonenkontenUebernehmen, Modes mode)
        {
            // Checks run in this order: mode, then the EB debtor and creditor accounts (needed
            // only when personal accounts are taken over), then the account function of each
            // non-null counter account, and only then the null checks.
            if (mode == Modes.Unknown)
            {
                throw new ArgumentException("Unbekannten Modus angegeben.", nameof(mode));
            }
            // When personal accounts are skipped, the debtor and creditor EB accounts may be null;
            // CreateKonsolBuchung guards its comparisons with them against null.
            if (!keinePersonenkontenUebernehmen)
            {
                if (ebDebGKonto == null)
                {
                    throw new ArgumentNullException(nameof(ebDebGKonto));
                }
                if (ebKredGKonto == null)
                {
                    throw new ArgumentNullException(nameof(ebKredGKonto));
                }
            }
            (string nameGKonto, Sachkonto konto, Kontenfunktionen funktion)[] checks = 
            {
                (nameof(jvzGKonto), jvzGKonto, Kontenfunktionen.JVZ),
                (nameof(ebSachGKonto), ebSachGKonto, Kontenfunktionen.EB_Sach),
                (nameof(ebDebGKonto), ebDebGKonto, Kontenfunktionen.EB_Deb),
                (nameof(ebKredGKonto), ebKredGKonto, Kontenfunktionen.EB_Kred)
            };
            // A null account passes this loop on purpose; jvzGKonto and ebSachGKonto are then
            // rejected by their null checks below, while ebDebGKonto and ebKredGKonto were already
            // required above if needed.
            foreach (var (nameGKonto, konto, funktion) in checks)
            {
                if (konto != null && konto.Funktion != funktion)
                {
                    throw new ArgumentException($"{nameGKonto} muss als Kontenfunktion {funktion} gesetzt haben.", nameGKonto);
                }
            }

            Pool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            this.wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException(nameof(wirtschaftsjahr));
            // Duplicates are removed before keying by Id; ToDictionary still throws
            // ArgumentException if two remaining entries share an Id. An empty list gives an empty
            // map and an import that books nothing.
            this.konsoMandanten = konsoMandanten?.Distinct()?.ToDictionary(x => x.Id, x => x) ?? throw new ArgumentNullException(nameof(konsoMandanten));
            this.jvzGKonto = jvzGKonto ?? throw new ArgumentNullException(nameof(jvzGKonto));
            this.ebSachGKonto = ebSachGKonto ?? throw new ArgumentNullException(nameof(ebSachGKonto));
            this.ebDebGKonto = ebDebGKonto;
            this.ebKredGKonto = ebKredGKonto;
            this.ktoNrStellen = ktoNrStellen;
            this.keinePersonenkontenUebernehmen = keinePersonenkontenUebernehmen;
            Mode = mode;

            // The per-subsidiary caches start empty and are only ever added to by
            // CheckImportKonsoKonten.
            sachkontenKonso = new Dictionary<long, Sachkonten>();
            debitorenKonso = new Dictionary<long, Debitoren>();
            kreditorenKonso = new Dictionary<long, Kreditoren>();
            errors = new List<string>();
        }

        /// <summary>
        /// Konsolidierungsmodus, welcher bei der Erstellung gesetzt wurde.
        /// </summary>
        public Modes Mode { get; }

        /// <summary>
        /// Booking code written on every created booking and used by SaveKonsolidierung to pick
        /// which existing bookings it may match or remove.
        /// </summary>
        private Buchungscodes UseBuchungscode
        {
            get
            {
                switch (Mode)
                {
                    case Modes.DefaultKonsolidierung:
                        return Buchungscodes.Konsolidierung;
                    case Modes.SimpleImportMandant:
                        return Buchungscodes.SimpleImportMandant;
                    default:
                        throw new InvalidOperationException($"Mode {Mode} unbekannt.");
                }
            }
        }

        /// <summary>
        /// Both valid modes return the same two balance types; a new array is built on each read.
        /// </summary>
        private BuchungBilanzTypen[] UseBuchungTypenImport
        {
            get
            {
                switch (Mode)
                {
                    case Modes.DefaultKonsolidierung:
                        return new []{BuchungBilanzTypen.Konzern, BuchungBilanzTypen.SolmeRex};
                    case Modes.SimpleImportMandant:
                        return new[] { BuchungBilanzTypen.Konzern, BuchungBilanzTypen.SolmeRex };
                    default:
                        throw new InvalidOperationException($"Mode {Mode} unbekannt.");
                }
            }
        }

        /// <summary>
        /// True only in DefaultKonsolidierung, where an account's KonsoKontoId redirects its values
        /// to the consolidation account.
        /// </summary>
        private bool UseKonsoKonto => Mode == Modes.DefaultKonsolidierung;

        private ManagerPool Pool { get; set; }

        /// <summary>
        /// Loaded once through the SachkontenManager with ArchivKennzeichnen.None and then reused
        /// until Dispose.
        /// </summary>
        private SortedDictionary<int, Steuerschluessel> SteuerschlusselByNr
        {
            get
            {
                if (steuerschlusselByNr == null)
                {
                    steuerschlusselByNr = Pool.GetManager<SachkontenManager>().CheckLoadSteuerschluessel(
                        ArchivKennzeichnen.None);
                }
                return steuerschlusselByNr;
            }
        }

        /// <summary>
        /// The main mandant's general ledger accounts, loaded on first read; account assignments
        /// are loaded as well, but only when the list is not empty.
        /// </summary>
        private Sachkonten Sachkonten
        {
            get
            {
                if (sachkonten == null)
                {
                    sachkonten = LoadMandantSachkonten(Pool, mandant.Id, false);
                    if (sachkonten.Count > 0)
                    {
                        Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkonten, false);
                    }
                }
                return sachkonten;
            }
            // Used after accounts are saved, to swap in a freshly loaded list; the assignments are
            // loaded again for the new list so later lookups see them.
            set
            {
                sachkonten = value;
                if (sachkonten != null && sachkonten.Count > 0)
                {
                    Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkonten, false);
                }
            }
        }

        /// <summary>
        /// The main mandant's debtors, loaded on first read; replaced after new debtors are saved
        /// so that later lookups by number find them.
        /// </summary>
        private Debitoren Debitoren
        {
            get
            {
                if (debitoren == null)
                {
                    debitoren = LoadMandantDebitoren(Pool, mandant.Id, false);
                }
                return debitoren;
            }
            set
            {
                debitoren = value;
            }
        }

        private Kreditoren Kreditoren
        {
            get
            {
                if (kreditoren == null)
                {
                    kreditoren = LoadMandantKreditoren(Pool, mandant.Id, false);
                }
                return kreditoren;
            }
            set
            {
                kreditoren = value;
            }
        }

        /// <summary>
        /// <para>Liste der aufgetretenen Fehler beim Ausführen der Konsolidierung</para>.
        /// </summary>
        public ReadOnlyCollection<string> Errors => errors.AsReadOnly();

        /// <summary>
        /// Startet die Konsolidierung der angegebenen Mandanten und Wirtschaftsjahre.
        /// </summary>
        public void StartImport()
        {
            // Both passes work with the same list of balance types.
            var typs = UseBuchungTypenImport;

            // Fiscal years and their charts of accounts must be loaded before
            // FindKonsoWirtschaftsjahr and the month loop can look years up by date.
            foreach (var konsoMand in this.konsoMandanten.Values)
            {
                if (!konsoMand.WirtschaftsjahreLoaded)
                {
                    Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(konsoMand);
                }
                Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(konsoMand.Wirtschaftsjahre, false);
            }

            // Fills buchungen keyed by target account Id, or by archive account Id for values that
            // still need an account; archivKontenImport lists the archive ids with no account in
            // the main mandant yet.
            CheckImportKonso(typs, out var buchungen, out var archivKontenImport);

            // Only in number mode can this list be non-empty, since CheckImportKonso adds to it
            // only when ktoNrStellen has no value.
            if (archivKontenImport.Count > 0)
            {
                var skMgr = Pool.GetManager<SachkontenManager>();
                skMgr.ImportSachkontenMandant(mandant.Id, archivKontenImport);
                // Maps each archive account Id to the Id of the account now created for it in the
                // main mandant.
                var archKonten = skMgr.LoadMandantenArchivKonten(mandant.Id, false);

                // Each id here was added as a key of buchungen before it was added to the list, so
                // the indexer below finds a list.
                foreach (var archKtoId in archivKontenImport)
                {
                    // Bookings built without a target account (KontoId 0) now get the new
                    // account's Id; the dictionary key stays the archive id, and
                    // SaveKonsolidierung ignores the keys.
                    if (archKonten.TryGetValue(archKtoId, out var ktoId))
                    {
                        foreach (var buch in buchungen[archKtoId])
                        {
                            buch.KontoId = ktoId;
                        }
                    }
                    else
                    {
                        // If the import created no account for this archive id, its bookings are
                        // dropped rather than saved with KontoId 0.
                        buchungen.Remove(archKtoId);
                    }
                }
            }

            // Runs even when no booking was built; SaveKonsolidierung then returns right after its
            // status message.
            SaveKonsolidierung(typs, buchungen);
        }

        /// <summary>
        /// Ermittelt für den angegebenen Konsolidierungsmandanten das Wirtschaftsjahr, welches zum Hauptmandanten passt.
        /// </summary>
        /// <param name="konsoMandant">Der zu prüfende Konsolidierungsmandant</param>
        /// <returns>Das Wirtschaftsjahr des Konsomandanten, das "passt" oder sonst null</returns>
        private Wirtschaftsjahr FindKonsoWirtschaftsjahr(Mandant konsoMandant)
        {
            // Lookup order: the subsidiary year containing the main year's end date, then the one
            // containing its begin date, then the subsidiary's current year, then its current FiBu
            // year. Example: a subsidiary whose year ends mid-way through the main year matches on
            // the begin date. Null is possible, and callers fall back to the main year's chart or
            // to CurrentDaten.
            var konsoMandWirtschJahr = konsoMandant.FindWirtschaftsjahr(wirtschaftsjahr.Endedatum);
            if (konsoMandWirtschJahr != null)
            {
                return konsoMandWirtschJahr;
            }
            else
            {
                konsoMandWirtschJahr = konsoMandant.FindWirtschaftsjahr(wirtschaftsjahr.Beginndatum);
                if (konsoMandWirtschJahr != null)
                {
                    return konsoMandWirtschJahr;
                }
            }
            return konsoMandant.AktuellesWirtschaftsjahr ?? konsoMandant.AktuellesWirtschaftsjahrFiBu;
        }

        /// <summary>
        /// Builds the set of subsidiary account ids worth importing: accounts with postings, plus
        /// the collective debtor and creditor accounts when personal accounts are taken over, plus
        /// in DefaultKonsolidierung every consolidation account an account points to. Needs
        /// sachkontenKonso filled for this subsidiary.
        /// </summary>
        private ICollection<long> GetImportableKonten(BuchungBilanzManager bbm, Mandant konsoMandant)
        {
            // A HashSet, so the ids added below cannot create duplicates.
            var bebuchteKonten = bbm.LoadBebuchteKonten(konsoMandant.Id, -1L).ToHashSet();

            var konsoMandWirtschJahr = FindKonsoWirtschaftsjahr(konsoMandant);

            // Collective accounts are added even without postings, because debtors and creditors
            // taken over need them as their SammelKonto.
            if (!keinePersonenkontenUebernehmen)
            {
                // The subsidiary's own chart is preferred; without a year or chart, the main
                // year's chart number is used to find the collective accounts.
                if (konsoMandWirtschJahr != null && konsoMandWirtschJahr.Kontenplan != null)
                {
                    foreach (var debRef in sachkontenKonso[konsoMandant.Id].FindKontenByFunktion(
                        Kontenfunktionen.Debitoren_Sammelkonto, konsoMandWirtschJahr.Kontenplan.Nummer))
                    {
                        bebuchteKonten.Add(debRef.Id);
                    }
                    foreach (var kredRef in sachkontenKonso[konsoMandant.Id].FindKontenByFunktion(
                        Kontenfunktionen.Kreditoren_Sammelkonto, konsoMandWirtschJahr.Kontenplan.Nummer))
                    {
                        bebuchteKonten.Add(kredRef.Id);
                    }
                }
                else
                {
                    foreach (var debRef in sachkontenKonso[konsoMandant.Id].FindKontenByFunktion(
                        Kontenfunktionen.Debitoren_Sammelkonto, wirtschaftsjahr.Kontenplan.Nummer))
                    {
                        bebuchteKonten.Add(debRef.Id);
                    }
                    foreach (var kredRef in sachkontenKonso[konsoMandant.Id].FindKontenByFunktion(
                        Kontenfunktionen.Kreditoren_Sammelkonto, wirtschaftsjahr.Kontenplan.Nummer))
                    {
                        bebuchteKonten.Add(kredRef.Id);
                    }
                }
            }

            // Adds each consolidation target so that CheckImportKonsoKontenSachkonten copies it
            // too, and the KonsoKontoId redirect there can find it in the map.
            if (UseKonsoKonto)
            {
                foreach (var vonKonto in sachkontenKonso[konsoMandant.Id])
                {
                    // Account data valid at the end of the matching subsidiary year, or the
                    // current data if there is no such year or no data for that date.
                    var vonKontoDaten = konsoMandWirtschJahr != null
                        ? vonKonto.FindDaten(konsoMandWirtschJahr.Endedatum)
                        : vonKonto.CurrentDaten;
                    if (vonKontoDaten == null)
                    {
                        vonKontoDaten = vonKonto.CurrentDaten;
                    }
                    if (vonKontoDaten.KonsoKontoId > 0L && !bebuchteKonten.Contains(vonKontoDaten.KonsoKontoId))
                    {
                        bebuchteKonten.Add(vonKontoDaten.KonsoKontoId);
                    }
                }
            }
            // An empty result makes CheckImportKonsoKonten return false, and the subsidiary is
            // skipped entirely.
            return bebuchteKonten;
        }

        /// <summary>
        /// Loads one subsidiary's accounts into the caches, then copies the importable ones into
        /// the main mandant. orgIdUseKonto is created only in suffix mode and maps subsidiary
        /// account Id to (alt, neu) target accounts; it stays null in number mode, which switches
        /// FindKonto to lookup by number.
        /// </summary>
        private bool CheckImportKonsoKonten(BuchungBilanzManager bbm, Mandant konsoMandant, out Dictionary<long, (Konto alt, Konto neu)> orgIdUseKonto)
        {
            orgIdUseKonto = null;

            // Progress -1 is passed with these status messages.
            OnStatusChanged(new StatusChangedEventArgs("Konten des Mandanten " + konsoMandant.Nummer + " werden geladen...", -1));
            // Throws if this subsidiary was already loaded by this instance; konsoMandanten has
            // unique Ids, so this only happens on a second run.
            sachkontenKonso.Add(konsoMandant.Id, LoadMandantSachkonten(Pool, konsoMandant.Id, false));
            if (sachkontenKonso[konsoMandant.Id].Count > 0)
            {
                Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkontenKonso[konsoMandant.Id], false);
            }
            debitorenKonso.Add(konsoMandant.Id, LoadMandantDebitoren(Pool, konsoMandant.Id, false));
            kreditorenKonso.Add(konsoMandant.Id, LoadMandantKreditoren(Pool, konsoMandant.Id, false));

            // Must run after the caches above are filled, because it reads sachkontenKonso for
            // this subsidiary.
            var bebuchteKonten = GetImportableKonten(bbm, konsoMandant);

            // False tells CheckImportKonso to skip this subsidiary, and orgIdUseKonto stays null.
            if (bebuchteKonten.Count == 0)
            {
                return false;
            }

            OnStatusChanged(new StatusChangedEventArgs("Konten des Mandanten " + konsoMandant.Nummer + " werden übernommen...", -1));

            // Suffix mode: every copy gets the subsidiary-specific suffix on its numbers. General
            // ledger accounts go first, so that personal accounts can resolve their collective
            // accounts through the map.
            if (ktoNrStellen.HasValue)
            {
                orgIdUseKonto = new Dictionary<long, (Konto alt, Konto neu)>();
                // The suffix comes from the subsidiary and the number of digits, and is appended
                // to both account numbers and index numbers.
                var nrSuffix = Konto.GetMandantNummernSuffix(konsoMandant, ktoNrStellen.Value);

                // The map is passed by ref, but both methods only fill it and never replace it.
                CheckImportKonsoKontenSachkonten(konsoMandant, nrSuffix, bebuchteKonten, ref orgIdUseKonto);
                CheckImportKonsoKontenPersonenkonten(konsoMandant, nrSuffix, bebuchteKonten, ref orgIdUseKonto);
            }
            else
            {
                // Number mode: the importable subsidiary accounts are narrowed by the
                // SachkontenManager against the main mandant's accounts in the main chart. Only
                // what is left is imported by Id, and the main list is reloaded so that FindKonto
                // can find the new accounts by number.
                var importableSachKtos = sachkontenKonso[konsoMandant.Id].FindKontenById(bebuchteKonten);
                if (importableSachKtos.Count > 0)
                {
                    importableSachKtos = Pool.GetManager<SachkontenManager>().ImportableSachkonten(importableSachKtos.Values, Sachkonten,
                        new[] {wirtschaftsjahr.Kontenplan.Nummer});

                    if (importableSachKtos.Count > 0)
                    {
                        Pool.GetManager<SachkontenManager>().ImportSachkontenMandant(mandant.Id, konsoMandant.Id, importableSachKtos.Keys);

                        // The setter also reloads the account assignments of the new list.
                        Sachkonten = LoadMandantSachkonten(Pool, mandant.Id, true);
                    }
                }

                // An empty suffix keeps the debtor and creditor numbers unchanged; orgIdUseKonto
                // is null here, so collective accounts are resolved by number.
                CheckImportKonsoKontenPersonenkonten(konsoMandant, string.Empty, bebuchteKonten, ref orgIdUseKonto);
            }

            return true;
        }

        /// <summary>
        /// Copies the subsidiary's importable ledger accounts under suffixed numbers. It records in
        /// orgIdUseKonto, for each source Id, either an existing main account with that number or
        /// the new copy. Accounts without a usable number, or whose number fails the format or
        /// index check, are skipped with an error and get no map entry.
        /// </summary>
        private void CheckImportKonsoKontenSachkonten(Mandant konsoMandant, string nrSuffix, IEnumerable<long> bebuchteKonsoKonten, ref Dictionary<long, (Konto alt, Konto neu)> orgIdUseKonto)
        {
            var importableSachKonten = sachkontenKonso[konsoMandant.Id].FindKontenById(bebuchteKonsoKonten);

            if (importableSachKonten.Count == 0)
            {
                return;
            }

            var konsoMandWirtschJahr = FindKonsoWirtschaftsjahr(konsoMandant);

            // Works on copies keyed by source Id, so the subsidiary's cached accounts keep their
            // own numbers.
            var importConvert = Pool.GetManager<SachkontenManager>().CreateCopy(importableSachKonten.Values, true, false);

            var importableSachKontenNew = new Dictionary<long, Sachkonto>();
            var importSachKontosOrgNew = new List<(long id, Sachkonto sk)>();

            foreach (var key in importConvert.Keys)
            {
                var importConvertValue = importConvert[key];
                // The number comes from the subsidiary's chart first; an empty result or "0" falls
                // back to the number stored for the main year's chart.
                var kontonummer = konsoMandWirtschJahr != null && konsoMandWirtschJahr.Kontenplan != null ? importConvertValue.GetKontonummer(konsoMandWirtschJahr.Kontenplan.Nummer) : string.Empty;
                if (string.IsNullOrEmpty(kontonummer) || kontonummer == "0")
                {
                    kontonummer = importConvertValue.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                }
                if (string.IsNullOrEmpty(kontonummer) || kontonummer == "0")
                {
                    SetError($"Für das Konto mit der Indexnummer {importConvertValue.Nummer} des Mandanten {konsoMandant.Nummer} wurde keine Kontonummer gefunden.");
                    continue;
                }

                // Reuse: if the main chart already has the suffixed number, that account is mapped
                // and no copy is saved. A second run therefore maps to the accounts created by the
                // first.
                var existsSK = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, kontonummer + nrSuffix);
                if (existsSK != null)
                {
                    importSachKontosOrgNew.Add((key, existsSK));
                    continue;
                }

                // The suffixed number must fit the format of the main chart; example: an account
                // numbered 4400 with a suffix of 01 is checked as 440001.
                if (!SachkontoFormatNummer.CheckFormatKontonummer(wirtschaftsjahr.Kontenplan, kontonummer + nrSuffix, out var checkError))
                {
                    SetError($"Fehler beim setzen der Kontonummer für Konto {kontonummer} ({kontonummer + nrSuffix}) des Mandanten {konsoMandant.Nummer}. {checkError}");
                    continue;
                }

                // The copy keeps only the suffixed number in the main chart, belongs to the main
                // mandant, and its index number gets the same suffix.
                importConvertValue.ClearKontonummer();
                importConvertValue.SetKontonummer(wirtschaftsjahr.Kontenplan, kontonummer + nrSuffix);
                importConvertValue.Mandant = mandant;
                importConvertValue.Nummer += nrSuffix;

                // Checked after renaming, so the test covers the suffixed index number.
                if (Pool.GetManager<SachkontenManager>().ExistsSachkontoNummer(importConvertValue))
                {
                    SetError(
                        $"Konto {kontonummer} ({kontonummer + nrSuffix}) des Mandanten {konsoMandant.Nummer} konnte nicht übernommen werden. Indexnummer {importConvertValue.Nummer} wird bereits verwendet.");
                    continue;
                }
                importSachKontosOrgNew.Add((key, importConvertValue));
                importableSachKontenNew.Add(key, importConvertValue);
            }

            // New copies are saved in one batch, and the main list is reloaded so the later number
            // lookups, including those for personal accounts' collective accounts, see them.
            if (importableSachKontenNew.Count > 0)
            {
                Pool.GetManager<SachkontenManager>().SaveSachkonten(importableSachKontenNew.Values);

                Sachkonten = LoadMandantSachkonten(Pool, mandant.Id, true);
            }

            // Both parts start as the same account; FindKonto takes neu first, so without the
            // redirect below values land on the account itself.
            foreach (var (id, sk) in importSachKontosOrgNew)
            {
                orgIdUseKonto.Add(id, (sk, sk));
            }

            // Redirect: a source account whose KonsoKontoId is also mapped gets neu set to that
            // consolidation account's alt. Example: source 10 points to 20, 10 maps to A and 20
            // maps to B; afterwards 10 maps to (A, B), and values of 10 are booked on B. The alt
            // part is read, so redirects do not chain.
            if (UseKonsoKonto)
            {
                for (int i = 0; i < importSachKontosOrgNew.Count; i++)
                {
                    var (skId, importSk) = importSachKontosOrgNew[i];
                    var skKsoKonDaten = sachkontenKonso[konsoMandant.Id].FindKontoById(skId);
                    if (skKsoKonDaten != null)
                    {
                        var kontoDaten = konsoMandWirtschJahr != null
                            ? skKsoKonDaten.FindDaten(konsoMandWirtschJahr.Endedatum)
                            : skKsoKonDaten.CurrentDaten;
                        if (kontoDaten == null)
                        {
                            kontoDaten = skKsoKonDaten.CurrentDaten;
                        }
                        // A KonsoKontoId with no map entry, for example because its copy failed,
                        // leaves the account booking onto itself.
                        if (kontoDaten.KonsoKontoId != 0 && orgIdUseKonto.TryGetValue(kontoDaten.KonsoKontoId, out var konsoInOrg))
                        {
                            orgIdUseKonto[skId] = (importSk, konsoInOrg.alt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the subsidiary's importable debtors, then creditors, using the same steps for
        /// each. An existing main account with the suffixed number is reused, after its SammelKonto
        /// is repaired if that account is missing from the main ledger. Otherwise a renamed copy is
        /// saved. In suffix mode the results are finally added to orgIdUseKonto.
        /// </summary>
        private void CheckImportKonsoKontenPersonenkonten(Mandant konsoMandant, string nrSuffix, IEnumerable<long> bebuchteKonsoKonten, ref Dictionary<long, (Konto alt, Konto neu)> orgIdUseKonto)
        {
            if (keinePersonenkontenUebernehmen)
            {
                return;
            }
            // Years and charts are loaded here as well, because this can run before StartImport's
            // loop has reached this subsidiary only if called on its own; FindKonsoWirtschaftsjahr
            // below needs them.
            if (!konsoMandant.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(konsoMandant);
            }
            if (konsoMandant.Wirtschaftsjahre.Count > 0)
            {
                Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(konsoMandant.Wirtschaftsjahre, false);
            }
            var konsoMandWirtschJahr = FindKonsoWirtschaftsjahr(konsoMandant);

            // Subsidiary personal account Id to main personal account, for debtors and creditors
            // together; merged into orgIdUseKonto at the end.
            var konsoInOrgNew = new Dictionary<long, Konto>();

            // Debitoren
            var importableDebitoren = debitorenKonso[konsoMandant.Id].FindKontenById(bebuchteKonsoKonten);

            if (importableDebitoren.Count > 0)
            {
                // Copies keyed by source Id; the originals in importableDebitoren still give the
                // subsidiary's collective account below.
                var importDebitorenConvert = Pool.GetManager<PersonenkontenManager>().CreateCopy(importableDebitoren.Values);

                var importableDebitorenNew = new Dictionary<long, Debitor>();

                foreach (var key in importDebitorenConvert.Keys)
                {
                    var importDebitorenConvertValue = importDebitorenConvert[key];
                    var kontonummer = importDebitorenConvertValue.Nummer;
                    // Matched by index number plus suffix; in number mode the suffix is empty and
                    // the number is used as is.
                    var existsSK = Debitoren.FindKontoByIdxNr(kontonummer + nrSuffix);

                    if (existsSK != null)
                    {
                        konsoInOrgNew.Add(key, existsSK);
                        // An existing debtor is mapped in all cases, but saved again only if its
                        // collective account id points to no main ledger account.
                        if (existsSK.CurrentDaten.SammelKontoId > 0L)
                        {
                            // The id is cleared first. If no replacement is found below, the
                            // debtor is saved with SammelKontoId 0, and CreateKonsolBuchung then
                            // falls back to the year's collective debtor account.
                            if (Sachkonten.FindKontoById(existsSK.CurrentDaten.SammelKontoId) == null)
                            {
                                existsSK.CurrentDaten.SammelKontoId = 0L;

                                // The source collective account is the original debtor's own, else
                                // the subsidiary year's default collective debtor account.
                                Konto oldSammelKonto = null;
                                if (importableDebitoren[key].CurrentDaten.SammelKontoId != 0L)
                                {
                                    oldSammelKonto = sachkontenKonso[konsoMandant.Id].FindKontoById(importableDebitoren[key].CurrentDaten.SammelKontoId);
                                }
                                else if (konsoMandWirtschJahr != null && konsoMandWirtschJahr.SammelDebitorenId != 0L)
                                {
                                    oldSammelKonto = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandWirtschJahr.SammelDebitorenId);
                                }
                                // Suffix mode: the collective account's mapped copy (alt, not the
                                // redirect target) is used; without a map entry the id stays 0.
                                if (oldSammelKonto != null && orgIdUseKonto != null)
                                {
                                    if (orgIdUseKonto.TryGetValue(oldSammelKonto.Id, out var tuple))
                                    {
                                        oldSammelKonto = existsSK.CurrentDaten.SammelKonto = tuple.alt as Sachkonto;
                                    }
                                }
                                else if (oldSammelKonto != null && oldSammelKonto is Sachkonto skOldSammelKonto)
                                {
                                    // Number mode: the main ledger account carrying the same
                                    // number in the main chart becomes the collective account, if
                                    // there is one.
                                    var olldSammelKontoNr = skOldSammelKonto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                                    if (!string.IsNullOrEmpty(olldSammelKontoNr))
                                    {
                                        oldSammelKonto = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, olldSammelKontoNr);
                                    }
                                    if (oldSammelKonto != null)
                                    {
                                        existsSK.CurrentDaten.SammelKonto = oldSammelKonto as Sachkonto;
                                    }
                                }
                                // Added to the save list only in this repair case; unchanged
                                // existing debtors are mapped but not saved.
                                importableDebitorenNew.Add(key, existsSK);
                            }
                        }
                        continue;
                    }

                    // A new debtor is moved to the main mandant under the suffixed number before
                    // the uniqueness check, so the check covers the final number.
                    importDebitorenConvertValue.Mandant = mandant;
                    importDebitorenConvertValue.Nummer = kontonummer + nrSuffix;

                    // A debtor whose number is already taken is reported and not mapped, so its
                    // values later raise the "no matching account" error.
                    if (Pool.GetManager<PersonenkontenManager>().ExistsPersonenkontoNummer(importDebitorenConvertValue))
                    {
                        SetError(
                            $"Debitor {kontonummer} ({kontonummer + nrSuffix}) des Mandanten {konsoMandant.Nummer} konnte nicht übernommen werden. Nummer wird bereits verwendet.");
                        continue;
                    }

                    // Same resolution of the collective account as for existing debtors, applied
                    // to the fresh copy.
                    Konto oldSammelKonto2 = null;
                    if (importableDebitoren[key].CurrentDaten.SammelKontoId != 0L)
                    {
                        oldSammelKonto2 = sachkontenKonso[konsoMandant.Id].FindKontoById(importableDebitoren[key].CurrentDaten.SammelKontoId);
                    }
                    else if (konsoMandWirtschJahr != null && konsoMandWirtschJahr.SammelDebitorenId != 0L)
                    {
                        oldSammelKonto2 = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandWirtschJahr.SammelDebitorenId);
                    }

                    if (oldSammelKonto2 != null && orgIdUseKonto != null)
                    {
                        if (orgIdUseKonto.TryGetValue(oldSammelKonto2.Id, out var tuple))
                        {
                            oldSammelKonto2 = importDebitorenConvertValue.CurrentDaten.SammelKonto = tuple.alt as Sachkonto;
                        }
                    }
                    else if (oldSammelKonto2 != null && oldSammelKonto2 is Sachkonto skOldSammelKonto2)
                    {
                        var olldSammelKontoNr = skOldSammelKonto2.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(olldSammelKontoNr))
                        {
                            oldSammelKonto2 = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, olldSammelKontoNr);
                        }
                        if (oldSammelKonto2 != null)
                        {
                            importDebitorenConvertValue.CurrentDaten.SammelKonto = oldSammelKonto2 as Sachkonto;
                        }
                    }
                    // Mapped and queued for one batch save.
                    konsoInOrgNew.Add(key, importDebitorenConvertValue);
                    importableDebitorenNew.Add(key, importDebitorenConvertValue);
                }

                // The main debtor list is reloaded so FindKonto's number lookups in number mode
                // see the new debtors.
                if (importableDebitorenNew.Count > 0)
                {
                    Pool.GetManager<PersonenkontenManager>().SavePersonenkonten(importableDebitorenNew.Values);

                    Debitoren = LoadMandantDebitoren(Pool, mandant.Id, true);
                }
            }

            // Kreditoren
            var importableKreditoren = kreditorenKonso[konsoMandant.Id].FindKontenById(bebuchteKonsoKonten);
            // Creditors repeat the debtor steps, using the subsidiary year's default collective
            // creditor account as the fallback.
            if (importableKreditoren.Count > 0)
            {
                var importKreditorenConvert = Pool.GetManager<PersonenkontenManager>().CreateCopy(importableKreditoren.Values);

                var importableKreditorenNew = new Dictionary<long, Kreditor>();

                foreach (var key in importKreditorenConvert.Keys)
                {
                    var importKreditorenConvertValue = importKreditorenConvert[key];
                    var kontonummer = importKreditorenConvertValue.Nummer;
                    var existsSK = Kreditoren.FindKontoByIdxNr(kontonummer + nrSuffix);

                    if (existsSK != null)
                    {
                        konsoInOrgNew.Add(key, existsSK);
                        if (existsSK.CurrentDaten.SammelKontoId > 0L)
                        {
                            if (Sachkonten.FindKontoById(existsSK.CurrentDaten.SammelKontoId) == null)
                            {
                                existsSK.CurrentDaten.SammelKontoId = 0L;
                                Konto oldSammelKonto = null;
                                if (importableKreditoren[key].CurrentDaten.SammelKontoId != 0L)
                                {
                                    oldSammelKonto = sachkontenKonso[konsoMandant.Id]
                                        .FindKontoById(importableKreditoren[key].CurrentDaten.SammelKontoId);
                                }
                                else if (konsoMandWirtschJahr != null &&
                                         konsoMandWirtschJahr.SammelKreditorenId != 0L)
                                {
                                    oldSammelKonto = sachkontenKonso[konsoMandant.Id]
                                        .FindKontoById(konsoMandWirtschJahr.SammelKreditorenId);
                                }

                                if (oldSammelKonto != null && orgIdUseKonto != null)
                                {
                                    if (orgIdUseKonto.TryGetValue(oldSammelKonto.Id, out var tuple))
                                    {
                                        oldSammelKonto = existsSK.CurrentDaten.SammelKonto = tuple.alt as Sachkonto;
                                    }
                                }
                                else if (oldSammelKonto != null && oldSammelKonto is Sachkonto oldSm)
                                {
                                    var olldSammelKontoNr = oldSm.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                                    if (!string.IsNullOrEmpty(olldSammelKontoNr))
                                    {
                                        oldSammelKonto = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer,
                                            olldSammelKontoNr);
                                    }

                                    if (oldSammelKonto != null)
                                    {
                                        existsSK.CurrentDaten.SammelKonto = oldSammelKonto as Sachkonto;
                                    }
                                }
                                importableKreditorenNew.Add(key, existsSK);
                            }
                        }

                        continue;
                    }

                    importKreditorenConvertValue.Mandant = mandant;
                    importKreditorenConvertValue.Nummer = kontonummer + nrSuffix;

                    if (Pool.GetManager<PersonenkontenManager>().ExistsPersonenkontoNummer(importKreditorenConvertValue))
                    {
                        SetError(
                            $"Kreditor {kontonummer} ({kontonummer + nrSuffix}) des Mandanten {konsoMandant.Nummer} konnte nicht übernommen werden. Nummer wird bereits verwendet.");
                        continue;
                    }

                    Konto oldSammelKonto3 = null;
                    if (importableKreditoren[key].CurrentDaten.SammelKontoId != 0L)
                    {
                        oldSammelKonto3 = sachkontenKonso[konsoMandant.Id].FindKontoById(importableKreditoren[key].CurrentDaten.SammelKontoId);
                    }
                    else if (konsoMandWirtschJahr != null && konsoMandWirtschJahr.SammelKreditorenId != 0L)
                    {
                        oldSammelKonto3 = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandWirtschJahr.SammelKreditorenId);
                    }
                    if (oldSammelKonto3 != null && orgIdUseKonto != null)
                    {
                        if (orgIdUseKonto.TryGetValue(oldSammelKonto3.Id, out var tuple))
                        {
                            oldSammelKonto3 = importKreditorenConvertValue.CurrentDaten.SammelKonto = tuple.alt as Sachkonto;
                        }
                    }
                    else if (oldSammelKonto3 != null && oldSammelKonto3 is Sachkonto skOldSouceSammelKonto)
                    {
                        var olldSammelKontoNr = skOldSouceSammelKonto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(olldSammelKontoNr))
                        {
                            oldSammelKonto3 = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, olldSammelKontoNr);
                        }

                        if (oldSammelKonto3 != null)
                        {
                            importKreditorenConvertValue.CurrentDaten.SammelKonto = oldSammelKonto3 as Sachkonto;
                        }
                    }
                    konsoInOrgNew.Add(key, importKreditorenConvertValue);
                    importableKreditorenNew.Add(key, importKreditorenConvertValue);
                }

                if (importableKreditorenNew.Count > 0)
                {
                    Pool.GetManager<PersonenkontenManager>().SavePersonenkonten(importableKreditorenNew.Values);

                    Kreditoren = LoadMandantKreditoren(Pool, mandant.Id, true);
                }
            }

            // In number mode the map is null and these results are only used through the reloaded
            // lists; in suffix mode each personal account maps to itself.
            if (orgIdUseKonto != null)
            {
                foreach (var konsoKtoDaten in konsoInOrgNew.Keys)
                {
                    orgIdUseKonto.Add(konsoKtoDaten, (konsoInOrgNew[konsoKtoDaten], konsoInOrgNew[konsoKtoDaten]));
                }
            }
        }

        /// <summary>
        /// Builds the import bookings: for each subsidiary with importable accounts, each balance
        /// type the main year closes, and each month of the main year, loads the subsidiary's
        /// values and turns each into bookings on the resolved main account. Unresolvable values
        /// add errors.
        /// </summary>
        private void CheckImportKonso(BuchungBilanzTypen[] checkTyps
            , out Dictionary<long, List<BuchungBilanz>> buchungen
            , out List<long> archivKontenImport)
        {
            // While loading values, asks the loader to include every booking code except NotSet.
            void beforeLoadBuchungswerte(object os, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs oe)
            {
                foreach (Buchungscodes code in Enum.GetValues(typeof(Buchungscodes)))
                {
                    if (code != Buchungscodes.NotSet)
                    {
                        oe.Buchungscodes.Add(code);
                    }
                }
            }

            buchungen = new Dictionary<long, List<BuchungBilanz>>();
            archivKontenImport = new List<long>();
            // Balance types the main year closes; checkTyps entries not in it are skipped.
            var startJahreAB = new List<BuchungBilanzTypen>(wirtschaftsjahr.AbschlussBilanz);

            // Number mode only: main accounts by archive account Id, the first account listed for
            // an id being kept.
            var importSachKonten = new Dictionary<long, Sachkonto>();
            if (!ktoNrStellen.HasValue)
            {
                foreach (var item in Sachkonten)
                {
                    if (item.ArchivKontoId > 0 && !importSachKonten.ContainsKey(item.ArchivKontoId))
                    {
                        importSachKonten.Add(item.ArchivKontoId, item);
                    }
                }
            }

            // The manager is disposed by using, and the handler is detached in finally even if
            // loading throws.
            using (var bbm = new BuchungBilanzManager(Pool))
            {
                bbm.BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
                try
                {
                    // One (journal date, booking date) pair per month of the main fiscal year.
                    var wjMonate = wirtschaftsjahr.GetMonate().Select(x => (x.Item1, x.Item2)).ToList();
                    foreach (var konsoMand in konsoMandanten.Values)
                    {
                        // Also copies this subsidiary's accounts into the main mandant before its
                        // values are read.
                        if (CheckImportKonsoKonten(bbm, konsoMand, out var orgIdUseKonto))
                        {
                            foreach (var t in checkTyps)
                            {
                                if (startJahreAB.Contains(t))
                                {
                                    OnStatusChanged(new StatusChangedEventArgs($"Kontenwerte {t}"
                                                                               + $" des Mandanten {konsoMand.Nummer} werden geladen/geprüft..."));

                                    foreach (var (journalDate, buchDate) in wjMonate)
                                    {
                                        var checkJournalDate = journalDate;
                                        var checkBuchDate = buchDate;

                                        var checkTyp = t;

                                        // The subsidiary year is looked up by booking date, then
                                        // journal date; months with no subsidiary year are
                                        // skipped.
                                        var monatWj = konsoMand.FindWirtschaftsjahr(checkBuchDate) ?? konsoMand.FindWirtschaftsjahr(checkJournalDate);

                                        if (monatWj == null)
                                        {
                                            continue;
                                        }
                                        // A subsidiary year with a single balance type supplies
                                        // that type's values. If the main year also closes that
                                        // type and it differs from t, the month is left to the
                                        // pass for that type, so it is not loaded twice. Example:
                                        // the main year closes Konzern and SolmeRex and the subsidiary
                                        // year only SolmeRex; the Konzern pass skips the month and the
                                        // SolmeRex pass loads it. A single type the main year does not
                                        // close is loaded under every t.
                                        if (monatWj.AbschlussBilanz.Length == 1)
                                        {
                                            checkTyp = monatWj.AbschlussBilanz[0];
                                            if (startJahreAB.Contains(checkTyp) && t != checkTyp)
                                            {
                                                continue;
                                            }
                                        }

                                        // Loaded under checkTyp, which may be the subsidiary
                                        // year's single type; the bookings built from these values
                                        // still carry the pass type t.
                                        var konsoWerteMonth = bbm.LoadKontenwerte(Array.Empty<long>(), konsoMand.Id,
                                            checkJournalDate, checkBuchDate, checkTyp);
                                        foreach (var mandKontoWert in konsoWerteMonth.Values)
                                        {
                                            // The value's account is looked up among ledger
                                            // accounts, then debtors, then creditors; values of
                                            // personal accounts are dropped when personal accounts
                                            // are skipped.
                                            var konsoMandKonto = sachkontenKonso[konsoMand.Id].FindKontoById(mandKontoWert.KontoId);

                                            if (konsoMandKonto == null)
                                            {
                                                if (keinePersonenkontenUebernehmen)
                                                {
                                                    continue;
                                                }
                                                konsoMandKonto = debitorenKonso[konsoMand.Id].FindKontoById(mandKontoWert.KontoId);
                                                if (konsoMandKonto == null)
                                                {
                                                    konsoMandKonto = kreditorenKonso[konsoMand.Id].FindKontoById(mandKontoWert.KontoId);
                                                }
                                                if (konsoMandKonto == null)
                                                {
                                                    continue;
                                                }
                                            }

                                            // In suffix mode this uses only orgIdUseKonto; in
                                            // number mode it may return an archive account id
                                            // instead of an account.
                                            FindKonto(konsoMand, konsoMandKonto, orgIdUseKonto, out var useArchivKontoId, out var useKonto);

                                            // Number mode with an archive id: bookings go to the
                                            // main account with that archive id, or with no
                                            // account (KontoId 0), the archive then being queued
                                            // for StartImport to import.
                                            if (!ktoNrStellen.HasValue && useArchivKontoId > 0L)
                                            {
                                                if (!buchungen.TryGetValue(useArchivKontoId, out var archBuchungListe))
                                                {
                                                    buchungen.Add(useArchivKontoId,
                                                        archBuchungListe = new List<BuchungBilanz>());
                                                }
                                                if (!importSachKonten.TryGetValue(useArchivKontoId, out var skAkt))
                                                {
                                                    if (!archivKontenImport.Contains(useArchivKontoId))
                                                    {
                                                        archivKontenImport.Add(useArchivKontoId);
                                                    }

                                                    archBuchungListe.AddRange(CreateKonsolBuchung(konsoMand, mandKontoWert, null,
                                                        t, checkBuchDate, checkJournalDate));
                                                }
                                                else
                                                {
                                                    archBuchungListe.AddRange(CreateKonsolBuchung(konsoMand, mandKontoWert, skAkt,
                                                        t, checkBuchDate, checkJournalDate));
                                                }
                                                continue;
                                            }

                                            // A resolved account collects its bookings under its
                                            // own Id; values from several subsidiaries can share
                                            // one list.
                                            if (useKonto != null)
                                            {
                                                if (!buchungen.TryGetValue(useKonto.Id, out var buchungsListe))
                                                {
                                                    buchungen.Add(useKonto.Id,
                                                        buchungsListe = new List<BuchungBilanz>());
                                                }

                                                buchungsListe.AddRange(CreateKonsolBuchung(konsoMand, mandKontoWert, useKonto,
                                                    t, checkBuchDate, checkJournalDate));
                                                continue;
                                            }

                                            // Unresolved ledger account: the error names its
                                            // number in the main chart, else in the subsidiary
                                            // chart, else its index number.
                                            if (konsoMandKonto is Sachkonto skKonsoMandKonto)
                                            {
                                                var konsoMandKtoNr =
                                                    skKonsoMandKonto.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                                                if (string.IsNullOrEmpty(konsoMandKtoNr))
                                                {
                                                    var konsoMandWirtschJahr = FindKonsoWirtschaftsjahr(konsoMand);
                                                    konsoMandKtoNr = konsoMandWirtschJahr != null && konsoMandWirtschJahr.Kontenplan != null
                                                        ? skKonsoMandKonto.GetKontonummer(konsoMandWirtschJahr.Kontenplan.Nummer)
                                                        : string.Empty;
                                                }
                                                if (!string.IsNullOrEmpty(konsoMandKtoNr))
                                                {
                                                    SetError(
                                                        $"Für das Sachkonto {konsoMandKtoNr} des Mandanten {konsoMand.Nummer} wurde beim Hauptmandanten kein passendes Konto ermittelt.");
                                                }
                                                else
                                                {
                                                    SetError(
                                                        $"Für das Sachkonto mit der Indexnummer {konsoMandKonto.Nummer} des Mandanten {konsoMand.Nummer} wurde beim Hauptmandanten kein passendes Konto ermittelt.");
                                                }
                                                continue;
                                            }

                                            // Unresolved personal account: the error names the
                                            // account type through its descriptive text.
                                            var kontotypConverter = new DescriptiveEnumConverter(typeof(KontenTypen));
                                            SetError(
                                                $"Für den {kontotypConverter.ConvertToString(konsoMandKonto.Typ)} {konsoMandKonto.Nummer} des Mandanten {konsoMand.Nummer} wurde beim Hauptmandanten kein passendes Konto ermittelt.");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    bbm.BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
                }
            }
        }

        /// <summary>
        /// Resolves the main account for a subsidiary account. With a map (suffix mode) it returns
        /// neu, else alt, or nothing. Without a map it returns either a main account found by
        /// number, or only an archive account Id (useArchivKontoId), or neither.
        /// </summary>
        private void FindKonto(Mandant konsoMandant,
                               Konto konsoMandKonto,
                               Dictionary<long, (Konto alt, Konto neu)> orgIdUseKonto,
                               out long useArchivKontoId,
                               out Konto useKonto)
        {
            useArchivKontoId = 0;
            useKonto = null;
            // In suffix mode, an account missing from the map yields neither output, and the
            // caller reports an error.
            if (orgIdUseKonto != null)
            {
                if (orgIdUseKonto.ContainsKey(konsoMandKonto.Id))
                {
                    useKonto = orgIdUseKonto[konsoMandKonto.Id].neu ?? orgIdUseKonto[konsoMandKonto.Id].alt;
                }
                return;
            }

            if (konsoMandKonto is Sachkonto konsoMandSk)
            {
                // Account data is taken at the main year's end date, else the current data.
                var konsoMandSKDaten = konsoMandSk.FindDaten(wirtschaftsjahr.Endedatum) ?? konsoMandSk.CurrentDaten;

                var useSk = default(Sachkonto);

                // Order for ledger accounts: the consolidation account's number
                // (DefaultKonsolidierung only), then the account's own number, then its main
                // account's number, each looked up in the main chart.
                if (UseKonsoKonto && konsoMandSKDaten.KonsoKontoId > 0L)
                {
                    var konsoSk = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandSKDaten.KonsoKontoId);
                    if (konsoSk != null)
                    {
                        var uskNr = konsoSk.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(uskNr))
                        {
                            useSk = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, uskNr);
                        }
                    }
                }

                if (useSk == null)
                {
                    var konsoMandSkNr = konsoMandSk.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                    if (!string.IsNullOrEmpty(konsoMandSkNr))
                    {
                        useSk = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, konsoMandSkNr);
                    }
                }

                // HauptKontoId is only tried when the first lookups failed and the id is positive.
                if (useSk == null && konsoMandSKDaten.HauptKontoId > 0)
                {
                    var mainSk = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandSKDaten.HauptKontoId);
                    if (mainSk != null)
                    {
                        var mandSkNr = mainSk.GetKontonummer(wirtschaftsjahr.Kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(mandSkNr))
                        {
                            useSk = Sachkonten.FindKontoByPlan(wirtschaftsjahr.Kontenplan.Nummer, mandSkNr);
                        }
                    }
                }
                if (useSk != null)
                {
                    useKonto = useSk;
                    return;
                }

                // With no match by number, the account's own archive id wins over its
                // consolidation account's archive id.
                if (konsoMandSk.ArchivKontoId > 0L)
                {
                    useArchivKontoId = konsoMandSk.ArchivKontoId;
                    return;
                }

                if (UseKonsoKonto && konsoMandSKDaten.KonsoKontoId > 0L)
                {
                    var konsoSk = sachkontenKonso[konsoMandant.Id].FindKontoById(konsoMandSKDaten.KonsoKontoId);
                    if (konsoSk != null && konsoSk.ArchivKontoId > 0L)
                    {
                        useArchivKontoId = konsoSk.ArchivKontoId;
                        return;
                    }
                }
                return;
            }

            // Personal accounts are matched by unchanged index number, as this path only runs in
            // number mode.
            if (konsoMandKonto is Personenkonto konsoMandPk)
            {
                if (konsoMandKonto.Typ == KontenTypen.Debitoren)
                {
                    var usePk = Debitoren.FindKontoByIdxNr(konsoMandPk.Nummer);
                    if (usePk != null)
                    {
                        useKonto = usePk;
                        return;
                    }
                }
                else if (konsoMandKonto.Typ == KontenTypen.Kreditoren)
                {
                    var usePk = Kreditoren.FindKontoByIdxNr(konsoMandPk.Nummer);
                    if (usePk != null)
                    {
                        useKonto = usePk;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Saves the bookings per balance type. Each import is matched with a stored booking of the
        /// same code, first including the amount and then ignoring it; a match keeps its Id and
        /// number. Stored bookings left unmatched that belong to this run's subsidiaries are
        /// removed. Saved and removed bookings are then recalculated.
        /// </summary>
        private void SaveKonsolidierung(BuchungBilanzTypen[] typs, Dictionary<long, List<BuchungBilanz>> buchungen)
        {
            // Restricts loading to this mode's booking code, so bookings with other codes are
            // never matched or removed.
            void beforeLoadBuchungswerte(object sender, BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs e)
            {
                e.Buchungscodes.Add(UseBuchungscode);
            }

            // Raised before the empty check, so the message appears even when nothing is saved.
            OnStatusChanged(new StatusChangedEventArgs("Kontenwerte werden gespeichert..."));

            var saveBuchungen = new List<BuchungBilanz>();
            var removeBuchungen = new List<BuchungBilanz>();

            // With no bookings, nothing is removed either: stored bookings of earlier runs stay
            // when no values were found.
            if (buchungen.Count == 0)
            {
                return;
            }

            using (var bbm = new BuchungBilanzManager(Pool))
            {
                bbm.BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
                try
                {
                    foreach (var typ in typs)
                    {
                        // Existing EB and JVZ bookings of the main mandant and year for this type,
                        // filtered again on the booking code.
                        var existingBuchungen = bbm.LoadBuchungenBilanz(mandant.Id, wirtschaftsjahr.Id, typ,
                            new[] { BuchungswertKennzeichen.EB_Wert, BuchungswertKennzeichen.JVZ_AnfangBeiObjektbeginn }
                        ).Values.Where(x => x.Buchungscode == UseBuchungscode).ToList();
                        // Yields the same objects held in buchungen, so the Ids and numbers set
                        // below go to those objects.
                        foreach (var import in EnumerateBuchungen(typ, buchungen))
                        {
                            // Exact match first; the second search drops only the amount, so a
                            // changed balance updates the stored booking instead of adding a new
                            // one.
                            var item = existingBuchungen.Find(item => item.Buchungscode == import.Buchungscode
                                                                      && item.BuchungscodeZusatz == import.BuchungscodeZusatz
                                                                      && item.Betrag == import.Betrag
                                                                      && item.KontoId == import.KontoId
                                                                      && item.GKontoId == import.GKontoId
                                                                      && item.SammelKontoId == import.SammelKontoId
                                                                      && item.SammelGKontoId == import.SammelGKontoId
                                                                      && item.Belegdatum == import.Belegdatum && item.SollHaben == import.SollHaben
                                                                      && item.Typ == import.Typ
                                                                      && item.BetragTyp == import.BetragTyp
                                                                      && item.SteuerschluesselId == import.SteuerschluesselId);
                            if (item == null)
                            {
                                item = existingBuchungen.Find(item => item.Buchungscode == import.Buchungscode
                                                                      && item.BuchungscodeZusatz == import.BuchungscodeZusatz
                                                                      && item.KontoId == import.KontoId
                                                                      && item.GKontoId == import.GKontoId
                                                                      && item.SammelKontoId == import.SammelKontoId
                                                                      && item.SammelGKontoId == import.SammelGKontoId
                                                                      && item.Belegdatum == import.Belegdatum && item.SollHaben == import.SollHaben
                                                                      && item.Typ == import.Typ
                                                                      && item.BetragTyp == import.BetragTyp
                                                                      && item.SteuerschluesselId == import.SteuerschluesselId);
                            }
                            // A matched booking is removed from the candidates, so no stored
                            // booking can be matched by two imports.
                            if (item != null)
                            {
                                existingBuchungen.Remove(item);
                                import.Id = item.Id;
                                import.Nummer = item.Nummer;
                                import.ErstelltVonFirmaId = item.ErstelltVonFirmaId;
                                import.Changed = !BuchungBilanz.BaseObjectEquals(import, item);
                            }
                            // Added whether matched or not; the ChangedDatas filter below decides
                            // what is written.
                            saveBuchungen.Add(import);
                        }
                        // Leftovers are removed when their extra code has no MId entry, or when an
                        // MId names a subsidiary of this run. Example: a leftover with [MId:5] is
                        // removed if subsidiary 5 is in this run and kept otherwise.
                        foreach (var item in existingBuchungen)
                        {
                            var mId = BuchungBilanzBaseManager.ParseBuchungscodezusatz(item.BuchungscodeZusatz);
                            var saveItem = true;
                            if (mId.TryGetValue("MId", out var mIds))
                            {
                                saveItem = mIds.Any(s => long.TryParse(s, out long value) && konsoMandanten.ContainsKey(value));
                            }
                            if (saveItem)
                            {
                                removeBuchungen.Add(item);
                            }
                        }
                    }
                }
                finally
                {
                    bbm.BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
                }

                // Removed and saved bookings are both recalculated after the loader handler is
                // detached.
                var toRecalculation = new List<BuchungBilanz>();

                if (removeBuchungen.Count > 0)
                {
                    bbm.RemoveBuchungBilanz(removeBuchungen);
                    toRecalculation.AddRange(removeBuchungen);
                }

                if (saveBuchungen.Count > 0)
                {
                    // Keeps only imports whose ChangedDatas is set; matched ones had Changed set
                    // from comparing them with their stored booking.
                    saveBuchungen.RemoveAll(item => !item.ChangedDatas);
                    if (saveBuchungen.Count > 0)
                    {
                        bbm.SaveBuchungBilanz(saveBuchungen);
                        toRecalculation.AddRange(saveBuchungen);
                    }
                }

                if (toRecalculation.Count > 0)
                {
                    bbm.CheckDoCalculation(toRecalculation);
                }
            }

            // Only DefaultKonsolidierung records the settings used (suffix digits and personal
            // account option) on the fiscal year.
            if (Mode == Modes.DefaultKonsolidierung)
            {
                var konsoImportStatus = Wirtschaftsjahr.CreateKonsoImportStatus(ktoNrStellen, keinePersonenkontenUebernehmen);

                if (Pool.GetManager<WirtschaftsjahrManager>().LoadList(new [] { wirtschaftsjahr.Id })
                    .TryGetValue(wirtschaftsjahr.Id, out var dbWirtschaftsjahr))
                {
                    dbWirtschaftsjahr.KonsoImportStatus = konsoImportStatus;
                    if (dbWirtschaftsjahr.Changed)
                    {
                        Pool.GetManager<WirtschaftsjahrManager>().UpdateExisting(dbWirtschaftsjahr);
                        dbWirtschaftsjahr.Changed = false;
                    }
                    // The status is copied onto the caller's fiscal year object without changing
                    // its Changed flag, since the stored row was already updated.
                    var origWjChng = wirtschaftsjahr.Changed;
                    wirtschaftsjahr.KonsoImportStatus = konsoImportStatus;
                    wirtschaftsjahr.Changed = origWjChng;
                }
            }
        }

        /// <summary>
        /// Enumeriert die Liste aller angegebenen Buchungen und gibt nur Buchungen des angegebenen Typs zurück.
        /// </summary>
        /// <param name="typ">Gesuchter Typ der Buchung</param>
        /// <param name="buchungen"><para>Liste der Buchungen</para></param>
        /// <returns>Liste der Buchungen vom angegebenen Typ</returns>
        private static IEnumerable<BuchungBilanz> EnumerateBuchungen(BuchungBilanzTypen typ, Dictionary<long, List<BuchungBilanz>> buchungen)
        {
            // Lazy: filtering happens as the caller enumerates, over the live lists in buchungen.
            if (buchungen.Count == 0)
            {
                yield break;
            }
            foreach (var l in buchungen.Values)
            {
                foreach (var buch in l)
                {
                    if (buch.Typ == typ)
                    {
                        yield return buch;
                    }
                }
            }
        }

        /// <summary>
        /// Erstellt aus dem angegebenen Bilanzwert eine Buchung.
        /// <para>Der Bilanzwert wird als JVZ-Buchung und falls ein EB-Wert vorliegt auch als EB-Buchung ausgewiesen.</para>
        /// </summary>
        /// <param name="srcMand">Der zu importierende Mandant</param>
        /// <param name="srcWert">Der Konstenwert</param>
        /// <param name="destKonto">Das Importkonto</param>
        /// <param name="typ">Der Typ des auszuwertenden Stammdatensatzes</param>
        /// <param name="jvzBelegdatum">Das Datum für den JVZ-Datensatz</param>
        /// <param name="ebBelegdatum">Das Datum für den EB-Datensatz</param>
        /// <returns>Die Liste der zu übernehmenden Konsolidierungsbuchungen</returns>
        private IEnumerable<BuchungBilanz> CreateKonsolBuchung(Mandant srcMand, BuchungBilanzKontenwert srcWert,
            Konto destKonto, BuchungBilanzTypen typ, DateTime jvzBelegdatum, DateTime ebBelegdatum)
        {
            // Sachkonten Debitoren und Kreditoren komplett ignorieren
            if (!keinePersonenkontenUebernehmen && destKonto is Sachkonto skDest && (skDest.Funktion == Kontenfunktionen.Debitoren_Sammelkonto || skDest.Funktion == Kontenfunktionen.Kreditoren_Sammelkonto))
            {
                // The values reach the main mandant through the individual debtors and creditors,
                // so bookings on the collective accounts would count them twice.
                yield break;
            }

            // The extra code records the subsidiary Id and source account Id; SaveKonsolidierung
            // reads the MId part to decide what a run may remove. Tax key number 99 is used for
            // every booking.
            var buchung = new BuchungBilanz
            {
                MandantId = mandant.Id,
                WirtschaftsjahrId = wirtschaftsjahr.Id,
                KontoId = destKonto?.Id ?? 0L,
                Typ = typ,
                Ueberleitungsart = BuchungUeberleitungsarten.Stammdaten,
                SteuerschluesselId = SteuerschlusselByNr[99].Id,
                Buchungscode = UseBuchungscode,
                BuchungscodeZusatz = $"[MId:{srcMand.Id}] [KontoId:{srcWert.KontoId}]",
                Zusatztext = Mode switch {
                    Modes.DefaultKonsolidierung => $"Ü - KonsoMand: {srcMand.Nummer}",
                    Modes.SimpleImportMandant => $"Ü - Mand: {srcMand.Nummer}",
                    _ => throw new InvalidOperationException($"Mode {Mode} unbekannt.")},
                Belegnummer = string.Empty,
                Belegnummer2 = string.Empty,
                IdNummerBinnenmarkt = string.Empty,
                SbExport = false
            };

            // The EB counter account is the ledger account unless the target is a debtor or
            // creditor; a null target gives KontoId 0 and the ledger counter account.
            var ebGKonto = ebSachGKonto;
            // A debtor's own collective account is preferred, else the main year's default
            // collective debtor account.
            if (destKonto is Personenkonto pk && pk.Typ == KontenTypen.Debitoren)
            {
                ebGKonto = ebDebGKonto;
                if (pk.CurrentDaten.SammelKontoId > 0)
                {
                    buchung.SammelKontoId = pk.CurrentDaten.SammelKontoId;
                }
                else
                {
                    buchung.SammelKontoId = wirtschaftsjahr.SammelDebitorenId;
                }
            }
            else if (destKonto is Personenkonto pk2 && pk2.Typ == KontenTypen.Kreditoren)
            {
                ebGKonto = ebKredGKonto;
                if (pk2.CurrentDaten.SammelKontoId > 0L)
                {
                    buchung.SammelKontoId = pk2.CurrentDaten.SammelKontoId;
                }
                else
                {
                    buchung.SammelKontoId = wirtschaftsjahr.SammelKreditorenId;
                }
            }

            // The JVZ amount is the year's movement, Saldo minus EB. Example: Saldo 1500 and EB
            // 1000 give JVZ 500 Soll and EB 1000 Soll; Saldo 200 and EB 1000 give JVZ 800 Haben.
            var eb = srcWert.Saldo - srcWert.EB;
            // No JVZ booking is made for a zero movement or when the target is the JVZ counter
            // account itself.
            if (eb != decimal.Zero && buchung.KontoId != jvzGKonto.Id)
            {
                var jvzBuchung = (BuchungBilanz) buchung.Clone();
                jvzBuchung.Belegdatum = jvzBelegdatum;
                jvzBuchung.GKontoId = jvzGKonto.Id;
                // The sign sets Soll or Haben and the amount is stored as a positive value.
                jvzBuchung.SollHaben = eb < 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                jvzBuchung.Betrag = Math.Abs(eb);
                jvzBuchung.BetragTyp = BuchungswertKennzeichen.JVZ_AnfangBeiObjektbeginn;
                yield return jvzBuchung;
            }

            // The EB booking is skipped for a zero opening balance or when the target is one of
            // the EB counter accounts; a null debtor or creditor counter account is not compared.
            if (srcWert.EB != decimal.Zero && buchung.KontoId != ebSachGKonto.Id 
                && (ebDebGKonto == null || buchung.KontoId != ebDebGKonto.Id)
                && (ebKredGKonto == null || buchung.KontoId != ebKredGKonto.Id))
            {
                var ebBuchung = (BuchungBilanz)buchung.Clone();
                ebBuchung.Belegdatum = ebBelegdatum;
                ebBuchung.GKontoId = ebGKonto.Id;
                ebBuchung.SollHaben = srcWert.EB < 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                ebBuchung.Betrag = Math.Abs(srcWert.EB);
                ebBuchung.BetragTyp = BuchungswertKennzeichen.EB_Wert;
                yield return ebBuchung;
            }
        }

        /// <summary>
        /// The same message raised for every month or type is stored once.
        /// </summary>
        private void SetError(string error)
        {
            if (!errors.Contains(error))
            {
                errors.Add(error);
            }
        }

        /// <summary>
        /// Ruft den angegebenen Mandanten aus der Datenbank ab
        /// </summary>
        /// <param name="managerPool">Der Connection Pool der zu verwendenden Manager</param>
        /// <param name="mandantId">ID des gesuchten Mandanten</param>
        /// <returns>Den gesuchten Mandanten</returns>
        protected virtual Mandant LoadMandant(ManagerPool managerPool, long mandantId)
        {
            // Overridable loader; reads through the instance's Pool.
            return Pool.GetManager<MandantManager>().LoadMandant<Mandant>(mandantId);
        }

        /// <summary>
        /// Ruft den angegebenen Sachkontenbestand aus der Datenbank ab.
        /// </summary>
        /// <param name="managerPool">Der Connection Pool der zu verwendenden Manager</param>
        /// <param name="mandantId">ID des gesuchten Mandanten</param>
        /// <param name="reload">True, wenn die einzelnen Konten der Objektliste nochmals aus der DB neu geladen werden sollen, sonst false.</param>
        /// <returns>den gesuchten Sachkontenbestand</returns>
        protected virtual Sachkonten LoadMandantSachkonten(ManagerPool managerPool, long mandantId, bool reload)
        {
            // Overridable, so another loading strategy can supply the account lists used by the
            // properties and caches.
            return Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId);
        }

        /// <summary>
        /// Ruft den angegebenen Debitorenbestand aus der Datenbank ab.
        /// </summary>
        /// <param name="managerPool">Der Connection Pool der zu verwendenden Manager</param>
        /// <param name="mandantId">ID des gesuchten Mandanten</param>
        /// <param name="reload">True, wenn die einzelnen Konten der Objektliste nochmals aus der DB neu geladen werden sollen, sonst false.</param>
        /// <returns>den gesuchten Debitorenbestand</returns>
        protected virtual Debitoren LoadMandantDebitoren(ManagerPool managerPool, long mandantId, bool reload)
        {
            return Pool.GetManager<PersonenkontenManager>().LoadDebitoren(mandantId);
        }

        /// <summary>
        /// Ruft den angegebenen Kreditorenbestand aus der Datenbank ab.
        /// </summary>
        /// <param name="managerPool">Der Connection Pool der zu verwendenden Manager</param>
        /// <param name="mandantId">ID des gesuchten Mandanten</param>
        /// <param name="reload">True, wenn die einzelnen Konten der Objektliste nochmals aus der DB neu geladen werden sollen, sonst false.</param>
        /// <returns>den gesuchten Kreditorenbestand</returns>
        protected virtual Kreditoren LoadMandantKreditoren(ManagerPool managerPool, long mandantId, bool reload)
        {
            return Pool.GetManager<PersonenkontenManager>().LoadKreditoren(mandantId);
        }

        /// <summary>
        /// Raised synchronously on the importing thread, with this instance as the sender.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Drops every reference and clears the caches; afterwards Pool is null, so a later import
        /// call fails.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Pool = null;

                steuerschlusselByNr = null;
                sachkonten = null;
                debitoren = null;
                kreditoren = null;
                mandant = null;
                wirtschaftsjahr = null;
                konsoMandanten = null;
                jvzGKonto = null;
                ebSachGKonto = null;
                ebDebGKonto = null;
                ebKredGKonto = null;
                // The per-subsidiary dictionaries are readonly, so they are emptied rather than
                // set to null.
                sachkontenKonso.Clear();
                debitorenKonso.Clear();
                kreditorenKonso.Clear();
            }
        }

        /// <summary>
        /// Standard dispose pattern; releases references only, since the instance holds no
        /// unmanaged resources itself.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
