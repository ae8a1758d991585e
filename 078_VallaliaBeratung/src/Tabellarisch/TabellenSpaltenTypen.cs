using System;
using System.Diagnostics;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Kind of a table column: its title, the code (Erkennung) under which a stored layout names
    /// it, how its value is shown, whether it is right-aligned (amounts) and how it is summed.
    /// The common kinds are declared here; each table definition declares its own beside them.
    /// Compared by reference.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Erkennung}: {Bezeichnung}")]
    public struct TabellenSpaltenTypen : IEquatable<TabellenSpaltenTypen>
    {
        private readonly string bezeichnung;
        private readonly string erkennung;
        private readonly SpaltenDarstellung darstellung;
        private readonly bool textAlignRight;
        private readonly SpaltenSummen summe;

        public TabellenSpaltenTypen(string bezeichnung, string erkennung, SpaltenDarstellung darstellung, bool textAlignRight)
            : this(bezeichnung, erkennung, darstellung, textAlignRight, SpaltenSummen.Default)
        {
        }

        public TabellenSpaltenTypen(string bezeichnung, string erkennung, SpaltenDarstellung darstellung, bool textAlignRight, SpaltenSummen summe)
        {
            this.bezeichnung = bezeichnung;
            this.erkennung = erkennung;
            this.darstellung = darstellung;
            this.textAlignRight = textAlignRight;
            this.summe = summe;
        }

        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }

        /// <summary>
        /// The code written into a stored layout ("index=Erkennung") and matched, ignoring case,
        /// when it is read.
        /// </summary>
        public string Erkennung
        {
            get { return this.erkennung; }
        }

        public SpaltenDarstellung Darstellung
        {
            get { return this.darstellung; }
        }

        public bool TextAlignRight
        {
            get { return this.textAlignRight; }
        }

        public SpaltenSummen Summe
        {
            get { return this.summe; }
        }

        public override string ToString()
        {
            return this.bezeichnung;
        }

        /// <summary>
        /// False for default(TabellenSpaltenTypen), the value of a column that is not set.
        /// </summary>
        public bool IsValid
        {
            get { return this.erkennung != null; }
        }

        /// <summary>
        /// Kinds are the same when their codes are the same.
        /// </summary>
        public bool Equals(TabellenSpaltenTypen other)
        {
            return string.Equals(this.erkennung, other.erkennung);
        }

        public override bool Equals(object obj)
        {
            return obj is TabellenSpaltenTypen && Equals((TabellenSpaltenTypen)obj);
        }

        public override int GetHashCode()
        {
            return this.erkennung == null ? 0 : this.erkennung.GetHashCode();
        }

        public static bool operator ==(TabellenSpaltenTypen x, TabellenSpaltenTypen y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(TabellenSpaltenTypen x, TabellenSpaltenTypen y)
        {
            return !x.Equals(y);
        }

        // Titles and codes of the common kinds are a guess from the member names.
        public static readonly TabellenSpaltenTypen SpalteUnknown = new TabellenSpaltenTypen("Unbekannt", "UNKNOWN", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteNummer = new TabellenSpaltenTypen("Nummer", "NR", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBezeichnung = new TabellenSpaltenTypen("Bezeichnung", "BEZ", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteText = new TabellenSpaltenTypen("Text", "TXT", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteWert = new TabellenSpaltenTypen("Wert", "WERT", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteBetrag = new TabellenSpaltenTypen("Betrag", "BETRAG", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteSumme = new TabellenSpaltenTypen("Summe", "SUMME", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteDatum = new TabellenSpaltenTypen("Datum", "DATUM", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBelegNr = new TabellenSpaltenTypen("Belegnummer", "BELNR", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBelegNr2 = new TabellenSpaltenTypen("Belegnummer 2", "BELNR2", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteBuchungstext = new TabellenSpaltenTypen("Buchungstext", "BUTXT", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteFaelligkeitsdatum = new TabellenSpaltenTypen("Fälligkeitsdatum", "FAELLDAT", SpaltenDarstellung.None, false);
        public static readonly TabellenSpaltenTypen SpalteFaelligTage = new TabellenSpaltenTypen("Fällig seit Tagen", "FAELLTAGE", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteMahnzaehler = new TabellenSpaltenTypen("Mahnstufe", "MAHNZ", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteZahlung = new TabellenSpaltenTypen("Zahlung", "ZAHLUNG", SpaltenDarstellung.None, true);
        public static readonly TabellenSpaltenTypen SpalteZinsen = new TabellenSpaltenTypen("Zinsen", "ZINSEN", SpaltenDarstellung.None, true);
    }
}
