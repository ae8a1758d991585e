using Vallalia.Bilanz.Tools;
using Vallalia.Rechnungswesen;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// Stellt eine Zeile in einer Bilanzauswertung dar.
    /// </summary>
    [System.Serializable]
    internal class BilanzAuswertungPosition
    {
        private string nummerierung;
        private string bezeichnung;
        private GliederungPositionstyp summenzeile;
        private string bezeichnungWithoutNewLines;

        /// <summary>
        /// Unterpositionen einer Summenzeile
        /// </summary>
        private List<BilanzAuswertungPosition> auswertungsPositionen;

        /// <summary>
        /// Die Konten, die hinter dieser Zeile liegen.
        /// </summary>
        private List<BilanzAuswertungPositionKonto> konten;

        /// <summary>
        /// Die Werte für die verschiedenen Wirtschaftsjahre.
        /// </summary>
        private Dictionary<CalcZeitraum, decimal> werte;

        // Styles
        private AuswertungPositionStyle textStyle;
        private AuswertungPositionStyle wertStyle;
        private BilanzAuswertung auswertung;
        private bool formel;
        private bool formelInSum;
        private bool isLast;
        private BilanzBereich bilanzBereich;
        private Zusatzauswertung zusatzauswertung;
        private BilanzAuswertungPosition parentPosition;
        private string davonPositionen;
        private GliederungNumerierung originalNummerierung;
        private Dictionary<int, Dictionary<CalcZeitraum, decimal>> dDavonPositionen;
        private bool nichtWeiterNummerieren;
        private bool nummerierungUnterdruecken;

        /// <summary>
        /// Alle Positionen mit Prozentwert in der Aufwand-/Ertragsrechnung zu dieser anlegen
        /// </summary>
        private bool kennzeichen100Prozent;
        private bool isSplitPos;
        private uint leerzeilenVor = 0;
        private uint leerzeilenNach = 0;

        public BilanzAuswertungPosition(BilanzAuswertung auswertung)
        {
            this.auswertungsPositionen = new List<BilanzAuswertungPosition>();
            this.konten = new List<BilanzAuswertungPositionKonto>();
            this.werte = new Dictionary<CalcZeitraum, decimal>();
            this.dDavonPositionen = new Dictionary<int, Dictionary<CalcZeitraum, decimal>>();
            TmpKonten = new Dictionary<long, Konto>();
            this.auswertung = auswertung;
        }

        public Dictionary<long, Konto> TmpKonten { get; set; }

        /// <summary>
        /// Die Nummerierung der Zeile (z.B. 1 oder 1.1 oder A oder A.I.1)
        /// </summary>
        public string Nummerierung
        {
            get { return nummerierung; }
            set { this.nummerierung = value; }
        }

        /// <summary>
        /// Die Bezeichnung der Zeile (z.B. "Aktivvermögen")
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set
            {
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    // The cached newline-free text belongs to the old value, so it is cleared and
                    // rebuilt lazily by GetBezeichnung on the next request.
                    bezeichnungWithoutNewLines = null; //reset
                }
            }
        }

        /// <summary>
        /// Get Bezeichnung with or without removing newlines
        /// </summary>
        /// <param name="removeNewLines"></param>
        /// <returns></returns>
        internal string GetBezeichnung(bool removeNewLines)
        {
            if (!removeNewLines)
                return this.Bezeichnung;
            else
            {
                // A null cache marks "not yet computed"; it is filled once per Bezeichnung value
                // and reused afterwards.
                if (bezeichnungWithoutNewLines == null)
                    bezeichnungWithoutNewLines = BilanzAuswertungHelper.RemoveNewLines(this.Bezeichnung, true);
                return bezeichnungWithoutNewLines;
            }
        }

        /// <summary>
        /// Die Konten, die in der Zeile ausgewertet werden.
        /// </summary>
        public List<BilanzAuswertungPositionKonto> Konten
        {
            get { return konten; }
        }

        /// <summary>
        /// Die Werte der Konten im Zeitraum.
        /// </summary>
        public Dictionary<CalcZeitraum, decimal> Werte
        {
            get { return werte; }
        }

        /// <summary>
        /// Die Summenzeilen-Berechnung wird ausgeführt.
        /// </summary>
        public GliederungPositionstyp Summenzeile
        {
            get { return summenzeile; }
            set { this.summenzeile = value; }
        }

        /// <summary>
        /// Die Formel wird berechnet.
        /// </summary>
        public bool Formel
        {
            get { return formel; }
            set { formel = value; }
        }

        /// <summary>
        /// Soll bei dieser Summenzeile die Formel in der Summe enthalten sein?
        /// </summary>
        public bool FormelInSum
        {
            get { return formelInSum; }
            set { formelInSum = value; }
        }

        /// <summary>
        /// Die Auswertung in der sich die Position befindet.
        /// </summary>
        public BilanzAuswertung Auswertung
        {
            get { return auswertung; }
            set { this.auswertung = value; }
        }

        /// <summary>
        /// Gibt an, ob die Positionen die letzte in einer Spalte ist (hartes Ende)
        /// </summary>
        public bool IsLast
        {
            get { return isLast; }
            set { isLast = value; }
        }

        /// <summary>
        /// Der Bereich in dem sich die Position befindet. Kann null sein.
        /// </summary>
        public BilanzBereich BilanzBereich
        {
            get { return bilanzBereich; }
            set { this.bilanzBereich = value; }
        }

        /// <summary>
        /// Die Elternposition. Kann null sein.
        /// </summary>
        public BilanzAuswertungPosition ParentPosition
        {
            get { return parentPosition; }
            internal set { this.parentPosition = value; }
        }

        /// <summary>
        /// Zeile mit "davon"-Werten.
        /// </summary>
        public string DavonPositionen
        {
            get { return davonPositionen; }
            set { davonPositionen = value; }
        }

        /// <summary>
        /// Die normale Nummerierung aus der Gliederung.
        /// </summary>
        public GliederungNumerierung OriginalNummerierung
        {
            get { return this.originalNummerierung; }
            set { this.originalNummerierung = value; }
        }


        /// <summary>
        /// Key = die ParentId der Summenzeile, in der die davon-Position steht
        /// </summary>
        public Dictionary<int, Dictionary<CalcZeitraum, decimal>> DDavonPositionen
        {
            get { return dDavonPositionen; }
            set { dDavonPositionen = value; }
        }

        public Zusatzauswertung Zusatzauswertung
        {
            get { return zusatzauswertung; }
            set { zusatzauswertung = value; }
        }

        /// <summary>
        /// Wird z.B. bei einer Unterposition mit "+" gesetzt.
        /// </summary>
        public bool NichtWeiterNummerieren
        {
            get { return nichtWeiterNummerieren; }
            set { nichtWeiterNummerieren = value; }
        }

        /// <summary>
        /// Soll die Nummerierung der Position unterdrückt werden?
        /// </summary>
        public bool NummerierungUnterdruecken
        {
            get { return nummerierungUnterdruecken; }
            set { nummerierungUnterdruecken = value; }
        }

        /// <summary>
        /// Alle Positionen mit Prozentwert in der Aufwand-/Ertragsrechnung zu dieser anlegen.
        /// Wichtig: nur Summen-Positionen sind hierfür aktiv
        /// </summary>
        public bool Kennzeichen100Prozent
        {
            get { return kennzeichen100Prozent; }
            set { kennzeichen100Prozent = value; }
        }


        /// <summary>
        /// Ist diese Position eine Summenzeile
        /// </summary>
        public bool IsSumRow
        {
            get
            {
                switch (this.Summenzeile)
                {
                    case GliederungPositionstyp.UmsatzErg:
                    case GliederungPositionstyp.Enderg:
                    case GliederungPositionstyp.Rohertrag:
                    case GliederungPositionstyp.BetriebserfolgKalk:
                    case GliederungPositionstyp.BetriebserfolgSachl:
                    case GliederungPositionstyp.BeAufwand:
                    case GliederungPositionstyp.BeErgebnis:
                    case GliederungPositionstyp.SonstAufwand:
                        return true;
                    default:
                        return false;
                }
            }
        }
        

        /// <summary>
        /// Ist diese Position eine Zsichenergebnis-Summenzeile
        /// </summary>
        public bool IsZwischSumRow
        {
            get
            {
                if (this.Formel)
                    return !this.FormelInSum;
                switch (this.Summenzeile)
                {
                    case GliederungPositionstyp.ZwischAufwandAus:
                    case GliederungPositionstyp.ZwischAufwandEin:
                    case GliederungPositionstyp.ZwischErgAus:
                    case GliederungPositionstyp.ZwischErgEin:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsSplitPos
        {
            get { return isSplitPos; }
            set { isSplitPos = value; }
        }

        #region Unterpositionen

        /// <summary>
        /// Unterpositionen einer Summenzeile
        /// </summary>
        public List<BilanzAuswertungPosition> AuswertungsPositionen
        {
            get { return auswertungsPositionen; }
        }

        public void AddPosition(BilanzAuswertungPosition pos)
        {
            this.auswertungsPositionen.Add(pos);
            pos.ParentPosition = this;
        }

        public void AddPositionRange(IEnumerable<BilanzAuswertungPosition> positions)
        {
            foreach (var pos in positions)
            {
                AddPosition(pos);
            }
        }
        #endregion

        /// <summary>
        /// Die Styles der Position. Mit der Ausnahme von FamilyName wird nur 
        /// der FontStyle beachtet.
        /// </summary>
        public AuswertungPositionStyle TextStyle
        {
            get { return textStyle; }
            set
            {
                // The family name and the base font style always come from the evaluation's
                // DefaultStyle; only the size and the FontStyle of the given value are used, OR-ed
                // onto the default style (a bold default stays bold). Setting this before
                // Auswertung is assigned throws, since the default style is read from it.
                textStyle = new AuswertungPositionStyle(this.auswertung.DefaultStyle.FamilyName, value.Size, value.FontStyle | this.auswertung.DefaultStyle.FontStyle);
            }
        }

        /// <summary>
        /// Style of the wert
        /// </summary>
        public AuswertungPositionStyle WertStyle
        {
            get { return wertStyle; }
            set { wertStyle = value; }
        }

        /// <summary>
        /// Fügt einen Wert aus einem Zeitraum hinzu.
        /// </summary>
        /// <param name="zr"></param>
        /// <param name="wert"></param>
        public void AddWerte(CalcZeitraum zr, decimal wert)
        {
            // An existing value for the same period is overwritten, not added to, so calling this
            // twice for one period keeps the last value.
            if (this.werte.ContainsKey(zr))
                this.werte[zr] = wert;
            else
                this.werte.Add(zr, wert);
        }
        #region Positionsbreiten

        internal int GetMaxWertWidth()
        {
            int result = 0;
            // A row's own values are only measured if it has neither accounts nor sub-positions,
            // or if it is a sum row. The width returned is the widest "N2" value found in the row
            // itself, its accounts or any sub-position at any depth, and 0 if there are no values.
            if ((this.AuswertungsPositionen.Count == 0 && this.Konten.Count == 0)
                || this.IsSumRow)
            {
                // Wenn die Position nur aus Werten besteht oder eine Summenzeile ist,
                // dann zeige die eigene Breite an
                using (var font = AuswertungPositionStyle.FromStyle(wertStyle, this.auswertung.Offset))
                {
                    foreach (CalcZeitraum zr in this.werte.Keys)
                    {
                        Size s = InternalTextRenderer.MeasureText(werte[zr].ToString("N2"), font);
                        if (s.Width > result)
                            result = s.Width;
                    }
                }
            }
            // Breiten der einzelnen Konten berücksichtigen
            foreach (var konto in this.konten)
            {
                int maxW = konto.GetMaxWertWidth();
                if (maxW > result)
                    result = maxW;
            }

            // Breiten der einzelnen Positionen berücksichtigen
            foreach (var pos in this.auswertungsPositionen)
            {
                int maxW = pos.GetMaxWertWidth();
                if (maxW > result)
                    result = maxW;
            }
            return result;
        }

        public int GetMaxNumWidth()
        {
            int result = 0;
            using (var font = AuswertungPositionStyle.FromStyle(this.TextStyle, this.auswertung.Offset))
            {
                Size s = InternalTextRenderer.MeasureText(nummerierung, font);
                // Three extra pixels keep the numbering clear of the text that follows it.
                s.Width += 3;
                if (s.Width > result)
                    result = s.Width;
            }
            // Breiten der einzelnen Positionen berücksichtigen
            foreach (var pos in this.auswertungsPositionen)
            {
                int maxW = pos.GetMaxNumWidth();
                if (maxW > result)
                    result = maxW;
            }
            return result;
        }

        internal int GetMaxKontoNumWidth()
        {
            int result = 0;
            // Account numbers are always measured in regular weight, whatever FontStyle the row's
            // text style carries.
            using (var font = AuswertungPositionStyle.FromStyle(new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular), this.auswertung.Offset))
            {
                // Breiten der einzelnen Konten berücksichtigen
                foreach (var konto in this.konten)
                {
                    var width = InternalTextRenderer.MeasureText(konto.KontoNummer, font).Width;
                    if (width > result)
                        result = width;
                }
            }
            // Breiten der einzelnen Positionen berücksichtigen
            foreach (var pos in this.auswertungsPositionen)
            {
                int maxW = pos.GetMaxKontoNumWidth();
                if (maxW > result)
                    result = maxW;
            }
            return result;
        }

        #endregion


        #region Helfer

        /// <summary>
        /// Erzeugt die abgeflachte Liste mit den Positionen und den Unterpositionen
        /// </summary>
        /// <returns></returns>
        internal List<BilanzAuswertungPosition> GetFlatList()
        {
            // Depth-first pre-order: each position comes before its own sub-positions, which is
            // the order rows are rendered in.
            List<BilanzAuswertungPosition> result = new List<BilanzAuswertungPosition>();

            result.Add(this);
            foreach (var pos in auswertungsPositionen)
            {
                result.AddRange(pos.GetFlatList());
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Vorspalte anzeigen
        /// </summary>
        /// <returns></returns>
        public bool CanShowVorspalte()
        {
            // Returns true only when this row has the highest numbering level in its half of the
            // report (balance sheet or profit and loss) and at least two different levels occur
            // there. Positions with GliederungNumerierung.None are ignored.
            int diff = (int)this.OriginalNummerierung;
            bool useDiff = true;
            BilanzBereich relevantBereich = (this.BilanzBereich == BilanzBereich.Aktiva || this.BilanzBereich == BilanzBereich.Passiva)
                ? BilanzBereich.Aktiva | BilanzBereich.Passiva
                : BilanzBereich.Ertrag | BilanzBereich.Aufwand;
            var positions = auswertung.GetBilanzBereich(relevantBereich);
            foreach (var pos in positions)
            {
                if (pos.OriginalNummerierung != GliederungNumerierung.None)
                {
                    if ((int)pos.OriginalNummerierung > diff)
                        diff = (int)pos.OriginalNummerierung;
                    if (useDiff && diff != (int)pos.OriginalNummerierung)
                        useDiff = false;
                }
            }
            return diff == (int)this.OriginalNummerierung && !useDiff;
        }

        internal Dictionary<int, Dictionary<CalcZeitraum, decimal>> GetDavonPositionen()
        {
            // Alle Davon-Positionen der Unterpositionen zusammenfassen
            // Es gibt jeweils eine pro Summenzeile
            Dictionary<int, Dictionary<CalcZeitraum, decimal>> result = new Dictionary<int, Dictionary<CalcZeitraum, decimal>>();
            foreach (KeyValuePair<int, Dictionary<CalcZeitraum, decimal>> own in this.DDavonPositionen)
                result.Add(own.Key, new Dictionary<CalcZeitraum, decimal>(own.Value));
            foreach (BilanzAuswertungPosition pos in this.AuswertungsPositionen)
            {
                Dictionary<int, Dictionary<CalcZeitraum, decimal>> subResult = pos.GetDavonPositionen();
                foreach (int parentId in subResult.Keys)
                {
                    if (!result.ContainsKey(parentId))
                        result.Add(parentId, new Dictionary<CalcZeitraum, decimal>());
                    foreach (CalcZeitraum zr in subResult[parentId].Keys)
                    {
                        if (!result[parentId].ContainsKey(zr))
                            result[parentId].Add(zr, decimal.Zero);
                        result[parentId][zr] += subResult[parentId][zr];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Ermittelt die Bereichs-Summen des übergebenen Zeitraums
        /// </summary>
        /// <param name="zr"></param>
        public decimal GetBereichSumme(CalcZeitraum zr)
        {
            BilanzBereich relevantBereich = BilanzBereich.None;
            switch (this.BilanzBereich)
            {
                case BilanzBereich.Aktiva:
                case BilanzBereich.Passiva:
                    relevantBereich = this.BilanzBereich;
                    break;
                case BilanzBereich.Ertrag:
                case BilanzBereich.Aufwand:
                    relevantBereich = BilanzBereich.Ertrag | BilanzBereich.Aufwand;
                    break;
            }
            decimal summe = 0;
            var positions = this.Auswertung.GetBilanzBereich(relevantBereich);
            foreach (var pos in positions)
            {
                // relevantBereich does not depend on pos, so the branch is the same for every
                // position. In profit and loss only positions flagged Kennzeichen100Prozent are
                // summed; in Aktiva or Passiva only positions with numbering A_B are summed.
                if ((BilanzBereich.Aufwand & relevantBereich) == BilanzBereich.Aufwand
                    || (BilanzBereich.Ertrag & relevantBereich) == BilanzBereich.Ertrag)
                {
                    // Werte must contain zr for every summed position, otherwise the indexer
                    // throws KeyNotFoundException.
                    if (pos.Kennzeichen100Prozent)
                        summe += pos.Werte[zr];
                }
                else
                {
                    if (pos.OriginalNummerierung == GliederungNumerierung.Numerierung1)
                        summe += pos.Werte[zr];
                }
            }
            return summe;
        }

        /// <summary>
        /// How many linebreaks before current row
        /// </summary>
        public uint LeerzeilenVor
        {
            get { return leerzeilenVor; }
            set { leerzeilenVor = value; }
        }

        /// <summary>
        /// How many linebreaks before next row
        /// </summary>
        public uint LeerzeilenNach
        {
            get { return leerzeilenNach; }
            set { leerzeilenNach = value; }
        }
    }
}
