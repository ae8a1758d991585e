using Vallalia.EFC;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Represents a container for a list of accounts.
    /// </summary>
    [Serializable()]
    public class Konten : IEnumerable<Konto>
    {
        /// <summary>
        /// Accounts are keyed by Konto.Nummer, which cannot change after construction, so a stored
        /// key always matches its account.
        /// </summary>
        private readonly Dictionary<ulong, Konto> table;

        /// <summary>
        /// Provides an instance of the container.
        /// </summary>
        public Konten()
        {
            // The container starts empty. Count is 0 and every lookup misses until accounts are
            // added.
            table = new Dictionary<ulong, Konto>();
        }

        /// <summary>
        /// Adds an account to the container.
        /// </summary>
        /// <param name="konto">The account to be added.</param>
        public void AddKonto(Konto konto)
        {
            if (konto != null)
            {
                // The indexer replaces any account already stored under the same number, so the
                // last one added wins. Null accounts are ignored without an error.
                table[konto.Nummer] = konto;
            }
        }

        /// <summary>
        /// Retrieves an account.
        /// </summary>
        /// <param name="ktoNr">The key of the desired account.</param>
        [CLSCompliant(false)]
        public Konto GetKonto(ulong ktoNr)
        {
            // Returns null instead of throwing when the number is unknown.
            return table.TryGetValue(ktoNr, out Konto konto) ? konto : null;
        }

        /// <summary>
        /// Searches whether the specified account exists.
        /// </summary>
        /// <param name="KtoNr">The key of the desired account.</param>
        [CLSCompliant(false)]
        public bool ExistKonto(ulong KtoNr)
        {
            // Checks the key only, without fetching the account.
            return table.ContainsKey(KtoNr);
        }

        /// <summary>
        /// Checks whether the specified account exists.
        /// </summary>
        /// <param name="Kto">The desired account.</param>
        public bool ExistKonto(Konto Kto)
        {
            // A null account is reported as absent. The check uses only the number, so a different
            // instance with the same number also counts as existing.
            return Kto != null && table.ContainsKey(Kto.Nummer);
        }

        /// <summary>
        /// Returns the number of accounts in the container.
        /// </summary>
        public int Count => table.Count;

        /// <summary>
        /// Returns the client accounts of the archive account.
        /// </summary>
        /// <param name="Archivkontonummer">The number of the archive account</param>
        [CLSCompliant(false)]
        public Konten GetMandantenKontenFromArchivKonto(ulong Archivkontonummer)
        {
            // The result is a new container holding the same Konto instances, so changes to those
            // accounts are visible in both. If nothing matches, the result is empty, never null.
            Konten mktn = new Konten();
            foreach (Konto k in this)
            {
                // Because of the UnterkontoVon fallback, the account numbered Archivkontonummer
                // itself is included whenever it is in this container. An account with no archive
                // account set only matches its own number.
                if (k.UnterkontoVon == Archivkontonummer)
                    mktn.AddKonto(k);
            }
            return mktn;
        }

        /// <summary>
        /// Returns client accounts of the desired kind of account.
        /// </summary>
        /// <param name="art">The kind of account</param>
        public Konten GetKonten(KontoArtEnum art)
        {
            // The result is a new container sharing the Konto instances. It is empty when no
            // account has the given kind.
            Konten kts = new Konten();
            foreach (Konto k in this)
            {
                // The comparison is made on the enum inside KontoArt, so an account must have its
                // KontoArt assigned before this filter runs.
                if (k.KontoArt.Enum == art)
                {
                    kts.AddKonto(k);
                }
            }
            return kts;
        }

        /// <summary>
        /// Returns this particular container sorted.
        /// </summary>
        /// <param name="comparer">The comparison method that returns an int value, which determines the sort order.</param>
        public IEnumerable<Konto> GetSorted(Comparison<Konto> comparer)
        {
            // The accounts are copied into a separate list, so sorting never changes the
            // container, and the result does not follow later additions.
            List<Konto> l = new List<Konto>();
            foreach (Konto kto in this)
            {
                l.Add(kto);
            }
            // List.Sort is not stable, so accounts the comparer treats as equal may come back in
            // any relative order.
            l.Sort(comparer);
            return l;
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumeration runs over the dictionary values, whose order is not defined. Use GetSorted
        /// when order matters. Adding to the container while enumerating makes the enumerator
        /// throw.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable)table.Values).GetEnumerator();

        /// <summary>
        /// Same source as the non-generic enumerator, so both yield the same accounts.
        /// </summary>
        IEnumerator<Konto> IEnumerable<Konto>.GetEnumerator() => ((IEnumerable<Konto>)table.Values).GetEnumerator();

        #endregion
    }

    /// <summary>
    /// Provides an account data object.
    /// </summary>
    [Serializable()]
    public class Konto : IComparable<Konto>
    {
        #region Privat

        private UInt64 ktoNr;

        private UInt64 uKtoVon;

        /// <summary>
        /// Every description may stay null; ToString is the only member here that reads one of
        /// them.
        /// </summary>
        private string bezFibu,
            bezBil,
            fremdBezeichnungFibu,
            fremdBezeichnungBilanz,
            zusatzText;
        private string davonPos, suchname, selektion;
        private KontoArt ktoArt;
        private KontoZuordnung ktoZuord;
        private SteuerschluesselSteuerart steuerArt;
        private Steuerbereiche steuerbereich;
        private Steuerschluessel stSchl;
        private bool oposFreigabe;

        /// <summary>
        /// Cost center and cost unit are kept as double values. They are defaults stored with the
        /// account, not validated here.
        /// </summary>
        private double stammkostenstelle, stammkostentraeger;

        /// <summary>
        /// These hold account numbers of linked accounts. A value of 0 is the unset default; unlike
        /// UnterkontoVon, no fallback is applied.
        /// </summary>
        private UInt64 kontolfdAfa,
            kontoSonderAfa;
        private Int64 textbausteinId;
        /// <summary>
        /// Both dates default to DateTime.MinValue when never set. No check ties the start date to
        /// come before the end date.
        /// </summary>
        private DateTime beginnKonto, endeKonto;
        private bool buchungssperre;
        private string konteninfo;
        private Kontenklassen kontenklasse;
        /// <summary>
        /// As with the mapping fields, the value and its 43 counterpart are stored independently.
        /// </summary>
        private KontenGegenstandswerte gegenstandswert,
            gegenstandswert43;
        /// <summary>
        /// The plain and the 43 variants are independent fields. Setting one never updates the
        /// other.
        /// </summary>
        private KontoZuordnung kontoZuordnungOrg,
            kontoZuordnungOrg43;
        private bool jahreswechsel;
        private bool privatkonto;

        /// <summary>
        /// Linked account numbers like this one are stored as plain numbers, not as references, so
        /// the target need not exist in any Konten container.
        /// </summary>
        private UInt64 konsoKonto;

        private UInt64 ebKonto;

        private UInt64 kontoAutoUmb;

        private UInt64 kontoFoerdermittel;

        private UInt64 interimskonto;

        /// <summary>
        /// Kept separately from StSchl, so the original key number stays available even if the key
        /// object is replaced.
        /// </summary>
        private uint stSchlNrOrg;

        private UInt64 umbKonto;

        /// <summary>
        /// The percentage is stored as given; no range is enforced here.
        /// </summary>
        private decimal umbKontoProzent;
        private SachkontoUmbKontotyp umbKontoTyp;

        private bool abstimmen;

        #endregion

        #region Offentlich

        /// <summary>
        /// Provides a new instance of the account record.
        /// </summary>
        /// <param name="Nummer">Accounts are stored internally as an unsigned 64-bit integer.</param>
        [CLSCompliant(false)]
        public Konto(UInt64 Nummer)
        {
            // The number is set only here; it is the identity used for lookups, equality of keys
            // and sorting.
            ktoNr = Nummer;
        }

        /// <summary>
        /// Returns the account number.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 Nummer => ktoNr;

        /// <summary>
        /// Returns or defines the archive account number.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 UnterkontoVon
        {
            // A stored value of 0 means "no archive account", and the account then reports its own
            // number. For example, account 4711 with nothing set returns 4711, while the same
            // account with 1200 set returns 1200. Because of this fallback, top-level accounts
            // count as their own archive account.
            get => (uKtoVon > 0) ? uKtoVon : ktoNr;
            set => uKtoVon = value;
        }

        /// <summary>
        /// Reads or writes the account description.
        /// </summary>
        public string BezeichnungFibu
        {
            get => bezFibu;
            set => bezFibu = value;
        }

        /// <summary>
        /// Reads or writes the account balance sheet description.
        /// </summary>
        public string BezeichnungBilanz
        {
            get => bezBil;
            set => bezBil = value;
        }

        /// <summary>
        /// Reads or writes the identifier in Financial Accounting.
        /// </summary>
        public string FremdBezeichnungFibu
        {
            get => fremdBezeichnungFibu;
            set => fremdBezeichnungFibu = value;
        }

        /// <summary>
        /// Reads or writes the identifier in the balance sheet.
        /// </summary>
        public string FremdBezeichnungBilanz
        {
            get => fremdBezeichnungBilanz;
            set => fremdBezeichnungBilanz = value;
        }

        /// <summary>
        /// Reads and writes additional text for the description in print out. (Credit Limit ...)
        /// </summary>
        public string ZusatzText
        {
            get => zusatzText;
            set => zusatzText = value;
        }

        /// <summary>
        /// List of subaccounts.
        /// </summary>
        public string DavonPositionen
        {
            get => davonPos;
            set => davonPos = value;
        }

        /// <summary>
        /// Key word for searching.
        /// </summary>
        public string Suchname
        {
            get => suchname;
            set => suchname = value;
        }

        /// <summary>
        /// Provides freely available field to list selected accounts in evaluations.
        /// </summary>
        public string Selektion
        {
            get => selektion;
            set => selektion = value;
        }

        /// <summary>
        /// Provides an indicator for account types.
        /// </summary>
        public KontoArt KontoArt
        {
            get => ktoArt;
            set => ktoArt = value;
        }

        /// <summary>
        /// Reads or writes the assignment to the group of accounts. ('Betriebseinnahmen', 'Privatentnahmen', etc.)
        /// </summary>
        public KontoZuordnung KontoZuordnung
        {
            get => ktoZuord;
            set => ktoZuord = value;
        }

        /// <summary>
        /// Specifies whether a fixed assistance of the tax regulation scheme should be used. 
        /// </summary>
        [Obsolete("Steuerbereich verwenden")]
        public SteuerschluesselSteuerart SteuerArt
        {
            get => steuerArt;
            set => steuerArt = value;
        }

        /// <summary>
        /// Provides the assignment to a tax area.
        /// </summary>
        public Steuerbereiche Steuerbereich
        {
            get => steuerbereich;
            set => steuerbereich = value;
        }

        /// <summary>
        /// Fixed designation of the tax rule scheme.
        /// </summary>
        public Steuerschluessel StSchl
        {
            get => stSchl;
            set => stSchl = value;
        }

        /// <summary>
        /// Stores the original number of the tax rule scheme key.
        /// </summary>
        [CLSCompliant(false)]
        public uint StSchlNrOrg
        {
            get => stSchlNrOrg;
            set => stSchlNrOrg = value;
        }

        /// <summary>
        /// Releases the account for buyers and sellers account projection.
        /// </summary>
        public bool OposFreigabe
        {
            get => oposFreigabe;
            set => oposFreigabe = value;
        }

        /// <summary>
        /// Provides the default cost center.
        /// </summary>
        public double StammkostenStelle
        {
            get => stammkostenstelle;
            set => stammkostenstelle = value;
        }

        /// <summary>
        /// Provides the default cost unit.
        /// </summary>
        public double StammkostenTraeger
        {
            get => stammkostentraeger;
            set => stammkostentraeger = value;
        }

        /// <summary>
        /// Returns or sets the number of the regular depreciation account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 KontolfdAfa
        {
            get => kontolfdAfa;
            set => kontolfdAfa = value;
        }

        /// <summary>
        /// Returns or sets the number of the additional depreciation account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 KontoSonderAfa
        {
            get => kontoSonderAfa;
            set => kontoSonderAfa = value;
        }

        /// <summary>
        /// Returns or sets the text module number.
        /// </summary>
        public Int64 TextbausteinId
        {
            get => textbausteinId;
            set => textbausteinId = value;
        }

        /// <summary>
        /// Specifies the start date of the account.
        /// </summary>
        public DateTime BeginnKonto
        {
            get => beginnKonto;
            set => beginnKonto = value;
        }

        /// <summary>
        /// Specifies the end date of the account.
        /// </summary>
        public DateTime EndeKonto
        {
            get => endeKonto;
            set => endeKonto = value;
        }

        /// <summary>
        /// Deactivates the booking on this account.
        /// </summary>
        public bool Buchungssperre
        {
            get => buchungssperre;
            set => buchungssperre = value;
        }

        /// <summary>
        /// Provides or sets the 'Kontoinfo' transfer batch.
        /// </summary>
        public string Konteninfo
        {
            get => konteninfo;
            set => konteninfo = value;
        }

        /// <summary>
        /// Provides or establishes the 'Kontenklasse' transfer batch.
        /// </summary>
        public Kontenklassen Kontenklasse
        {
            get => kontenklasse;
            set => kontenklasse = value;
        }

        /// <summary>
        /// Provides or Sets the 'Res=Sachk' and 'NR=Immo' transfer batch.
        /// </summary>
        public KontenGegenstandswerte Gegenstandswert
        {
            get => gegenstandswert;
            set => gegenstandswert = value;
        }

        /// <summary>
        /// Provides or Sets the 'SV=Baget' and 'S|H' transfer batch.
        /// </summary>
        public KontenGegenstandswerte Gegenstandswert43
        {
            get => gegenstandswert43;
            set => gegenstandswert43 = value;
        }

        /// <summary>
        /// Provides or establishes the 'Kontozuordnung' transfer batch.
        /// </summary>
        public KontoZuordnung KontoZuordnungOrg
        {
            get => kontoZuordnungOrg;
            set => kontoZuordnungOrg = value;
        }

        /// <summary>
        /// Provides or Sets the 'SV=Kstz' and 'S|H' transfer batch.
        /// </summary>
        public KontoZuordnung KontoZuordnungOrg43
        {
            get => kontoZuordnungOrg43;
            set => kontoZuordnungOrg43 = value;
        }

        /// <summary>
        /// Gets or sets the jahreswechsel.
        /// </summary>
        /// <value>The jahreswechsel.</value>
        public bool Jahreswechsel
        {
            get => jahreswechsel;
            set => jahreswechsel = value;
        }

        /// <summary>
        /// Gibt an ob dieses Konto privat ist.
        /// </summary>
        public bool Privatkonto
        {
            get => privatkonto;
            set => privatkonto = value;
        }

        /// <summary>
        /// Returns or sets the consolidation account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 KonsoKonto
        {
            get => konsoKonto;
            set => konsoKonto = value;
        }

        /// <summary>
        /// Returns or sets the opening account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 EbKonto
        {
            get => ebKonto;
            set => ebKonto = value;
        }

        /// <summary>
        /// Returns or sets the automatic transfer account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 KontoAutoUmb
        {
            get => kontoAutoUmb;
            set => kontoAutoUmb = value;
        }

        /// <summary>
        /// Returns or sets the sponsor account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 KontoFoerdermittel
        {
            get => kontoFoerdermittel;
            set => kontoFoerdermittel = value;
        }

        /// <summary>
        /// Returns or sets the interim account.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 Interimskonto
        {
            get => interimskonto;
            set => interimskonto = value;
        }

        /// <summary>
        /// Gibt das Umbuchungskonto an.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 UmbKonto
        {
            get => umbKonto;
            set => umbKonto = value;
        }

        /// <summary>
        /// Gibt den Umbuchungsprozentsatz an.
        /// </summary>
        public decimal UmbKontoProzent
        {
            get => umbKontoProzent;
            set => umbKontoProzent = value;
        }

        /// <summary>
        /// Gibt den Umbuchungstyp an.
        /// </summary>
        public SachkontoUmbKontotyp UmbKontoTyp
        {
            get => umbKontoTyp;
            set => umbKontoTyp = value;
        }

        /// <summary>
        /// Gibt an, ob das Konto abgestimmt werden muss (derzeit für die Kommunale).
        /// </summary>
        public bool Abstimmen
        {
            get => abstimmen;
            set => abstimmen = value;
        }

        /// <summary>
        /// Gibt das Verdichtungskonto an.
        /// </summary>
        [CLSCompliant(false)]
        public UInt64 Verdichtungskonto { get; set; }

        /// <summary>
        /// Gibt die Verdichtung an.
        /// </summary>
        public string Verdichtung { get; set; }

        public KontenVerdichtung ToKontenVerdichtung()
        {
            // Null maps to the default, and the match ignores case, so "bd1" yields BelegUndDatum1. Any value
            // not listed below also yields None.
            switch (Verdichtung?.ToUpper())
            {
                case "D1":
                    return KontenVerdichtung.Datum1;

                case "BD1":
                    return KontenVerdichtung.BelegUndDatum1;

                case "M":
                    return KontenVerdichtung.ProMonat;

                case "K":
                    return KontenVerdichtung.ProKontendruck;

                default:
                    return KontenVerdichtung.None;
            }
        }

        /// <summary>
        /// Prints the account number and account title.
        /// </summary>
        public override string ToString() => Nummer + " - " + bezFibu;

        #endregion

        #region IComparable<Konto> Members

        /// <summary>
        /// CompareTo. Relevant for sortings of account lists.
        /// </summary>
        /// <param name="other">The account to compare.</param>
        public int CompareTo(Konto other) => Nummer.CompareTo(other.Nummer);

        #endregion
    }
}
