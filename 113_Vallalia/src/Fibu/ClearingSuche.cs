/*
 * Loads a client's clearing search rules from table clearingsucheneu into ClearingSuche objects
 * and turns them into KAMSuche records for the client psqlMandId. LoadClearingSuche reads every
 * row, keeps rows with zuIdx 0 as main entries keyed by Idx, and adds rows with a positive zuIdx
 * to the Unterkonten of the main entry stored under their Idx. ImportToPSQL loads the lookup
 * tables once, then passes each given entry and its sub-entries recursively through
 * CreateKamSucheInstanz. That method swaps numbers for ids through the Find helpers and rewrites
 * placeholder tags in the booking text into a JSON element list; all records are then saved in one
 * call.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Objekt zum Zuordnen der Suchfähigen Clearingbuchungen
    /// </summary>
    public class ClearingSuche
    {
        /// <summary>
        /// One search rule: main rules carry their sub-rules in Unterkonten, and LoadClearingSuche
        /// reads sub-rules from rows with a positive zuIdx.
        /// </summary>
        private KAMSuchArt art;
        private string beleg;
        private string buchungstext;
        private DateTime gueltigBis;
        private uint kostenstelle;
        private uint kostentraeger;
        private SollHabenKennzeichen kzSollHaben;
        private ushort steuerschluessel;
        private uint gegenkonto;
        private uint idx;
        private uint zuIdx;
        private string suchtext;
        /// <summary>
        /// Starts as an empty list, so a loaded entry can take sub-entries at once.
        /// CreateKamSucheInstanz iterates it for every entry, so it must stay a list rather than
        /// null.
        /// </summary>
        private List<ClearingSuche> unterkonten;
        private decimal betrag;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ClearingSuche()
        {
            this.unterkonten = new List<ClearingSuche>();
        }

        /// <summary>
        /// Art der Zuordnung: Sachkonto oder Personenkonto
        /// </summary>
        public KAMSuchArt Art {
            get { return this.art; }
            set { this.art = value; }
        }

        /// <summary>
        /// Beleg-Schema (*.*.1)
        /// </summary>
        public string Beleg {
            get 
            {
                return this.beleg; 
            }
            set 
            {
                this.beleg = value; 
            }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        public decimal Betrag {
            get { return this.betrag; }
            set { this.betrag = value; }
        }

        /// <summary>
        /// Buchungstext
        /// </summary>
        public string Buchungstext {
            get { 
                return this.buchungstext; 
            }
            set { 
                this.buchungstext = value; 
            }
        }

        /// <summary>
        /// Gültig bis
        /// </summary>
        public DateTime GueltigBis
        {
            get { return this.gueltigBis; }
            set { this.gueltigBis = value; }
        }

        /// <summary>
        /// Kostenstelle
        /// </summary>
        [CLSCompliant(false)]
        public uint Kostenstelle
        {
            get { return this.kostenstelle; }
            set { this.kostenstelle = value; }
        }

        /// <summary>
        /// Kostenträger
        /// </summary>
        [CLSCompliant(false)]
        public uint Kostentraeger
        {
            get { return this.kostentraeger; }
            set { this.kostentraeger = value; }
        }

        /// <summary>
        /// Kz soll oder haben
        /// </summary>
        public SollHabenKennzeichen KzSollHaben
        {
            get { return this.kzSollHaben; }
            set { this.kzSollHaben = value; }
        }

        /// <summary>
        /// Steuerschluessel
        /// </summary>
        [CLSCompliant(false)]
        public ushort Steuerschluessel
        {
            get { return this.steuerschluessel; }
            set { this.steuerschluessel = value; }
        }

        /// <summary>
        /// Gegenkontonummer
        /// </summary>
        [CLSCompliant(false)]
        public uint Gegenkonto {
            get {
                return this.gegenkonto; 
            }
            set { 
                this.gegenkonto = value; 
            }
        }

        /// <summary>
        /// Idx der Zuordnung
        /// </summary>
        [CLSCompliant(false)]
        public uint Idx
        {
            get { return this.idx; }
            set { this.idx = value; }
        }

        /// <summary>
        /// Idx der Hauptzuordnung
        /// (Sonst: zuIdx = 0)
        /// </summary>
        [CLSCompliant(false)]
        public uint ZuIdx {
            get { return this.zuIdx; }
            set { this.zuIdx = value; }
        }

        /// <summary>
        /// Suchtext
        /// </summary>
        public string Suchtext {
            get { return this.suchtext; }
            set { this.suchtext = value; }
        }

        /// <summary>
        /// Elemente, die dieses kKAMSuche zugeordnet sind
        /// </summary>
        public List<ClearingSuche> Unterkonten
        {
            get { return this.unterkonten; }
            set { this.unterkonten = value; }
        }

        /// <summary>
        /// string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // String concatenation shows a null Buchungstext or Suchtext as empty text.
            return "Idx: " + this.Idx + " - Betrag: " + this.Betrag + " Buchungstext: " + this.Buchungstext + " Suchtext:" + this.Suchtext;
        }
    }

    /// <summary>
    /// Manager-Klasse zur Verwaltung der Clearingsuche
    /// </summary>
    public class ClearingSucheManager
    {
        /// <summary>
        /// Lädt alle Clearingsuchen
        /// </summary>
        /// <param name="mand">database</param>
        /// <returns>Dictionary&lt;Idx, T&gt;</returns>
        public static Dictionary<int, T> LoadClearingSuche<T>(VallaliaDbConnection mand) where T : ClearingSuche, new()
        {
            // Checked before any query runs.
            if (mand == null)
            {
                throw new ArgumentNullException("mand");
            }

            // Ordering by Idx and then zuIdx puts each Idx's zuIdx-0 row ahead of its other rows.
            string query = "SELECT Art, Beleg, Betrag, Buchungstext, GueltigBis, " +
                            "Kostenstelle, Kostentraeger, KZSollHaben, Steuerschluessel, " +
                            "Gegenkonto, Idx, Suchtext, zuIdx " +
                           "FROM clearingsucheneu " +
                           "ORDER BY Idx, zuIdx ASC";

            List<T> temp = new List<T>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, query))
            {
                while (reader.Read())
                {
                    T sucheBasis = new T();

                    // The integer column is cast to KAMSuchArt as it is.
                    sucheBasis.Art = (KAMSuchArt)VallaliaSQLValues.GetInt(reader, "Art");
                    sucheBasis.Beleg = VallaliaSQLValues.GetString(reader, "Beleg");
                    sucheBasis.Betrag = VallaliaSQLValues.GetDecimal(reader, "Betrag");
                    sucheBasis.Buchungstext = VallaliaSQLValues.GetString(reader, "Buchungstext");
                    sucheBasis.GueltigBis = VallaliaSQLValues.GetDateTime(reader, "GueltigBis");
                    sucheBasis.Kostenstelle = (uint)VallaliaSQLValues.GetInt(reader, "Kostenstelle");
                    sucheBasis.Kostentraeger = (uint)VallaliaSQLValues.GetInt(reader, "Kostentraeger");
                    // The match is case-sensitive: null, empty, lower-case "h" or "s" and any
                    // other value all give Unbekannt.
                    switch (VallaliaSQLValues.GetString(reader, "KZSollHaben"))
                    {
                        case "H":
                            sucheBasis.KzSollHaben = SollHabenKennzeichen.Haben;
                            break;
                        case "S":
                            sucheBasis.KzSollHaben = SollHabenKennzeichen.Soll;
                            break;
                        default:
                            sucheBasis.KzSollHaben = SollHabenKennzeichen.Unbekannt;
                            break;
                    }
                    sucheBasis.Steuerschluessel = (ushort)VallaliaSQLValues.GetShort(reader, "Steuerschluessel");
                    sucheBasis.Gegenkonto = (uint)VallaliaSQLValues.GetInt(reader, "Gegenkonto");
                    sucheBasis.Idx = (uint)VallaliaSQLValues.GetInt(reader, "Idx");
                    sucheBasis.Suchtext = VallaliaSQLValues.GetString(reader, "Suchtext");
                    sucheBasis.ZuIdx = (uint)VallaliaSQLValues.GetInt(reader, "zuIdx");

                    // All rows are collected before linking, so the second pass below can add
                    // sub-entries only after every main entry exists.
                    temp.Add(sucheBasis);
                }
            }

            // Hierarchie zusammenbauen
            // Hauptelemente...
            Dictionary<int, T> suchen = new Dictionary<int, T>();
            foreach (T cs in temp)
            {
                // Only rows with zuIdx 0 become main entries; when several such rows share an Idx,
                // the first one read is kept and the others are dropped.
                if ((cs.ZuIdx == 0) && (!suchen.ContainsKey((int)cs.Idx)))
                {
                    suchen.Add((int)cs.Idx, cs);
                }
            }

            // ... und dessen Unterkonten
            foreach (T cs in temp)
            {
                T kam;
                // A row with a positive zuIdx is added to the main entry stored under the row's
                // own Idx. Rows whose Idx has no main entry do not appear in the result.
                if ((cs.ZuIdx > 0) && (suchen.TryGetValue((int)cs.Idx, out kam)))
                {
                    kam.Unterkonten.Add(cs);
                }
            }

            // Only main entries are keys, each under its Idx cast to int; sub-entries can be
            // reached only through Unterkonten.
            return suchen;
        }

        /// <summary>
        /// Import der Clearingsuchen in die PSQLFibu
        /// </summary>
        /// <param name="psqlMandId"></param>
        /// <param name="kontoplanNr"></param>
        /// <param name="clearingSucheDict"></param>
        /// <param name="pool"></param>
        public static void ImportToPSQL(long psqlMandId, long kontoplanNr, IEnumerable<ClearingSuche> clearingSucheDict, ManagerPool pool)
        {
            // Only positive client ids are accepted, and the check comes before the pool is used.
            if (psqlMandId <= 0)
            {
                throw new ArgumentException("psqlMandId");
            }

            PersonenkontenManager personenkontoManager = pool.GetManager<PersonenkontenManager>();
            SachkontenManager konMan = pool.GetManager<SachkontenManager>();
            SteuerschluesselManager stMan = pool.GetManager<SteuerschluesselManager>();
            KostenstelleManager ksMan = pool.GetManager<KostenstelleManager>();
            KAMSucheManager sucheMan = pool.GetManager<KAMSucheManager>();

            // Every lookup table is loaded once here and handed to each recursive call, so
            // building the records needs no further queries.
            Dictionary<string, long> personenkontenNummern = personenkontoManager.LoadPersonenkontonummern(psqlMandId);
            Dictionary<long, List<KeyValuePair<long, string>>> sachkontenKontoNummern = konMan.LoadKontenzuordnungMandant(psqlMandId);
            // Tax keys are loaded with ArchivKennzeichnen.Alle and without the client id, unlike
            // the other lookups.
            SortedDictionary<int, Steuerschluessel> steuerschluesselDict = stMan.LoadSteuerschluessel(ArchivKennzeichnen.Alle);
            SortedDictionary<long, Kostenstelle> kostenstellenDict = ksMan.LoadKostenstellenMandant(psqlMandId);
            SortedDictionary<long, Kostenstelle> kostentraegerDict = ksMan.LoadKostentraegerMandant(psqlMandId);

            List<KAMSuche> saveList = new List<KAMSuche>();

            foreach (ClearingSuche cs in clearingSucheDict)
            {
                // Null as hauptbuchung marks a top-level record; sub-entries are created by the
                // recursion from each entry's Unterkonten.
                CreateKamSucheInstanz(cs, psqlMandId, kontoplanNr, steuerschluesselDict, kostenstellenDict, kostentraegerDict, sachkontenKontoNummern, personenkontenNummern, ref saveList, null);
            }

            // One Save call stores every record, and in the list each main record comes before its
            // sub-records.
            sucheMan.Save(saveList);
        }

        /// <summary>
        /// Erstellt eine KAMSuche-Instanz in angegebener Liste und ruft sich selbst rekursiv mit Unterinstanzen
        /// </summary>
        private static void CreateKamSucheInstanz(
            ClearingSuche cs,
            long psqlMandId,
            long kontoplanNr, 
            SortedDictionary<int, Steuerschluessel> steuerschluesselDict,
            SortedDictionary<long, Kostenstelle> kostenstellenDict,
            SortedDictionary<long, Kostenstelle> kostentraegerDict,
            Dictionary<long, List<KeyValuePair<long, string>>> sachkontenKontoNummern,
            Dictionary<string, long> personenkontenNummern,
            ref List<KAMSuche> saveList,
            KAMSuche hauptbuchung
            )
        {
            KAMSuche kam = new KAMSuche();

            // A sub-entry gets the parent's KAMSuche object itself, not an id, and that parent was
            // added to saveList just before.
            if (hauptbuchung != null)
            {
                kam.Hauptbuchung = hauptbuchung;
            }

            kam.MandantId = psqlMandId;
            kam.Art = cs.Art;
            kam.Beleg = cs.Beleg;
            kam.Betrag = cs.Betrag;
            // Tagged text becomes a JSON element list, text without tags is kept as it is, and
            // blank text becomes null.
            kam.Buchungstext = ConvertPlaceholders(cs.Buchungstext);
            kam.GueltigBis = cs.GueltigBis;
            // Each Find helper gives 0 when the number is not found, so an unmatched cost centre,
            // cost unit, tax key or counter account is saved as id 0.
            kam.KostenstelleId = FindKostenobjekt(cs.Kostenstelle, kostenstellenDict);
            kam.KostentraegerId = FindKostenobjekt(cs.Kostentraeger, kostentraegerDict);
            kam.KzSollHaben = cs.KzSollHaben;
            kam.SteuerschluesselId = FindSteuerschluessel(cs.Steuerschluessel, steuerschluesselDict);
            // The counter account number is turned into its decimal text, for example 1200 into
            // "1200", because both tables in FindKonto hold account numbers as text.
            kam.GegenkontoId = FindKonto(String.Format("{0}", cs.Gegenkonto), kontoplanNr, personenkontenNummern, sachkontenKontoNummern);
            kam.Suchtext = cs.Suchtext;
            // Added before the recursion, so a parent always comes before its children in
            // saveList.
            saveList.Add(kam);

            // Recursion depth follows the nesting of Unterkonten, and LoadClearingSuche builds
            // only one level below the main entries.
            foreach (ClearingSuche unterCs in cs.Unterkonten)
            {
                CreateKamSucheInstanz(
                    unterCs,
                    psqlMandId,
                    kontoplanNr,
                    steuerschluesselDict,
                    kostenstellenDict,
                    kostentraegerDict,
                    sachkontenKontoNummern,
                    personenkontenNummern,
                    ref saveList,
                    kam
                    );
            }
        }

        /// <summary>
        /// Konvertieren der Buchungstext-Platzhalter in PSQL-Platzhalter
        /// </summary>
        private static string ConvertPlaceholders(string buchungstext)
        {
            string GetEscapedText(string text)
            {
                // Backslashes are doubled before quotes are escaped, so the backslash added for a
                // quote is not doubled again: C:\x "y" becomes C:\\x \"y\". Line breaks are
                // dropped rather than escaped.
                return text?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", string.Empty).Replace("\r", string.Empty);
            }

            string GetFreitext(string partial)
            {
                // Free text element with Id 301; escaping keeps the value a valid JSON string.
                return "{\"Id\":301, \"Cn\":\"CT\", \"Value\":\"" + GetEscapedText(partial) + "\"}";
            }

            string GetMonthCurrent(string format)
            {
                // The month elements 206, 207 and 208 differ only in Id and carry whatever format
                // the switch passes in.
                return "{\"Id\":206, \"Cn\":\"V\", \"Format\":\"" + format + "\"}";
            }

            string GetMonthLast(string format)
            {
                return "{\"Id\":207, \"Cn\":\"V\", \"Format\":\"" + format + "\"}";
            }

            string GetMonthNext(string format)
            {
                return "{\"Id\":208, \"Cn\":\"V\", \"Format\":\"" + format + "\"}";
            }

            string GetQuarterCurrent()
            {
                // The quarter elements 209, 210 and 211 use one fixed format string.
                return "{\"Id\":209, \"Cn\":\"V\", \"Format\":\"yyyy/X\"}";
            }

            string GetQuarterLast()
            {
                return "{\"Id\":210, \"Cn\":\"V\", \"Format\":\"yyyy/X\"}";
            }

            string GetQuarterNext()
            {
                return "{\"Id\":211, \"Cn\":\"V\", \"Format\":\"yyyy/X\"}";
            }

            string GetGegenkontoName()
            {
                // The tags |deb|, |kred| and |skto| all map to this same element.
                return "{\"Id\":110, \"Cn\":\"V\", \"Format\":\"LRSE\"}";
            }

            // Null, empty or whitespace-only text returns null, not the input.
            if (string.IsNullOrWhiteSpace(buchungstext))
            {
                return null;
            }

            // A tag is one or more ASCII letters between two pipes; digits or spaces inside the
            // pipes keep the text plain.
            var matches = System.Text.RegularExpressions.Regex.Matches(buchungstext, @"(?<tag>\|[A-Za-z]+\|)");
            if (matches.Count == 0)
            {
                // Text with no tag is returned unchanged and not wrapped as a JSON list.
                return buchungstext;
            }

            int pos = 0;
            var value = string.Empty;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                string repl;
                // Tags are matched without regard to case, so |Am| and |AM| both give the current
                // month.
                switch (match.Value.ToLowerInvariant())
                {
                    case "|am|":
                        repl = GetMonthCurrent("MM.yyyy");
                        break;
                    case "|ammmm|":
                        repl = GetMonthCurrent("MMMM yyyy");
                        break;
                    case "|vm|":
                        repl = GetMonthLast("MM.yyyy");
                        break;
                    case "|vmmmm|":
                        repl = GetMonthLast("MMMM yyyy");
                        break;
                    case "|nm|":
                        repl = GetMonthNext("MM.yyyy");
                        break;
                    case "|nmmmm|":
                        repl = GetMonthNext("MMMM yyyy");
                        break;
                    case "|aq|":
                        repl = GetQuarterCurrent();
                        break;
                    case "|vq|":
                        repl = GetQuarterLast();
                        break;
                    case "|nq|":
                        repl = GetQuarterNext();
                        break;
                    case "|deb|":
                    case "|kred|":
                    case "|skto|":
                        repl = GetGegenkontoName();
                        break;
                    default:
                        // An unknown tag leaves pos where it was, so the tag's text stays part of
                        // the next free text element.
                        continue;
                }

                // The comma separates this element from earlier ones; the free text element below
                // writes its own trailing comma.
                if (!string.IsNullOrEmpty(value))
                {
                    value += ",";
                }

                // Text between the previous tag and this one becomes a free text element; tags
                // that touch, as in |AM||VM|, have none between them.
                if (match.Index > pos)
                {
                    value += GetFreitext(buchungstext.Substring(pos, match.Index - pos)) + ",";
                }

                value += repl;

                // Example: in "Miete |AM| Lager", |AM| at index 6 adds free text "Miete " and the
                // month element, pos becomes 10, and " Lager" is added after the loop.
                pos = match.Index + match.Length;
            }

            // If no tag in the text is known, pos stays 0 and the whole text becomes one free text
            // element. In that case no comma is written before it.
            if (buchungstext.Length > pos)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value += ",";
                }

                value += GetFreitext(buchungstext.Substring(pos));
            }

            // The elements are wrapped in square brackets to form a JSON array.
            return "[" + value + "]";
        }

        /// <summary>
        /// Personal accounts are tried first by exact text. TryGetValue leaves 0 when the number is
        /// missing, and that falls through to the ledger accounts.
        /// </summary>
        private static long FindKonto(string konto, long kontenplan, Dictionary<string, long> personenkontenNummern, Dictionary<long, List<KeyValuePair<long, string>>> sachkontenKontoNummern)
        {
            long psqlPersonenkontoId;
            personenkontenNummern.TryGetValue(konto, out psqlPersonenkontoId);
            if (psqlPersonenkontoId > 0)
            {
                return psqlPersonenkontoId;
            }

            // Scans each ledger account's list for an entry with the given chart number and the
            // same number text, and returns the outer key of the first hit.
            foreach (KeyValuePair<long, List<KeyValuePair<long, string>>> kvp in sachkontenKontoNummern)
            {
                foreach (KeyValuePair<long, string> entry in kvp.Value)
                {
                    if (entry.Key == kontenplan)
                    {
                        if (entry.Value == konto)
                        {
                            return kvp.Key;
                        }
                    }
                }
            }

            // 0 means that neither table has the account.
            return 0;
        }

        /// <summary>
        /// Matches on each entry's Nummer rather than on the dictionary key, in a linear scan; the
        /// first match wins, and 0 is returned if none matches.
        /// </summary>
        private static long FindSteuerschluessel(int nummer, SortedDictionary<int, Steuerschluessel> steuerschluesselDict)
        {
            foreach (Steuerschluessel st in steuerschluesselDict.Values)
            {
                if (st.Nummer == nummer)
                {
                    return st.Id;
                }
            }

            return 0;
        }

        /// <summary>
        /// Serves cost centres and cost units alike: it matches Nummer linearly and returns that
        /// object's Id, or 0 when no object has the number.
        /// </summary>
        private static long FindKostenobjekt(long nummer, SortedDictionary<long, Kostenstelle> kostenstellenDict)
        {
            foreach (Kostenstelle val in kostenstellenDict.Values)
            {
                if (val.Nummer == nummer)
                {
                    return val.Id;
                }
            }

            return 0;
        }
    }
}
