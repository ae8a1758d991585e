/*
 * Models one node of a depreciation report tree, where each position holds child positions and
 * accounts and its totals are summed recursively from both. AddAfaAuswertungPosition and
 * AddAfaAuswertungPositionKonto set the back link on the added item. The exposed lists can also be
 * edited directly, which skips those links. The layout helpers measure numbering, values and
 * heights with fonts built from the position's styles and the report's Offset. The numbering and
 * value width helpers descend into children only while OriginalNummerierung is below the settings'
 * Verdichtungsform. PositionFromBilanzPosition builds a node from a balance sheet position without
 * its children or accounts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vallalia.Stamm;
using Vallalia.Tools;
using Vallalia.Interop.Fibu;
using Vallalia.Bilanz.Tools;
using System.Windows.Forms;

namespace Vallalia.Bilanz.Auswertung.Afa
{
    /// <summary>
    /// Kapselt eine AfaAuswertungsPosition, die Positionen und Konten enthält
    /// </summary>
    public class AfaAuswertungPosition
    {
        #region Fields

        private string nummerierung;
        private string bezeichnung;
        private AuswertungPositionStyle textStyle;
        private AuswertungPositionStyle wertStyle;
        /// <summary>
        /// Owning report, read for the font Offset, the list of periods, the current and prior-year
        /// periods and the settings used by GetMaxLevel.
        /// </summary>
        private readonly AfaAuswertung afaAuswertung;
        private readonly List<AfaAuswertungPosition> afaAuswertungPositionen;
        private readonly List<AfaAuswertungPositionKonto> afaAuswertungPositionKonten;
        /// <summary>
        /// Back link to the enclosing position, written only by the add and remove methods; null
        /// for a top-level node.
        /// </summary>
        private AfaAuswertungPosition parent;
        /// <summary>
        /// Compared with the settings' Verdichtungsform to decide how deep the width and level
        /// calculations descend.
        /// </summary>
        private uint originalNummerierung;
        private uint gliederungsPosition;
        /// <summary>
        /// Blank line counts before and after this position; GetHeight turns each into one line
        /// height of the text font.
        /// </summary>
        private uint leerzeilenVor;
        private uint leerzeilenNach;
        #endregion

        #region ctor
        /// <summary>
        /// Initialisiert das AfaAuswertungPosition Objekt
        /// </summary>
        /// <param name="afaAuswertung">Die zugehörige Auswertung</param>
        public AfaAuswertungPosition(AfaAuswertung afaAuswertung)
        {
            // The child and account lists are created once here and are readonly, so callers
            // holding the list references always see the current contents.
            this.afaAuswertung = afaAuswertung;
            this.afaAuswertungPositionen = new List<AfaAuswertungPosition>();
            this.afaAuswertungPositionKonten = new List<AfaAuswertungPositionKonto>();
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gibt die Nummerierung der Abschlußauswertungsposition an
        /// </summary>
        public string Nummerierung
        {
            get { return this.nummerierung; }
            set { this.nummerierung = value; }
        }

        /// <summary>
        /// Gibt die Bezeichnung der Abschlußauswertungsposition an
        /// </summary>
        public string Bezeichnung
        {
            get { return this.bezeichnung; }
            set { this.bezeichnung = value; }
        }

        /// <summary>
        /// Sums one period over the whole subtree, depth first: each child's recursive total plus
        /// each account's value for that period. With a child at 300 and two accounts at 100 and
        /// 50, the result is 450. An account with no value for the period throws
        /// KeyNotFoundException from its indexer, and that exception ends the whole sum.
        /// </summary>
        public decimal GetBilanzWerte(uint zeitraum)
        {
            decimal retValue = 0;
            foreach (AfaAuswertungPosition pos in this.AfaAuswertungPositionen)
                retValue += pos.GetBilanzWerte(zeitraum);
            foreach (AfaAuswertungPositionKonto konto in this.AfaAuswertungPositionKonten)
                retValue += konto[zeitraum];
            return retValue;
        }

        /// <summary>
        /// Builds the combined depreciation figures of the subtree by folding every child's
        /// recursive result and then every account's AfaKontenwert into a fresh
        /// ExtendedAfaKontenwert through AfaAuswertungHelper.Addiere. The order is children first,
        /// then accounts.
        /// </summary>
        public ExtendedAfaKontenwert GetAfaWerte()
        {
            ExtendedAfaKontenwert retValue = new ExtendedAfaKontenwert();
            foreach (AfaAuswertungPosition pos in this.afaAuswertungPositionen)
            {
                ExtendedAfaKontenwert posWert = pos.GetAfaWerte();
                retValue = AfaAuswertungHelper.Addiere(retValue, posWert);
            }
            foreach (AfaAuswertungPositionKonto konto in this.AfaAuswertungPositionKonten)
            {
                ExtendedAfaKontenwert kontoWert = konto.AfaKontenwert;
                retValue = AfaAuswertungHelper.Addiere(retValue, kontoWert);
            }
            return retValue;
        }

        /// <summary>
        /// Gibt den Textstil der Abschlußauswertungsposition an
        /// </summary>
        public AuswertungPositionStyle TextStyle
        {
            get { return this.textStyle; }
            set { this.textStyle = value; }
        }

        /// <summary>
        /// Gibt den Wertstil der Abschlußauswertungsposition an
        /// </summary>
        public AuswertungPositionStyle WertStyle
        {
            get { return this.wertStyle; }
            set { this.wertStyle = value; }
        }

        /// <summary>
        /// Gibt die untergeordneten Abschlußauswertungspositionen an.
        /// </summary>
        public List<AfaAuswertungPosition> AfaAuswertungPositionen
        {
            get { return this.afaAuswertungPositionen; }
        }

        /// <summary>
        /// Gibt die Konten an, die dieser Abschlußauswertungsposition zugeordnet sind
        /// </summary>
        public List<AfaAuswertungPositionKonto> AfaAuswertungPositionKonten
        {
            get { return this.afaAuswertungPositionKonten; }
        }

        public AfaAuswertung AfaAuswertung
        {
            get { return this.afaAuswertung; }
        }

        /// <summary>
        /// The setter is internal, so outside the assembly the link can only change through the add
        /// and remove methods.
        /// </summary>
        public AfaAuswertungPosition Parent
        {
            get { return this.parent; }
            internal set { this.parent = value; }
        }
        #endregion

        #region Auswerunglogik
        /// <summary>
        /// Bestimmt die ursprüngliche Nummerierung (so wie in der Gliederung) der
        /// Abschlußauswertungsposition
        /// </summary>
        public uint OriginalNummerierung
        {
            get { return originalNummerierung; }
            set { originalNummerierung = value; }
        }

        /// <summary>
        /// Gibt die Position der Abschlußauswertungsposition in der Gliederung an.
        /// </summary>
        public uint GliederungsPosition
        {
            get { return gliederungsPosition; }
            set { gliederungsPosition = value; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Fügt dieser Abschlußauswertungsposition eine andere 
        /// Abschlußauswertungsposition als untergeordnete Position hinzu.
        /// </summary>
        /// <param name="pos">Die Abschlußauswertungsposition.</param>
        public void AddAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            // The parent link is set before the item is added, and nothing checks for duplicates:
            // adding the same position twice lists it twice, and it is then counted twice by
            // GetBilanzWerte and GetAfaWerte.
            pos.Parent = this;
            this.afaAuswertungPositionen.Add(pos);
        }

        /// <summary>
        /// Fügt dieser Abschlußauswertungsposition ein Konto hinzu.
        /// </summary>
        /// <param name="konto">Das Konto.</param>
        public void AddAfaAuswertungPositionKonto(AfaAuswertungPositionKonto konto)
        {
            // Same pattern as for child positions: the account is pointed at this position, and it
            // can be appended more than once.
            konto.AfaAuswertungPosition = this;
            this.afaAuswertungPositionKonten.Add(konto);
        }

        /// <summary>
        /// Entfernt eine Abschlußauswertungsposition von dieser Position
        /// </summary>
        /// <param name="pos">Die zu entfernende Position</param>
        public void RemoveAfaAuswertungPosition(AfaAuswertungPosition pos)
        {
            // The parent link is cleared even when pos is not in this list. List.Remove drops only
            // the first occurrence of a duplicate.
            pos.Parent = null;
            if (this.afaAuswertungPositionen.Contains(pos))
            {
                this.afaAuswertungPositionen.Remove(pos);
            }           
        }

        /// <summary>
        /// Entfernt ein AfaAuswertungPositionKonto von dieser Position
        /// </summary>
        /// <param name="konto">Das zu entfernende Konto</param>
        public void RemoveAfaAuswertungPositionKonto(AfaAuswertungPositionKonto konto)
        {
            // As with positions, the account's link is cleared whether or not it is found here.
            konto.AfaAuswertungPosition = null;
            if (this.afaAuswertungPositionKonten.Contains(konto))
            {
                this.afaAuswertungPositionKonten.Remove(konto);
            }
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Fügt dieser Abschlußauswertungsposition mehrere 
        /// Abschlußauswertungspositionen als untergeordnete Positionen hinzu.
        /// </summary>
        /// <param name="positionen">Die Abschlußauswertungspositionen.</param>
        internal void AddAfaAuswertungPositionRange(IEnumerable<AfaAuswertungPosition> positionen)
        {
            // Goes through AddAfaAuswertungPosition for each item, so every added child gets its
            // Parent set. An empty sequence changes nothing.
            foreach(AfaAuswertungPosition pos in positionen)
                this.AddAfaAuswertungPosition(pos);
        }

        /// <summary>
        /// Returns the descendants in pre-order, without this position itself. For children B
        /// (which has child C) and D, the result is B, C, D.
        /// </summary>
        internal List<AfaAuswertungPosition> GetFlatList()
        {
            List<AfaAuswertungPosition> retValue = new List<AfaAuswertungPosition>();
            foreach (AfaAuswertungPosition pos in afaAuswertungPositionen)
            {
                retValue.Add(pos);
                retValue.AddRange(pos.GetFlatList());
            }
            return retValue;
        }

        /// <summary>
        /// Liefert die maximal Breite der Nummerierung
        /// </summary>
        internal int GetMaxNumWidth(AuswertungsEinstellungen einstellungen)
        {
            int retVal = 0;
            // The font comes from TextStyle shifted by the report Offset and is disposed when the
            // block ends.
            using (Font f = AuswertungPositionStyle.FromStyle(this.TextStyle, afaAuswertung.Offset))
            {
                Size sz = InternalTextRenderer.MeasureText(this.nummerierung, f);
                // Adds three units of spacing to the measured text width. A numbering 40 wide
                // yields 43.
                sz.Width += 3;
                if (sz.Width > retVal)
                    retVal = sz.Width;
            }
            // Children are measured only while this position sits above the condensing level. At
            // or below that level, only its own numbering counts.
            if (this.OriginalNummerierung < (uint)einstellungen.Verdichtungsform)
            {
                foreach (AfaAuswertungPosition pos in this.AfaAuswertungPositionen)
                {
                    int wdth = pos.GetMaxNumWidth( einstellungen);
                    if (wdth > retVal)
                        retVal = wdth;
                }
            }
            return retVal;
        }



        /// <summary>
        /// Liefert die maximale Breite der Werte dieser Übersichtsseite
        /// </summary>
        internal int GetMaxWerteWidth( AuswertungsEinstellungen einstellungen)
        {
            // Returns the widest value string this position prints. It takes either the maximum
            // over its children or, at the condensing level or when there are no children, the
            // widths of the columns chosen by AnlangespiegelArt.
            int retVal = 0;

            //Falls dies nicht der der letzte Aggregationsstep in den Einstellungen ist
            //und es Kinderpositionen gibt, erhalten die Kinderpositionen den
            //Ehrenpreis in Sachen größer breitester Wert
            //(Basically wird hier die recursion in die Unterpositionen eingitätet,
            //falls dies notwendig ist)
            if (this.OriginalNummerierung < (uint)einstellungen.Verdichtungsform && this.afaAuswertungPositionen.Count > 0)
                foreach (AfaAuswertungPosition childPos in this.AfaAuswertungPositionen)
                {
                    int wdth = childPos.GetMaxWerteWidth( einstellungen);
                    if (wdth > retVal)
                        retVal = wdth;
                }
            else //Ansonsten findet hier der eigentliche Konvertierungsprozess statt, in dem
                 //die Position aus der Bilanzauswertung in eine Temporärposition umgerechnet wird
            {
                // Either period may be null. The branches below then measure 0 for the missing
                // balance instead of calling GetBilanzWerte.
                Zeitraum zeitraumAktuell = afaAuswertung.GetAktuellZeitraum();
                Zeitraum zeitraumVorjahr = afaAuswertung.GetVorjahrZeitraum();

                // Values are measured in the WertStyle font, not the text font.
                using (Font f = AuswertungPositionStyle.FromStyle(this.WertStyle, afaAuswertung.Offset))
                {
                    // Combined figures of the whole subtree, computed once and reused by every
                    // column measured below.
                    AfaKontenwert wert = this.GetAfaWerte();
                    //Während man mit den EinzeldruckFunktionen durchaus negative Werte eingeben kann
                    //werden sie die nicht (mehr) wirklich als solches angezeigt. 
                    //Das Folgende stellt also den Versuch dar, dem Benutzer in der übersicht einen
                    //Hinweis zu geben, dass dies der Fall ist. Es wird also jeder Wert in der Auswertung
                    //ungeachet seiner Art mit diesen Formeln überprüft.
                    int wdth = 0;
                    // Only the first period in Zeitraeume goes through the roll-forward check.
                    bool istErsterZeitraum = true;
                    foreach (Zeitraum zeitraum in afaAuswertung.Zeitraeume)
                    {
                        // Each period's balance is measured as plain N2 text. The widest, wdth,
                        // enters the result only in the 7-, 8- and 9-column branch.
                        decimal bilanzWert = GetBilanzWerte(zeitraum.Nummer);
                        string s = bilanzWert.ToString("N2");
                        if (istErsterZeitraum)
                        {
                            // Roll-forward check: old book value plus additions and write-ups,
                            // minus disposals, regular and special depreciation, plus transfers,
                            // must equal the balance. For example, 1000 + 200 − 100 = 1100 matches
                            // a balance of 1100, so no asterisk is added.
                            if ((wert.RbwAlt + wert.Zugang + wert.Zuschreibung - wert.AbgangRBW - wert.AfaLfd - wert.SAfaLfd + wert.Umbuchung) != bilanzWert)
                                s += "*";
                            istErsterZeitraum = false;
                        }
                        int zeitraumWdth = InternalTextRenderer.MeasureText(bilanzWert.ToString("N2"), f).Width;
                        if (zeitraumWdth > wdth)
                            wdth = zeitraumWdth;
                    }

                    //Bei der 9 spaltigen Version des Anlagenspiegels wird bekanntlich keine Periodenzeile hinzugefügt.
                    //Wohl aber ist es so, dass in den Spalten die Veränderungen nur für den aktuellen Zeitraum dargestellt werden.
                    //Also haben wir hier eine Fallunterscheidung getroffen.
                    if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS8Spaltig || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS7Spaltig)
                    {
                        // 7-column layout: period widths, opening cost, additions, disposals,
                        // cumulative and current depreciation. The 8-column layout adds transfers,
                        // and the 9-column layout also adds write-ups.
                        if (wdth > retVal)
                            retVal = wdth;

                        int ahkAltWdth = InternalTextRenderer.MeasureText(wert.AhkAlt.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.Zugang.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.AbgangAHK.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;


                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.AfaKum.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.AfaLfd.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig || einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS8Spaltig)
                        {
                            ahkAltWdth = InternalTextRenderer.MeasureText(wert.Umbuchung.ToString("N2"), f).Width;
                            if (ahkAltWdth > retVal)
                                retVal = ahkAltWdth;
                            if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.AS9Spaltig)
                            {
                                ahkAltWdth = InternalTextRenderer.MeasureText(wert.Zuschreibung.ToString("N2"), f).Width;
                                if (ahkAltWdth > retVal)
                                    retVal = ahkAltWdth;
                            }
                        }
                    }
                    else if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.Anlageverzeichnis)
                    {
                        // Account listing layout: opening cost, prior-year balance, additions,
                        // disposals, write-ups, depreciation split into regular and special, and
                        // the current balance.
                        int ahkAltWdth = InternalTextRenderer.MeasureText(wert.AhkAlt.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        // Without a prior-year period, the width of zero formatted as N2 is used
                        // instead.
                        ahkAltWdth = InternalTextRenderer.MeasureText((zeitraumVorjahr != null ? GetBilanzWerte(zeitraumVorjahr.Nummer).ToString("N2") : 0.0.ToString("N2")), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        // A positive transfer is shown with additions. Additions 300 and transfer
                        // 50 give 350, while a transfer of −50 leaves 300.
                        ahkAltWdth = InternalTextRenderer.MeasureText((wert.Zugang + ((wert.Umbuchung > 0) ? wert.Umbuchung : 0)).ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        // A negative transfer is added to the disposals column. Example: disposals
                        // 500 and transfer -200 give 700, measured as "700.00".
                        ahkAltWdth = InternalTextRenderer.MeasureText((wert.AbgangAHK - ((wert.Umbuchung < 0) ? wert.Umbuchung : 0)).ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.Zuschreibung.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        // Cumulative depreciation minus special depreciation. 800 − 200 gives
                        // 200... rather, gives 600.
                        ahkAltWdth = InternalTextRenderer.MeasureText((wert.AfaKum - wert.SAfaKum).ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.SAfaKum.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        // The same roll-forward identity is checked against the current period's
                        // balance. The asterisk is part of the measured text here, so a flagged
                        // value can be one character wider.
                        decimal tmp = (wert.RbwAlt + wert.Zugang + wert.Zuschreibung - wert.AbgangRBW - wert.AfaLfd - wert.SAfaLfd + wert.Umbuchung);
                        decimal bilanzWertAktuell = (zeitraumAktuell != null) ? GetBilanzWerte(zeitraumAktuell.Nummer) : 0;
                        string s = bilanzWertAktuell.ToString("N2");
                        if (bilanzWertAktuell != tmp)
                            s += "*";

                        ahkAltWdth = InternalTextRenderer.MeasureText(s, f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;
                    }
                    else if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.ASNetto)
                    {
                        // Net layout: prior-year balance, additions, disposals, current
                        // depreciation and the checked current balance. Cost and cumulative
                        // columns are not measured here.
                        int ahkAltWdth = InternalTextRenderer.MeasureText((zeitraumVorjahr != null ? GetBilanzWerte(zeitraumVorjahr.Nummer).ToString("N2") : 0.0.ToString("N2")), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        //es kann hier auch ein negativer Wert stehen, 
                        //nur so werden die Formeln im Anlagenspiegel eindeutig!
                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.Zugang.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        //es kann hier auch ein negativer Wert stehen, 
                        //nur so werden die Formeln im Anlagenspiegel eindeutig!
                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.AbgangAHK.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        //es kann hier auch ein negativer Wert stehen, 
                        //nur so werden die Formeln im Anlagenspiegel eindeutig!
                        ahkAltWdth = InternalTextRenderer.MeasureText(wert.AfaLfd.ToString("N2"), f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;

                        decimal tmp = (wert.RbwAlt + wert.Zugang + wert.Zuschreibung - wert.AbgangRBW - wert.AfaLfd - wert.SAfaLfd + wert.Umbuchung);
                        decimal bilanzWertAktuell = (zeitraumAktuell != null) ? GetBilanzWerte(zeitraumAktuell.Nummer) : 0;
                        string s = bilanzWertAktuell.ToString("N2");
                        if (bilanzWertAktuell != tmp)
                            s += "*";

                        ahkAltWdth = InternalTextRenderer.MeasureText(s, f).Width;
                        if (ahkAltWdth > retVal)
                            retVal = ahkAltWdth;
                    }
                    else if (einstellungen.AnlangespiegelArt == AnlagenspiegelArt.ASBrutto)
                    {
                        // Gross layout: cost, movements and new cost, followed by the depreciation
                        // side and the opening and closing book values. Period balances and the
                        // asterisk are not measured here.
                        int ahkWdth = InternalTextRenderer.MeasureText(wert.AhkAlt.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.Zugang.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.AbgangAHK.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.Umbuchung.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.AhkNeu.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        // Opening cumulative depreciation is derived as cost minus book value.
                        // Opening cost 5000 with book value 3000 gives 2000.
                        ahkWdth = InternalTextRenderer.MeasureText((wert.AhkAlt - wert.RbwAlt).ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.AfaLfd.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        // Depreciation leaving with disposals, as disposed cost minus disposed
                        // book value. For example, 900 − 400 gives 500.
                        ahkWdth = InternalTextRenderer.MeasureText((wert.AbgangAHK - wert.AbgangRBW).ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.Zuschreibung.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.AfaKum.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.RbwAlt.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;

                        ahkWdth = InternalTextRenderer.MeasureText(wert.RbwNeu.ToString("N2"), f).Width;
                        if (ahkWdth > retVal)
                            retVal = ahkWdth;
                    }
                }

            }
            return retVal;
        }

        #endregion

        #region PositionFromBilanzPosition

        /// <summary>
        /// Copies numbering position, outline position, name, styles and blank line counts from the
        /// balance sheet position. Nummerierung and Parent stay null, and both lists start empty,
        /// so children and accounts must be added afterwards.
        /// </summary>
        internal static AfaAuswertungPosition PositionFromBilanzPosition(AuswertungsEinstellungen auswertungsEinstellungen, AfaAuswertung afaAuswertung, BilanzAuswertungPosition bilpos)
        {
            return new AfaAuswertungPosition( afaAuswertung)
            {
                OriginalNummerierung = bilpos.OriginalNummerierung,
                GliederungsPosition = bilpos.GliederungsPosition,
                Bezeichnung = bilpos.GetBezeichnung( auswertungsEinstellungen.RemoveNewLinesInBez),
                TextStyle = bilpos.TextStyle,
                WertStyle = bilpos.WertStyle,
                LeerzeilenNach = bilpos.LeerzeilenNach,
                LeerzeilenVor = bilpos.LeerzeilenVor
            };
        }

        #endregion

        /// <summary>
        /// Gibt die Anzahl der Leerzeilen an, die vor dieser Position eingefügt werden.
        /// </summary>
        public uint LeerzeilenVor
        {
            get { return leerzeilenVor; }
            set { leerzeilenVor = value; }
        }

        /// <summary>
        /// Gibt die Anzahl der Leerzeilen an, die nach dieser Position eingefügt werden.
        /// </summary>
        public uint LeerzeilenNach
        {
            get { return leerzeilenNach; }
            set { leerzeilenNach = value; }
        }

        /// <summary>
        /// Liefert die Höhe einer Position im Ausdruck
        /// </summary>
        internal int GetHeight(Size proposedSize, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            // Sums printed height as blank lines before and after, plus the wrapped name, plus the
            // account block, and rounds once at the end. With line height 14, one blank line
            // before and one after, a one-line name, two one-line accounts and LeerzeilenVorKonten
            // set, this gives 28 + 14 + (14 + 28 + 28) = 112.
            double leerzeilenVorSum = 0.0;
            double bezSum = 0.0;
            double kontoSum = 0.0;

            //Die Bezeichnung dieser Position wird zu Beginn berechnet.
            string s = string.IsNullOrEmpty(this.Bezeichnung) ? "T" : this.Bezeichnung;
            // An empty or null name is replaced by "T", so the position still takes one line of
            // height.
            using (Font f = AuswertungPositionStyle.FromStyle(this.TextStyle, afaAuswertung.Offset))
            {
                //Hier ist die Höhe zu holen.
                double leerzeilenHeight = InternalTextRenderer.MeasureTextD("T", f).Height;
                // One blank line is the height of "T" in this position's text font. The blank
                // lines after are added into the same running sum.
                leerzeilenVorSum += this.LeerzeilenVor * leerzeilenHeight;

                // The name is wrapped at the proposed width, so a long name adds several lines.
                bezSum = InternalTextRenderer.MeasureText(s,
                    f, proposedSize, TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height;
                //Leerzeilen nach einfügen
                leerzeilenVorSum += this.LeerzeilenNach * leerzeilenHeight;                
            }

            // Accounts are measured in the regular variant of the text family and size, so a bold
            // heading style does not widen their lines.
            if (afaAuswertungPositionKonten.Count > 0)
            {
                using (Font f2 = AuswertungPositionStyle.FromStyle(
                    new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular),
                    afaAuswertung.Offset))
                {
                    double height = InternalTextRenderer.MeasureTextD("T", f2).Height;
                    // An optional blank line separates the heading from its accounts.
                    if (auswertungsEinstellungen.LeerzeilenVorKonten)
                        kontoSum += height;                    
                    foreach (AfaAuswertungPositionKonto konto in this.afaAuswertungPositionKonten)
                    {
                        // When KontoNummerAnzeigen is set, the account number and name are
                        // measured together as one wrapped string.
                        string sKonto = auswertungsEinstellungen.KontoNummerAnzeigen
                                            ? string.Format("{0} {1}", konto.Konto, konto.Bezeichnung)
                                            : konto.Bezeichnung;
                        TextFormatFlags flags = TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak;
                        var sz = InternalTextRenderer.MeasureText(sKonto, f2, proposedSize, flags);
                        kontoSum += sz.Height;
                    }
                    // Two extra lines are reserved only when there are at least two accounts; a
                    // single account gets none.
                    if (afaAuswertungPositionKonten.Count > 1)
                        kontoSum += height * 2;
                }
            }
            return (int)Math.Round(leerzeilenVorSum + bezSum + kontoSum);
        }

        /// <summary>
        /// Berechnet die größte Breite der Kontonummerierung unter Dieser Position
        /// </summary>
        internal int GetMaxKontoNumWidth()
        {
            // Takes the widest account number in the regular text font over this position and all
            // descendants. Unlike the other width helpers, it recurses regardless of the
            // condensing level.
            int retValue = 0;
            using (Font f = AuswertungPositionStyle.FromStyle(
                new AuswertungPositionStyle(this.TextStyle.FamilyName, this.TextStyle.Size, FontStyle.Regular),
                afaAuswertung.Offset))
            {
                foreach (AfaAuswertungPositionKonto konto in this.AfaAuswertungPositionKonten)
                {
                    // Account number 0 is formatted as "0000" and every other number as plain
                    // digits. For example, 0 gives "0000" and 1200 gives "1200".
                    string s = (konto.Konto != 0) ? string.Format("{0}", konto.Konto) : string.Format("{0:0000}", konto.Konto);
                    int width = InternalTextRenderer.MeasureText(s, f).Width;
                    if (width > retValue)
                        retValue = width;
                }
            }
            foreach(AfaAuswertungPosition pos in this.AfaAuswertungPositionen)
            {
                int width = pos.GetMaxKontoNumWidth();
                if (width > retValue)
                    retValue = width;
            }
            return retValue;
        }

        /// <summary>
        /// Ermittelt den Level dieser Position.
        /// </summary>
        internal int GetMaxLevel(int level)
        {
            // Counts how many levels deep the visible tree goes. A position numbered beyond the
            // condensing level adds no level of its own. At or below that level, a position counts
            // one level and takes the deepest result among its children.
            if (this.OriginalNummerierung > (int)afaAuswertung.Einstellungen.Verdichtungsform)
                return level;
            // For example, GetMaxLevel(0) on a position with one visible child and no
            // grandchildren returns 2.
            int retValue = level + 1;//level dieser position
            foreach (AfaAuswertungPosition pos in this.afaAuswertungPositionen)
            {
                int value = pos.GetMaxLevel(level + 1);
                if (value > retValue)
                    retValue = value;
            }
            return retValue;
        }
    }
}
