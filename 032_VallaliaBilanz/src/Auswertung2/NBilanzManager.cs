using C1.C1Preview;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using System.Collections.Generic;

namespace Vallalia.Bilanz.Auswertung2
{
    class NBilanzManager
    {
        private AuswertungsEinstellungen auswertungsEinstellungen;
        private BilanzAuswertung auswertung;
        private C1PrintDocument doc;
        private SizeD pageSize;
        private int maxWidthNum;
        private int maxWidthWerte;
        private int maxKtoWidth;
        private int textWidth;

        private NBilanzManager(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            this.doc = doc;
            this.auswertung = auswertung;
            this.auswertungsEinstellungen = auswertungsEinstellungen;
        }

        private void Render()
        {
            this.pageSize = BilanzAuswertungHelper.GetPageSize(this.doc);
            this.maxWidthNum = this.auswertung.GetMaxNumWidth();
            this.maxWidthWerte = this.auswertung.GetMaxWertWidth();
            this.maxKtoWidth = this.auswertung.GetMaxKontoNumWidth();

            // Breite des Positionstextes
            int werteWidth = BilanzAuswertungHelper.GetWerteWidth(this.auswertungsEinstellungen, this.maxWidthWerte, this.auswertung);
            // The page width in inches is converted to pixels at 96 dpi, so it matches the widths
            // measured in pixels; the value columns are subtracted from it. Example: 8 in gives
            // 768 px, and with werteWidth 300 the text gets 468 px.
            this.textWidth = (int)new Unit(pageSize.Width, UnitTypeEnum.Inch).ConvertUnit(UnitTypeEnum.Pixel, 96f) - werteWidth;

            this.RenderPositions();
        }

        /// <summary>
        /// Rendert die Positionen
        /// </summary>
        private void RenderPositions()
        {
            int row = 0;
            Dictionary<CalcZeitraum, decimal> ubertrag = new Dictionary<CalcZeitraum, decimal>();

            var table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);
            this.doc.Body.Children.Add(table);
            // The table rows start at index 2, since CreateGliederungsTable is assumed to fill
            // rows 0 and 1 with header content.
            row = 2;

            bool firstSpalte = true;

            // Größe des Übertrages ermitteln
            double unterbrechungsHoehe = BilanzAuswertungHelper.GetUebertragHeight(this.auswertung, this.textWidth, false).Value;
            // A further 20 is added to the carried-forward height as a safety margin, so the
            // carried-forward row still fits at a page break.
            unterbrechungsHoehe += 20;

            // Jede Position ausgeben
            foreach (var pos in auswertung.GetFlatList())
            {
                int level = 0;
                if (auswertungsEinstellungen.AuswertungsTyp != Auswertung.Kontenausweis)
                {
                    level = BilanzAuswertungHelper.GetLevel(pos);
                }

                // Höhe der zu rendernden Position
                Unit posHoehe = BilanzAuswertungHelper.GetPositionHeight(pos, level, auswertungsEinstellungen,
                   !firstSpalte, maxWidthNum, pageSize, maxKtoWidth, this.maxWidthWerte);

                // Aktuelle Größe der Zelle
                double curSize = new Unit(table.CalcSize(new Unit(pageSize.Width, UnitTypeEnum.Inch), Unit.Auto).Height, doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Inch);

                // Falls Unterbrechung sein muss, soll ein Übertrag extra berücksichtigt werden.
                double checkHoehe = 0;
                // Final result rows never get a carried-forward row after them, because
                // DrawPosition closes the table and resets the running total there. They therefore
                // need no extra space reserved.
                if (pos.Summenzeile != GliederungPositionstyp.BeErgebnis
                   && pos.Summenzeile != GliederungPositionstyp.Enderg
                   && pos.Summenzeile != GliederungPositionstyp.SonstAufwand)
                {
                    checkHoehe = unterbrechungsHoehe;
                }

                // Reicht die Größe der Seite um die Zeile auszugeben?
                double checkValue = posHoehe.Value + curSize + checkHoehe;

                // Both sides are floored, so fractional parts are ignored. A row whose rounded
                // height reaches the page height forces a break.
                if (System.Math.Floor(pageSize.Height) <= System.Math.Floor(checkValue))
                {
                    // Wenn die Position ausgegeben werden könnte, 
                    // aber die Seite voll ist, dann Übertrag

                    // Die Seite ist voll
                    // Position aufteilen?
                    bool canSplit = BilanzAuswertungHelper.CanSplitPosition(pos, level, curSize, checkHoehe, pageSize, maxWidthNum, maxKtoWidth, maxWidthWerte, this.auswertungsEinstellungen);
                    bool isforceSplit = false;
                    // Rows with more than 20 accounts that would be taller than a full page on
                    // their own are split even when the normal rules say no, so they cannot
                    // overflow the page.
                    if (!canSplit && pos.Konten.Count > 20)
                    {
                        // bei einer Position, die alleine die ganze Seite überschreitet
                        // hier trotzdem aufteilen, obwohl die Kriterien für die normale Aufteilung nicht erfüllt sind
                        Unit test = BilanzAuswertungHelper.GetPositionHeight(pos, level, auswertungsEinstellungen,
                              false, maxWidthNum, pageSize, maxKtoWidth, this.maxWidthWerte);
                        if (test.Value > pageSize.Height)
                        {
                            canSplit = true;
                            isforceSplit = true;
                        }
                    }
                    if (canSplit)
                    {
                        // Position aufteilen
                        if (pos.Konten.Count > 0)
                        {
                            BilanzAuswertungPosition posToSplit = (BilanzAuswertungPosition)BilanzAuswertungHelper.CopyPosition(pos);

                            posToSplit.Konten.Clear();
                            // The copy carries the full position values; they start again from its
                            // (still empty) accounts, so a skipped empty first part adds nothing.
                            this.BuildSumme(posToSplit);
                            posToSplit.IsSplitPos = true;
                            // Parent setzen, da notwendig zur Berechnung der Summenzeilen-Werte...
                            posToSplit.ParentPosition = pos.ParentPosition;
                            Dictionary<CalcZeitraum, decimal> subWerte = new Dictionary<CalcZeitraum, decimal>();

                            bool needSum = true;

                            // The running total as it was before this row is kept here. After
                            // splitting it is restored and the whole row's total is added once, so
                            // the partial totals drawn during splitting are not counted twice.
                            Dictionary<CalcZeitraum, decimal> curUebertrag = new Dictionary<CalcZeitraum, decimal>(ubertrag);
                            // Accounts are added one at a time until the next one would not fit.
                            // That account is then taken back out, the rows collected so far are
                            // output, a page break is made, and i-- makes the loop try the same
                            // account again on the new page.
                            for (int i = 0; i < pos.Konten.Count; i++)
                            {
                                needSum = true;
                                posToSplit.Konten.Add(pos.Konten[i]);
                                posHoehe = BilanzAuswertungHelper.GetPositionHeight(posToSplit, level, auswertungsEinstellungen, true, maxWidthNum, pageSize, maxKtoWidth, this.maxWidthWerte);
                                checkValue = posHoehe.Value + curSize + checkHoehe;
                                if (System.Math.Floor(pageSize.Height) <= System.Math.Floor(checkValue))
                                {
                                    // jetzt muss eine Position ausgegeben werden, da die nächste zu weit unten liegen würde!
                                    posToSplit.Konten.RemoveAt(posToSplit.Konten.Count - 1);
                                    i--;

                                    var originalLast = pos.IsLast;
                                    posToSplit.IsLast = false;

                                    // On a forced split the first overflow may come with no
                                    // accounts collected yet. In that case no empty partial row is
                                    // drawn before the page break.
                                    if (!isforceSplit || (posToSplit.Konten.Count > 0))
                                    {
                                        this.BuildSumme(posToSplit);
                                        this.MergeWerte(subWerte, posToSplit.Werte);
                                        // The part's values hold all parts so far, so they are added to
                                        // the carry-forward as it stood before the split.
                                        ubertrag = new Dictionary<CalcZeitraum, decimal>(curUebertrag);
                                        DrawPosition(ref row, ubertrag, ref table, ref firstSpalte, posToSplit, level);
                                    }

                                    DrawUbertrag(ref row, ubertrag, ref table);
                                    curSize = new Unit(table.CalcSize(new Unit(pageSize.Width, UnitTypeEnum.Inch), Unit.Auto).Height, doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Inch);

                                    // nun den Übertrag anpassen
                                    subWerte.Clear();
                                    // Clearing and merging keeps the copy's values, the sum of all
                                    // parts printed so far; BuildSumme sets the next part's own sum
                                    // and this carry is added to it.
                                    this.MergeWerte(posToSplit.Werte, subWerte);
                                    posToSplit.Konten.Clear();
                                    if (!isforceSplit)
                                    {
                                        if (!posToSplit.Bezeichnung.EndsWith("(Fortsetzung)"))
                                            posToSplit.Bezeichnung += "\n\r(Fortsetzung)";
                                    }
                                    needSum = false;
                                    posToSplit.IsLast = originalLast;
                                }
                                // Only the first overflow of a forced split may skip the empty
                                // row. After that, partial rows are drawn as usual.
                                isforceSplit = false;
                            }

                            if (needSum)
                            {
                                // Summe bilden
                                this.BuildSumme(posToSplit);
                                this.MergeWerte(subWerte, posToSplit.Werte);
                                DrawPosition(ref row, ubertrag, ref table, ref firstSpalte, posToSplit, level);
                            }
                            ubertrag = new Dictionary<CalcZeitraum, decimal>(curUebertrag);

                            // den Überrtrag für die nächsten weiteren Konten um die Summe der letzten ausgegebenen erweitern
                            foreach (var zr in pos.Werte.Keys)
                            {
                                if (!ubertrag.ContainsKey(zr))
                                    ubertrag.Add(zr, decimal.Zero);
                                ubertrag[zr] += pos.Werte[zr];
                            }
                            continue;
                        }
                    }
                    else
                    {
                        DrawUbertrag(ref row, ubertrag, ref table);
                    }
                }
                // Platz ist noch auf der Seite, anzeigen
                DrawPosition(ref row, ubertrag, ref table, ref firstSpalte, pos, level);
            }
        }

        /// <summary>
        /// merged die Werte aus src in dest
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        private void MergeWerte(Dictionary<CalcZeitraum, decimal> src, Dictionary<CalcZeitraum, decimal> dest)
        {
            foreach (CalcZeitraum zr in src.Keys)
            {
                if (!dest.ContainsKey(zr))
                    dest.Add(zr, decimal.Zero);
                dest[zr] += src[zr];
            }
        }

        /// <summary>
        /// Baut die Summenzeile wieder zusammen
        /// </summary>
        /// <param name="posToSplit"></param>
        private void BuildSumme(BilanzAuswertungPosition posToSplit)
        {
            foreach (CalcZeitraum zr in this.auswertung.Zeitraeume)
            {
                // Each period in the evaluation is reset and summed again from the accounts the
                // copy currently holds. Every account must have a value for each of these periods,
                // or the indexer throws.
                posToSplit.Werte[zr] = decimal.Zero;
                foreach (var k in posToSplit.Konten)
                {
                    posToSplit.Werte[zr] += k[zr];
                }
            }
        }

        /// <summary>
        /// gibt einen Übertrag aus
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ubertrag"></param>
        /// <param name="table"></param>
        private void DrawUbertrag(ref int row, Dictionary<CalcZeitraum, decimal> ubertrag, ref RenderTable table)
        {
            int columns = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
            // With n value columns, n value cells, n-1 spacer cells and 6 fixed columns make 2n+5
            // columns in total. Example: 3 value columns span 11 cells.
            columns += columns - 1 + 6;

            table.Cells[row, 0].SpanCols = columns;

            // Mache den Übertrag
            table.Cells[row, 0].Area.Children.Add(
               BilanzAuswertungHelper.CreateUbertrag(
               ubertrag,
               this.auswertung.DefaultStyle,
               "Übertrag",
               false,
               this.auswertung,
               this.maxWidthWerte,
               auswertungsEinstellungen, null));

            // A page break starts a new table whose top row repeats the carried-forward total. The
            // same dictionary is passed on, so that total keeps accumulating.
            table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);
            this.doc.Body.Children.Add(table);
            row = 2;

            BilanzAuswertungHelper.AddUbertrag(table, ref row, ubertrag, this.auswertung, false, auswertungsEinstellungen);
        }

        /// <summary>
        /// zeichnet eine Position auf die Seite
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ubertrag"></param>
        /// <param name="table"></param>
        /// <param name="first"></param>
        /// <param name="pos"></param>
        /// <param name="level"></param>
        private void DrawPosition(ref int row, Dictionary<CalcZeitraum, decimal> ubertrag, ref RenderTable table, ref bool first, BilanzAuswertungPosition pos, int level)
        {
            #region Position zeichnen
            if (pos.Summenzeile == GliederungPositionstyp.BeErgebnis
                || pos.Summenzeile == GliederungPositionstyp.Enderg
                || pos.Summenzeile == GliederungPositionstyp.SonstAufwand)
            {
                // von der letzten Summenzeile bis zur letzten Position Übertrag erstellen
                // Das soll von Anfang bis Ende der Zeile sein.
                int columns = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
                columns += columns - 1 + 6;
                // Leerzeile einschieben
                BilanzAuswertungHelper.AddEmptyRows(1, table, ref row, pos.TextStyle, this.auswertung.Offset);
                table.Cells[row, 0].SpanCols = columns;
                table.Cells[row, 0].Area.Children.Add(
                   BilanzAuswertungHelper.CreateUbertrag(
                   pos.Werte,
                   pos.TextStyle,
                   pos.GetBezeichnung(this.auswertungsEinstellungen.RemoveNewLinesInBez),
                   true,
                   this.auswertung,
                   this.maxWidthWerte,
                   auswertungsEinstellungen, pos));
            }
            else
            {
                BilanzAuswertungHelper.AddPosition(auswertungsEinstellungen,
                   this.auswertung, table, level, ref row, pos, ubertrag, this.maxKtoWidth);
            }
            if (pos.Summenzeile == GliederungPositionstyp.BeErgebnis
               || pos.Summenzeile == GliederungPositionstyp.Enderg
               || pos.Summenzeile == GliederungPositionstyp.SonstAufwand)
            {
                if (!pos.IsLast)
                {
                    table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);
                    this.doc.Body.Children.Add(table);
                    row = 2;
                    // After a final result row the running total and the first-column state start
                    // over for the next block. The last row instead keeps its table, so the layout
                    // does not break after it.
                    ubertrag.Clear();
                    first = true;
                    return;
                }
            }

            if (pos.IsLast)
            {
                // The block ending with this row must not be followed by a page break.
                table.LayoutChangeAfter = new LayoutChangeNoBreak();
            }

            // Ab jetzt keine erste Zeile mehr
            if (first)
                first = false;
            #endregion Position zeichnen
        }

        /// <summary>
        /// Rendert die Bilanz/GuV
        /// </summary>
        /// <param name="auswertungsEinstellungen"></param>
        /// <param name="auswertung"></param>
        /// <param name="doc"></param>
        internal static void Render(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            NBilanzManager manager = new NBilanzManager(auswertungsEinstellungen, auswertung, doc);
            manager.Render();
        }
    }
}
