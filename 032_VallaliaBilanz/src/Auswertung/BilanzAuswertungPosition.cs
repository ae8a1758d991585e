/*
 * Models one row of a balance sheet or profit-and-loss evaluation as a tree node that owns child
 * positions, booked accounts and per-period values. Children are attached through AddPosition so
 * that ParentPosition stays set. Layout code walks the tree recursively to find the widest
 * numbering, value and account-number text for column sizing. Fonts come from the owning
 * BilanzAuswertung's default style and size offset, so the auswertung must be set before TextStyle
 * is assigned or any width is measured. CanShowVorspalte and GetBereichSumme look across every
 * position the evaluation returns for a balance or income area, not just this subtree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Bilanz.Tools;
using Vallalia.Stamm.Gliederungen;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Einzelne Position einer Bilanz- oder einer GuV-Auswertung
    /// </summary>
    [Serializable()]
    public class BilanzAuswertungPosition
    {
        private string nummerierung;
        private string bezeichnung;
        private BilanzSummenzeile summenzeile;
        /// <summary>
        /// Lazily filled cache for GetBezeichnung(true); null means it must be rebuilt from
        /// bezeichnung.
        /// </summary>
        private string bezeichnungWithoutNewLines;

        private List<BilanzAuswertungPosition> auswertungsPositionen;
        private List<BilanzAuswertungPositionKonto> konten;
        /// <summary>
        /// Values keyed by period number; AddWerte overwrites an existing period instead of
        /// throwing on duplicates.
        /// </summary>
        private Dictionary<uint, decimal> werte;

        private AuswertungPositionStyle textStyle;
        private AuswertungPositionStyle wertStyle;
        private BilanzAuswertung auswertung;

        private bool formel;

        private bool isLast;
        private BilanzBereich bilanzBereich;

        private Zusatzauswertung zusatzauswertung;

        private BilanzAuswertungPosition parentPosition;

        private string davonPositionen;

        private uint originalNummerierung;

        private uint gliederungsPosition;

        /// <summary>
        /// Outer key identifies a "davon" breakdown, inner dictionary holds its amount per period;
        /// GetDavonPositionen sums these over the subtree.
        /// </summary>
        private Dictionary<int, Dictionary<uint, decimal>> dDavonPositionen;
        private bool nichtWeiterNummerieren;

        private bool nummerierungUnterdruecken;

        private bool kennzeichen100Prozent;

        private bool isSplitPos;

        private uint leerzeilenVor;

        private uint leerzeilenNach;

        public List<Int64> TmpKonten { get; set; }

        public BilanzAuswertungPosition(BilanzAuswertung auswertung)
        {
            this.auswertungsPositionen = new List<BilanzAuswertungPosition>();
            this.konten = new List<BilanzAuswertungPositionKonto>();
            this.werte = new Dictionary<uint, decimal>();
            this.dDavonPositionen = new Dictionary<int, Dictionary<uint, decimal>>();

            TmpKonten = new List<Int64>();
            this.auswertung = auswertung;
        }

        public string Nummerierung
        {
            get { return nummerierung; }
            set { nummerierung = value; }
        }

        public string Bezeichnung
        {
            get { return bezeichnung; }
            set
            {
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    // Clearing the cache here keeps GetBezeichnung(true) from returning text for
                    // the previous name.
                    bezeichnungWithoutNewLines = null; // reset cached value
                }
            }
        }

        internal string GetBezeichnung(bool removeNewLines)
        {
            if (!removeNewLines)
            {
                return Bezeichnung;
            }
            
            if (bezeichnungWithoutNewLines == null)
            {
                // Computed at most once per name change; later calls return the cached string
                // until the Bezeichnung setter clears it.
                bezeichnungWithoutNewLines = BilanzAuswertungHelper.RemoveNewLines(Bezeichnung, true);
            }

            return bezeichnungWithoutNewLines;
        }

        public List<BilanzAuswertungPositionKonto> Konten
        {
            get { return konten; }
        }

        public Dictionary<uint, decimal> Werte
        {
            get { return werte; }
        }

        public BilanzSummenzeile Summenzeile
        {
            get { return summenzeile; }
            set { summenzeile = value; }
        }

        public bool Formel
        {
            get { return formel; }
            set { formel = value; }
        }

        public BilanzAuswertung Auswertung
        {
            get { return this.auswertung; }
            set { this.auswertung = value; }
        }

        public bool IsLast
        {
            get { return isLast; }
            set { isLast = value; }
        }

        public BilanzBereich BilanzBereich
        {
            get { return bilanzBereich; }
            set { bilanzBereich = value; }
        }
        
        public BilanzAuswertungPosition ParentPosition
        {
            get { return parentPosition; }
            // Only AddPosition sets this from outside the class, which keeps the parent link in
            // step with the parent's child list.
            internal set
            {
                parentPosition = value;
            }
        }

        public string DavonPositionen
        {
            get { return davonPositionen; }
            set { davonPositionen = value; }
        }

        public uint OriginalNummerierung
        {
            get { return originalNummerierung; }
            set { originalNummerierung = value; }
        }

        public uint GliederungsPosition
        {
            get { return gliederungsPosition; }
            set { gliederungsPosition = value; }
        }

        public Dictionary<int, Dictionary<uint, decimal>> DDavonPositionen
        {
            get { return dDavonPositionen; }
            set { dDavonPositionen = value; }
        }

        public Zusatzauswertung Zusatzauswertung
        {
            get { return zusatzauswertung; }
            set { zusatzauswertung = value; }
        }

        public bool NichtWeiterNummerieren
        {
            get { return this.nichtWeiterNummerieren; }
            set { this.nichtWeiterNummerieren = value; }
        }

        public bool NummerierungUnterdruecken
        {
            get { return this.nummerierungUnterdruecken; }
            set { this.nummerierungUnterdruecken = value; }
        }

        public bool Kennzeichen100Prozent
        {
            get { return this.kennzeichen100Prozent; }
            set { this.kennzeichen100Prozent = value; }
        }

        public bool IsSumRow
        {
            get
            {
                // Only the three listed total kinds count as sum rows; a sum row's own values are
                // measured by GetMaxWertWidth even when it has children or accounts.
                switch (Summenzeile)
                {
                    case BilanzSummenzeile.BereichsSummenzeile:
                    case BilanzSummenzeile.ZWISCHENSUMME:
                    case BilanzSummenzeile.GesamtSummenzeile:
                        return true;
                }

                return false;
            }
        }

        public bool IsZwischSumRow
        {
            get
            {
                // A formula position counts as an intermediate sum regardless of its Summenzeile.
                if (Formel) { return true; }

                switch (Summenzeile)
                {
                    case BilanzSummenzeile.VorlaeufigsBereichsErgZwischensumme:
                    case BilanzSummenzeile.VorlaeufigeEinzelZwischensumme:
                    case BilanzSummenzeile.EndgueltigeEinzelZwischensumme:
                    case BilanzSummenzeile.VorlaeufigeEinzelUnterZwischensumme:
                        return true;
                }

                return false;
            }
        }

        public bool IsSplitPos
        {
            get { return this.isSplitPos; }
            set { this.isSplitPos = value; }
        }

        public List<BilanzAuswertungPosition> AuswertungsPositionen
        {
            get { return this.auswertungsPositionen; }
        }

        public void AddPosition(BilanzAuswertungPosition pos)
        {
            this.auswertungsPositionen.Add(pos);
            // Setting the parent here is what later lets code walk up from a child; adding to
            // AuswertungsPositionen directly would leave ParentPosition null.
            pos.ParentPosition = this;
        }

        public void AddPositionRange(IEnumerable<BilanzAuswertungPosition> positions)
        {
            foreach (var pos in positions)
            {
                this.AddPosition(pos);
            }
        }

        public AuswertungPositionStyle TextStyle
        {
            get { return this.textStyle; }
            // Only Size and the added FontStyle bits are taken from value: the family always comes
            // from the evaluation's default style and the default's style bits are ORed in.
            // Example: default Arial Bold, value Times 9 Italic gives Arial 9 Bold|Italic. A null
            // value or a null auswertung throws.
            set { this.textStyle = new AuswertungPositionStyle(this.auswertung.DefaultStyle.FamilyName, value.Size, value.FontStyle | this.auswertung.DefaultStyle.FontStyle); }
        }

        public AuswertungPositionStyle WertStyle
        {
            get { return this.wertStyle; }
            set { this.wertStyle = value; }
        }

        public void AddWerte(uint zeitraum, decimal wert)
        {
            if (this.werte.ContainsKey(zeitraum))
            {
                this.werte[zeitraum] = wert;
            }
            else
            {
                this.werte.Add(zeitraum, wert);
            }
        }

        internal int GetMaxWertWidth()
        {
            int ret = 0;

            // Own values are measured only for leaf positions or sum rows, so a grouping
            // position's values do not widen the column unless it is a total. Values use the "N2"
            // format of the current culture.
            if ((this.AuswertungsPositionen.Count == 0 && this.Konten.Count == 0) || this.IsSumRow)
            {
                using (Font font = AuswertungPositionStyle.FromStyle(this.wertStyle, this.auswertung.Offset))
                {
                    foreach (var zeitraum in this.Werte.Keys)
                    {
                        Size size = InternalTextRenderer.MeasureText(this.Werte[zeitraum].ToString("N2"), font);

                        if (size.Width > ret)
                        {
                            ret = size.Width;
                        }
                    }
                }
            }

            // Account values and all descendants are measured too; the result is the widest text
            // in the subtree, or 0 if nothing is measured.
            foreach (BilanzAuswertungPositionKonto konto in this.konten)
            {
                int width = konto.GetMaxWertWidth();

                if (width > ret)
                {
                    ret = width;
                }
            }

            foreach (BilanzAuswertungPosition child in this.AuswertungsPositionen)
            {
                int width = child.GetMaxWertWidth();

                if (width > ret)
                {
                    ret = width;
                }
            }

            return ret;
        }

        public int GetMaxNumWidth()
        {
            int ret = 0;

            using (Font font = AuswertungPositionStyle.FromStyle(this.TextStyle, this.auswertung.Offset))
            {
                Size size = InternalTextRenderer.MeasureText(this.nummerierung, font);
                // Three extra units of padding per numbering text; the result is the widest padded
                // numbering over the subtree.
                size.Width += 3;

                if (size.Width > ret)
                {
                    ret = size.Width;
                }
            }

            foreach (BilanzAuswertungPosition child in this.AuswertungsPositionen)
            {
                int width = child.GetMaxNumWidth();

                if (width > ret)
                {
                    ret = width;
                }
            }

            return ret;
        }

        internal int GetMaxKontoNumWidth()
        {
            int ret = 0;

            // Account numbers are measured in the text font's family and size but always without
            // bold, italic or other style bits.
            using (Font font = AuswertungPositionStyle.FromStyle(new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular), this.auswertung.Offset))
            {
                foreach (var konto in this.Konten)
                {
                    // Account number 0 is formatted as "0000" so it takes a four-digit width; any
                    // other number uses its plain digits, e.g. 1200 gives "1200".
                    string k = konto.Konto != 0 ? string.Format("{0}", konto.Konto) : string.Format("{0:0000}", konto.Konto);
                    int width = InternalTextRenderer.MeasureText(k, font).Width;

                    if (width > ret)
                    {
                        ret = width;
                    }
                }
            }

            foreach (BilanzAuswertungPosition child in this.AuswertungsPositionen)
            {
                int width = child.GetMaxKontoNumWidth();

                if (width > ret)
                {
                    ret = width;
                }
            }

            return ret;
        }

        /// <summary>
        /// Depth-first in pre-order: this position first, then each child's subtree in list order.
        /// </summary>
        internal List<BilanzAuswertungPosition> GetFlatList()
        {
            List<BilanzAuswertungPosition> ret = new List<BilanzAuswertungPosition>();
            ret.Add(this);

            foreach (var child in this.auswertungsPositionen)
            {
                ret.AddRange(child.GetFlatList());
            }

            return ret;
        }

        public bool CanShowVorspalte()
        {
            // The running maximum starts at this position's own number, so any nonzero number
            // below it clears numEqual.
            uint topPosNummer = this.OriginalNummerierung;
            bool numEqual = true;

            // Aktiva and Passiva are treated as one area, and every other value, including Aufwand
            // and Ertrag, as the combined income area.
            BilanzBereich tmpBereich = (this.BilanzBereich == BilanzBereich.Aktiva || this.BilanzBereich == BilanzBereich.Passiva) ? BilanzBereich.Aktiva | BilanzBereich.Passiva : BilanzBereich.Aufwand | BilanzBereich.Ertrag;
            foreach (BilanzAuswertungPosition pos in this.auswertung.GetBilanzBereich(tmpBereich))
            {
                // Positions numbered 0 are skipped in both the maximum and the equality check.
                if (pos.OriginalNummerierung != 0)
                {
                    if (pos.OriginalNummerierung > topPosNummer)
                    {
                        topPosNummer = pos.OriginalNummerierung;
                    }

                    if (numEqual && topPosNummer != pos.OriginalNummerierung)
                    {
                        numEqual = false;
                    }
                }
            }
    
            // True only when this position holds the highest nonzero number in the area and some
            // other nonzero number is lower. Example: numbers 2, 1 with this at 2 gives true; all
            // at 2, or this at 1 with another at 2, gives false; a position numbered 0 always
            // gives false.
            return (topPosNummer == this.OriginalNummerierung) && !numEqual;
        }

        internal Dictionary<int, Dictionary<uint, decimal>> GetDavonPositionen()
        {
            Dictionary<int, Dictionary<uint, decimal>> ret = new Dictionary<int, Dictionary<uint, decimal>>();

            // Copies each inner dictionary so callers can add to the result without touching this
            // position's own DDavonPositionen.
            foreach (KeyValuePair<int, Dictionary<uint, decimal>> entry in this.DDavonPositionen)
            {
                ret.Add(entry.Key, new Dictionary<uint, decimal>(entry.Value));
            }

            foreach (BilanzAuswertungPosition pos in this.AuswertungsPositionen)
            {
                Dictionary<int, Dictionary<uint, decimal>> childRet = pos.GetDavonPositionen();

                // Child sums are merged per breakdown key and period, creating missing entries at
                // zero first. Example: own {1: {1: 5}} plus child {1: {1: 3, 2: 2}} gives {1: {1:
                // 8, 2: 2}}.
                foreach (int key in childRet.Keys)
                {
                    if (!ret.ContainsKey(key))
                    {
                        ret.Add(key, new Dictionary<uint, decimal>());
                    }

                    foreach (uint z in childRet[key].Keys)
                    {
                        if (!ret[key].ContainsKey(z))
                        {
                            ret[key].Add(z, 0);
                        }

                        ret[key][z] += childRet[key][z];
                    }
                }
            }

            return ret;
        }

        public decimal GetBereichSumme(uint nummer)
        {
            // Stays None when the position's area is neither balance nor income side.
            var bilanzBereich = BilanzBereich.None;

            //Zusammenfassen der Sublayouts.
            switch (this.BilanzBereich)
            {
                case BilanzBereich.Aktiva:
                case BilanzBereich.Passiva:
                    // A balance position sums only its own side, Aktiva or Passiva, not both.
                    bilanzBereich = this.BilanzBereich;
                    break;

                case BilanzBereich.Ertrag:
                case BilanzBereich.Aufwand:
                    bilanzBereich = BilanzBereich.Ertrag | BilanzBereich.Aufwand;
                    break;
            }

            decimal val = 0;

            foreach (BilanzAuswertungPosition pos in this.Auswertung.GetBilanzBereich(bilanzBereich))
            {
                // True for the combined income area, so income totals use the 100-percent flag
                // while balance totals use the positions numbered 1.
                if ((BilanzBereich.Ertrag == (bilanzBereich & BilanzBereich.Ertrag)) || (BilanzBereich.Aufwand == (bilanzBereich & BilanzBereich.Aufwand)))
                {
                    if (pos.Kennzeichen100Prozent)
                        val += pos.Werte[nummer];
                }
                else
                {
                    if (pos.OriginalNummerierung == 1)
                    {
                        val += pos.Werte[nummer];
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Anzahl der Leerzeilen vor der Postition
        /// </summary>
        public uint LeerzeilenVor
        {
            get { return leerzeilenVor; }
            set { this.leerzeilenVor = value; }
        }

        /// <summary>
        /// Anzahl der Leerzeielen nach der Position
        /// </summary>
        public uint LeerzeilenNach
        {
            get { return leerzeilenNach; }
            set { this.leerzeilenNach = value; }
        }
    }
}
