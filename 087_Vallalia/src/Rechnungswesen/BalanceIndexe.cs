using System;
using Vallalia.Utility;
using SG = SpreadsheetGear;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Auflistung der BalanceIndex-Elemente.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Count: {Count}, MandantId: {MandantId}, Archiv: {Archiv}")]
    public sealed class BalanceIndexe : IEnumerable<BalanceIndex>
    {
        /// <summary>
        /// Defaultkonstruktor
        /// </summary>
        private BalanceIndexe()
        {
            list = new Dictionary<string, BalanceIndex>();
        }

        /// <summary>
        /// Only this constructor fills the lookup data; the private default constructor only
        /// creates the empty dictionary and is chained first so that list exists before any
        /// property is set.
        /// </summary>
        internal BalanceIndexe(long mandantId, ArchivKennzeichnen archiv,
            Sachkonten sachkonten, SortedDictionary<int, Steuerschluessel> steuerschluessel, Dictionary<int, DavonPositionen> davonPositionen, 
            Dictionary<long, DrariRia.Bank> banken,
            long kontenplanNummer, SortedDictionary<long, Kostenstelle> kostenstellenMandant, SortedDictionary<long, Kostenstelle> kostentraegerMandant,
            DisconnectedSachkontoProperties balanceSachkontoProperties, DisconnectedSachkontodatenProperties balanceSachkontodatenProperties,
            DisconnectedSachkontodatenExProperties balanceSachkontodatenExProperties, BalanceIndexColumnType columnTypes, List<BuchungTextbaustein> textbausteine, List<Stammdaten.Bankverbindung> mandantPersonBankverbindungen) :
            this()
        {
            // Exactly one source must be given: a Mandant id other than 0, or an archive flag
            // other than None. Both missing or both present throws, so every instance refers to a
            // single client or a single archive.
            if (mandantId == 0 && archiv == ArchivKennzeichnen.None)
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            if (mandantId != 0 && archiv != ArchivKennzeichnen.None)
                throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            // Only Sachkonten, Steuerschluessel and DavonPositionen are checked for null; the
            // remaining references are stored as passed and may be null.
            if (sachkonten == null)
                throw new ArgumentNullException("sachkonten");
            if (steuerschluessel == null)
                throw new ArgumentNullException("steuerschluessel");
            if (davonPositionen == null)
                throw new ArgumentNullException("davonPositionen");

            MandantId = mandantId;
            Archiv = archiv;
            Sachkonten = sachkonten;
            Steuerschluessel = steuerschluessel;
            DavonPositionen = davonPositionen;
            Banken = banken;
            KontenplanNummer = kontenplanNummer;
            KostenstellenMandant = kostenstellenMandant;
            KostentraegerMandant = kostentraegerMandant;

            BalanceSachkontoProperties = balanceSachkontoProperties;
            BalanceSachkontodatenProperties = balanceSachkontodatenProperties;
            BalanceSachkontodatenExProperties = balanceSachkontodatenExProperties;
            ColumnTypes = columnTypes;
            Textbausteine = textbausteine;
            MandantPersonBankverbindungen = mandantPersonBankverbindungen;
        }

        /// <summary>
        /// Maps account number to element; filled only through CreateBalance and emptied only
        /// through RemoveBalance.
        /// </summary>
        private readonly Dictionary<string, BalanceIndex> list;

        /// <summary>
        /// Anzahl der Elemente in dieser Auflistung.
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Always >0, else ArchivKennzeichnen!=none
        /// </summary>
        public long MandantId { get; }
        /// <summary>
        /// Always !=none, else filled MandantId
        /// </summary>
        public ArchivKennzeichnen Archiv { get; }

        /// <summary>
        /// Sachkonten des Planes.
        /// </summary>
        public Sachkonten Sachkonten { get; }

        /// <summary>
        /// Steuerschluessel des VB-Mandanten/Archives.
        /// </summary>
        internal SortedDictionary<int, Steuerschluessel> Steuerschluessel { get; }

        /// <summary>
        /// Davon Positionen des VB-Mandanten/Archives.
        /// </summary>
        internal Dictionary<int, DavonPositionen> DavonPositionen { get; }

        /// <summary>
        /// Banken aus der Personendatei des VB-Mandanten/Archives.
        /// </summary>
        public Dictionary<long, DrariRia.Bank> Banken { get; }

        /// <summary>
        /// Kostenstellen aus dem VB-Mandanten/Archives.
        /// </summary>
        internal SortedDictionary<long, Kostenstelle> KostenstellenMandant { get; }

        /// <summary>
        /// Kostentraeger aus dem VB-Mandanten/Archives.
        /// </summary>
        internal SortedDictionary<long, Kostenstelle> KostentraegerMandant { get; }

        /// <summary>
        /// Verwendeter Kontenplan für die in den Salden enthaltenen Sachkontonummern.
        /// </summary>
        public long KontenplanNummer { get; }

        /// <summary>
        /// Balance-Property-Cache for Sachkonto.
        /// </summary>
        internal DisconnectedSachkontoProperties BalanceSachkontoProperties { get; }
        /// <summary>
        /// Balance-Property-Cache for Sachkontodaten.
        /// </summary>
        internal DisconnectedSachkontodatenProperties BalanceSachkontodatenProperties { get; }
        /// <summary>
        /// Balance-Property-Cache for Sachkontodaten extended.
        /// </summary>
        internal DisconnectedSachkontodatenExProperties BalanceSachkontodatenExProperties { get; }

        /// <summary>
        /// Columns which will be created in the output (array).
        /// </summary>
        internal BalanceIndexColumnType ColumnTypes { get; }
        /// <summary>
        /// Buchungstextbausteine for the Export into Banktypes, e.g. Volksbank-Datei.
        /// </summary>
        public List<BuchungTextbaustein> Textbausteine { get; }
        /// <summary>
        /// Bankverbindungen for the Export into Banktypes, e.g. Volksbank-Datei.
        /// </summary>
        internal List<Stammdaten.Bankverbindung> MandantPersonBankverbindungen { get; }

        /// <summary>
        /// Erstellt eine neue Instanz von BalanceIndex mit dieser Auflistung als dessen Container und fügt sie der Auflistung hinzu.
        /// </summary>
        /// <param name="pgKonto">Das SachkontoObjekt, das dieser Index repräsentieren wird.</param>
        /// <param name="vbKonto">Das VBKontoObjekt, das dieser Index repräsentieren wird.</param>
        /// <param name="bankKonto">Das Bankkonto-Objekt, das dieser Index repräsentieren wird.</param>
        /// <returns>Eine neue Instanz von BalanceIndex.</returns>
        internal BalanceIndex CreateBalance(Sachkonto pgKonto, Vallalia.Stamm.Konto vbKonto, Vallalia.Fibu.BankKonto bankKonto)
        {
            if (pgKonto == null)
                throw new ArgumentNullException("pgKonto");
            // bankKonto is not checked and may be null; pgKonto and vbKonto are required.
            if (vbKonto == null)
                throw new ArgumentNullException("vbKonto");
            // Entries are keyed by the account number (Nummer), so two accounts with the same
            // number cannot both be held; the second call throws instead of overwriting, unlike
            // the indexer assignment on Dictionary.
            if (list.ContainsKey(pgKonto.Nummer))
                throw new ArgumentException("Ein Element mit der Indexnummer " + pgKonto.Nummer + " befindet sich bereits in der Auflistung.");

            // The new element receives this collection as its container, so it can reach the
            // shared lookup data (tax keys, banks, cost centres, property caches) held here.
            BalanceIndex newElement = new BalanceIndex(this, pgKonto, vbKonto, bankKonto);
            list.Add(newElement.PgKonto.Nummer, newElement);

            return newElement;
        }

        /// <summary>
        /// Löscht ein BalanceIndex-Element aus dieser Auflistung.
        /// </summary>
        /// <param name="item">Zu löschendes BalanceIndex-Element.</param>
        /// <returns>true, wenn das Element gefunden wurde, andernfalls ist der Rückgabewert false.</returns>
        internal bool RemoveBalance(BalanceIndex item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Removal goes by the item's account number, not by reference, so any element whose
            // PgKonto.Nummer matches a stored key removes that stored entry, even if it is a
            // different instance.
            return list.Remove(item.PgKonto.Nummer);
        }

        /// <summary>
        /// Weißt der Balance den Werte aus der Datenspeicher.
        /// </summary>
        public void AssignBalance()
        {
            // Assign runs on every element in dictionary order, which is not the order of account
            // numbers. Assign must not add or remove entries here, because changing the dictionary
            // during the foreach makes the enumerator throw.
            foreach (BalanceIndex sk in this)
                sk.Assign();
        }

        /// <summary>
        /// Gibt eine typisierte Enumeration zurück, die alle Elemente in der Auflistung enthält.
        /// </summary>
        /// <returns>Eine IEnumerator&lt;BalanceIndex&gt;, die alle Elemente in dieser Auflistung enthält.</returns>
        public IEnumerator<BalanceIndex> GetEnumerator()
        {
            // Enumeration yields the values only; the keys equal each element's PgKonto.Nummer.
            return list.Values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator returns the same sequence as the typed one.
            return list.Values.GetEnumerator();
        }
    }
}
