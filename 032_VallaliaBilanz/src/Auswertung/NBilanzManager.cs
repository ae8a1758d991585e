/*
 * Lays out a balance-sheet evaluation in a C1PrintDocument as a run of tables, adding
 * carry-forward ("Übertrag") lines where a page fills up. The static Render entry builds a
 * manager, which measures the page and column widths once and then walks the flattened positions
 * in order. For each position it compares the measured table height plus the position height, plus
 * room for a carry-forward line, with the page height. On overflow it either closes the page with
 * a carry-forward and starts a new table, or spreads the position's accounts over pages as parts
 * with cumulative values. The current table, row index and running carry-forward dictionary are
 * shared by ref between the drawing methods.
 */
using C1.C1Preview;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using System;
using System.Collections.Generic;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Holds the measurements of one rendering run; instances are created only inside the static
    /// Render.
    /// </summary>
    class NBilanzManager
    {
        AuswertungsEinstellungen auswertungsEinstellungen;
        BilanzAuswertung auswertung;
        C1PrintDocument doc;
        /// <summary>
        /// Page size in points; every overflow test compares point heights against its Height.
        /// </summary>
        SizeD pageSize;
        int maxWidthNum;
        int maxWidthWerte;
        int maxKtoWidth;
        /// <summary>
        /// Page width in document units at 96 dpi, less the width of the value columns; used only
        /// to estimate the height of a carry-forward block.
        /// </summary>
        int textWidth;

        private NBilanzManager(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            this.doc = doc;
            this.auswertung = auswertung;
            this.auswertungsEinstellungen = auswertungsEinstellungen;
        }

        private void Render()
        {
            // Measurements must be set here before RenderPositions, which reads all of these
            // fields.
            pageSize = BilanzAuswertungHelper.GetPageSize(doc);
            maxWidthNum = auswertung.GetMaxNumWidth();
            maxWidthWerte = auswertung.GetMaxWertWidth();
            maxKtoWidth = auswertung.GetMaxKontoNumWidth();
            int werteWidth = BilanzAuswertungHelper.GetWerteWidth(auswertungsEinstellungen, maxWidthWerte, auswertung);
            textWidth = (int)new Unit(pageSize.Width, UnitTypeEnum.Point).ConvertUnit(UnitTypeEnum.Document, 96) - werteWidth;

            RenderPositions();
        }

        private void RenderPositions()
        {
            // Position rows in a freshly created table start at row 2, the same value DrawUbertrag
            // and DrawPosition reset to.
            int i = 0;
            // Running carry-forward totals keyed by Zeitraum number for the current table section.
            Dictionary<uint, decimal> ubertrag = new Dictionary<uint, decimal>();
            RenderTable table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);
            doc.Body.Children.Add(table);

            i = 2;
            bool first = true;

            // Space reserved below a position so a carry-forward block still fits on the page,
            // plus 12 points of top padding.
            Double unterstreichungHeight = BilanzAuswertungHelper.GetUebertragHeight(auswertung, textWidth, false).Value;
            unterstreichungHeight += 12; //Padding Top

            foreach (BilanzAuswertungPosition pos in auswertung.GetFlatList())
            {
                int level = 0;
                // A Kontenausweis draws every position at level 0.
                if (auswertungsEinstellungen.AuswertungsTyp != Auswertung.Kontenausweis)
                    level = BilanzAuswertungHelper.GetLevel(pos);

                // The flag tells the helper whether this is the first position in the current
                // table, which is measured differently.
                Unit positionHeight = BilanzAuswertungHelper.GetPositionHeight(pos, level, auswertungsEinstellungen, !first, maxWidthNum, pageSize.Width, maxKtoWidth, maxWidthWerte);
                Double tableHeight = new Unit(table.CalcSize(new Unit(pageSize.Width, UnitTypeEnum.Point), Unit.Auto).Height, doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Point);
                double addUnterstreichung = 0;

                // Sum rows get no reserve, because after a non-last sum row DrawPosition starts a
                // new table with a cleared carry-forward.
                if (pos.Summenzeile != BilanzSummenzeile.klassenSumme && pos.Summenzeile != BilanzSummenzeile.ordnerSumme && pos.Summenzeile != BilanzSummenzeile.gleicheSumme)
                    addUnterstreichung = unterstreichungHeight;

                Double unterstreichung = positionHeight.Value + tableHeight + addUnterstreichung;
                if (pageSize.Height < unterstreichung)
                {
                    bool canSplit = BilanzAuswertungHelper.CanSplitPosition(pos, level, tableHeight, addUnterstreichung, pageSize, maxWidthNum, maxKtoWidth, maxWidthWerte, auswertungsEinstellungen);
                    bool firstConto = false;

                    if (!canSplit)
                    {
                        // Fallback for positions with more than 20 accounts that would not fit
                        // even as the first row of an empty table: they are split anyway, and
                        // firstConto allows the first part to be empty so only a page break
                        // happens.
                        if (pos.Konten.Count > 20)
                        {
                            var unusedPositionHeight = BilanzAuswertungHelper.GetPositionHeight(pos, level, auswertungsEinstellungen, false, maxWidthNum, pageSize.Width, maxKtoWidth, maxWidthWerte);

                            if (unusedPositionHeight.Value > pageSize.Height)
                            {
                                canSplit = true;
                                firstConto = true;
                            }
                        }
                    }

                    if (canSplit)
                    {
                        if (pos.Konten.Count > 0)
                        {
                            // Parts are drawn from a copy so pos keeps its full accounts and
                            // values for the carry-forward update after the loop.
                            BilanzAuswertungPosition posToSplit = (BilanzAuswertungPosition)BilanzAuswertungHelper.CopyPosition(pos);
                            posToSplit.Konten.Clear();
                            // The copy carries the full position values; they start again from its
                            // (still empty) accounts, so a skipped empty first part adds nothing.
                            BuildSumme(posToSplit);
                            posToSplit.IsSplitPos = true;
                            posToSplit.ParentPosition = pos.ParentPosition;
                            // Cumulative values of the parts already drawn for this position.
                            Dictionary<uint, decimal> caluculationWerteFirst = new Dictionary<uint, decimal>();
                            // Snapshot of the carry-forward before this position; each part and
                            // the final update start from it.
                            Dictionary<uint, decimal> oldUbertrag = new Dictionary<uint, decimal>(ubertrag);
                            bool lastPosIsDrawn = true;

                            // Accounts are added one at a time and the part is re-measured after
                            // each, always as a non-first row.
                            for (int j = 0; j < pos.Konten.Count; j++)
                            {
                                lastPosIsDrawn = true;
                                posToSplit.Konten.Add(pos.Konten[j]);

                                positionHeight = BilanzAuswertungHelper.GetPositionHeight(posToSplit, level, auswertungsEinstellungen, true, maxWidthNum, pageSize.Width, maxKtoWidth, maxWidthWerte);
                                unterstreichung = positionHeight.Value + tableHeight + addUnterstreichung;

                                if (pageSize.Height < unterstreichung)
                                {
                                    // Removing the account and stepping j back makes the same
                                    // account the first of the next part. Example: accounts 100
                                    // and 50 on two pages draw 100, then 50 merged with the stored
                                    // 100 as 150.
                                    posToSplit.Konten.RemoveAt(posToSplit.Konten.Count - 1);
                                    --j;
                                    bool isLast = pos.IsLast;
                                    // A part that continues on the next page must not trigger the
                                    // last-position handling in DrawPosition.
                                    posToSplit.IsLast = false;


                                    // With a forced split and no account fitting yet, no part is
                                    // drawn, only the carry-forward and page break below.
                                    if (!firstConto || posToSplit.Konten.Count > 0)
                                    {
                                        BuildSumme(posToSplit);
                                        MergeWerte(caluculationWerteFirst, posToSplit.Werte);
                                        // The part's values hold all parts so far, so they are added to
                                        // the carry-forward as it stood before the split.
                                        ubertrag = new Dictionary<uint, decimal>(oldUbertrag);
                                        DrawPosition(ref i, ubertrag, ref table, ref first, posToSplit, level);
                                    }

                                    // Ends the current table with a carry-forward line and
                                    // continues in a new table, whose height is measured again.
                                    DrawUbertrag(ref i, ubertrag, ref table);
                                    tableHeight = new Unit(table.CalcSize(new Unit(pageSize.Width, UnitTypeEnum.Point), Unit.Auto).Height, doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Point);

                                    caluculationWerteFirst.Clear();
                                    // Keeps the cumulative values of the part just drawn for the
                                    // next part.
                                    MergeWerte(posToSplit.Werte, caluculationWerteFirst);

                                    posToSplit.Konten.Clear();

                                    // Later parts of a normal split are labelled as continuations;
                                    // the suffix is added once.
                                    if (!firstConto)
                                        if (!posToSplit.Bezeichnung.EndsWith("(Fortsetzung)"))
                                            posToSplit.Bezeichnung += "\n\r(Fortsetzung)";

                                    lastPosIsDrawn = false;
                                    posToSplit.IsLast = isLast;
                                }

                                firstConto = false;
                            }

                            // Draws the remaining accounts as the final part, with values
                            // cumulative over all parts.
                            if (lastPosIsDrawn)
                            {
                                BuildSumme(posToSplit);
                                MergeWerte(caluculationWerteFirst, posToSplit.Werte);
                                DrawPosition(ref i, ubertrag, ref table, ref first, posToSplit, level);
                            }

                            // The carry-forward after the whole position is the snapshot plus the
                            // position's full values, whatever the parts added. Example: old {1:
                            // 200} and position {1: 150} give {1: 350}.
                            ubertrag = new Dictionary<uint, decimal>(oldUbertrag);

                            foreach (uint nr in pos.Werte.Keys)
                            {
                                if (!ubertrag.ContainsKey(nr))
                                    ubertrag.Add(nr, 0);

                                ubertrag[nr] += pos.Werte[nr];
                            }

                            // Skips the normal drawing below, since all parts are already drawn.
                            continue;
                        }
                    }
                    else
                    {
                        // A position that cannot be split moves whole to a new table after the
                        // carry-forward line.
                        DrawUbertrag(ref i, ubertrag, ref table);
                    }
                }

                // Also reached when a splittable position has no accounts; it is then drawn in the
                // current table.
                DrawPosition(ref i, ubertrag, ref table, ref first, pos, level);
            }
        }

        /// <summary>
        /// Adds each value of src to dest under the same key, creating missing keys at 0; src is
        /// not changed.
        /// </summary>
        private void MergeWerte(Dictionary<uint, decimal> src, Dictionary<uint, decimal> dest)
        {
            foreach (uint schl in src.Keys)
            {
                if (!dest.ContainsKey(schl))
                    dest.Add(schl, 0);

                dest[schl] += src[schl];
            }
        }

        /// <summary>
        /// Sets each Zeitraum value to the sum of the accounts' values for that Zeitraum, so a
        /// position with no accounts gets 0 everywhere.
        /// </summary>
        private void BuildSumme(BilanzAuswertungPosition posToSplit)
        {
            foreach (Zeitraum zeitraum in auswertung.Zeitraeume)
            {
                posToSplit.Werte[zeitraum.Nummer] = 0;
                foreach (var konto in posToSplit.Konten)
                {
                    posToSplit.Werte[zeitraum.Nummer] += konto[zeitraum.Nummer];
                }
            }
        }

        private void DrawUbertrag(ref int row, Dictionary<uint, decimal> ubertrag, ref RenderTable table)
        {
            int cols = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
            // Span over all table columns, e.g. 2 value columns give 2 + 2 - 1 + 6 = 9.
            cols = cols + cols - 1 + 6;

            TableCell cellInfo = table.Cells[row, 0];
            cellInfo.SpanCols = cols;
            cellInfo.Area.Children.Add(BilanzAuswertungHelper.CreateUbertrag(ubertrag, auswertung.DefaultStyle, "Übertrag", false, auswertung, maxWidthWerte, auswertungsEinstellungen, null));

            // The new table replaces the caller's through ref, so drawing continues in it.
            table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);

            doc.Body.Children.Add(table);

            row = 2;

            // The new table opens with the carried-forward totals; the helper advances row past
            // them.
            BilanzAuswertungHelper.AddUbertrag(table, ref row, ubertrag, auswertung, false, auswertungsEinstellungen);
        }

        /// <summary>
        /// Draws one position at row, either as a spanning sum line or through the helper, and
        /// handles what follows sum rows and the last position.
        /// </summary>
        private void DrawPosition(ref int row, Dictionary<uint, decimal> ubertrag, ref RenderTable table, ref bool first, BilanzAuswertungPosition pos, int level)
        {
            if (pos.Summenzeile == BilanzSummenzeile.klassenSumme || pos.Summenzeile == BilanzSummenzeile.ordnerSumme || pos.Summenzeile == BilanzSummenzeile.gleicheSumme)
            {
                int cols = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
                cols = cols + cols - 1 + 6;
                
                //Sonderzeile
                BilanzAuswertungHelper.AddEmptyRows(1, table, ref row, pos.TextStyle, auswertung.Offset);
                TableCell cellInfo = table.Cells[row, 0];
                cellInfo.SpanCols = cols;
                cellInfo.Area.Children.Add(BilanzAuswertungHelper.CreateUbertrag(pos.Werte, pos.TextStyle, pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez), true, auswertung, maxWidthWerte, auswertungsEinstellungen, pos));
            }
            else
            {
                BilanzAuswertungHelper.AddPosition(auswertungsEinstellungen, auswertung, table, level, ref row, pos, ubertrag, maxKtoWidth);
            }

            if (pos.Summenzeile == BilanzSummenzeile.klassenSumme || pos.Summenzeile == BilanzSummenzeile.ordnerSumme || pos.Summenzeile == BilanzSummenzeile.gleicheSumme)
            {
                // A non-last sum row closes its section: the next position starts a new table with
                // no carry-forward and counts as first again.
                if (!pos.IsLast)
                {
                    table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, false);
                    doc.Body.Children.Add(table);

                    row = 2;
                    ubertrag.Clear();
                    first = true;
                    return;
                }
            }

            if (pos.IsLast)
            {
                // No page break is requested after the table holding the last position.
                table.LayoutChangeAfter = new LayoutChangeNoBreak();
            }

            if (first)
                first = false;
        }

        /// <summary>
        /// Entry point; each call uses a new manager, so measurement state is not shared between
        /// documents.
        /// </summary>
        internal static void Render(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            NBilanzManager manager = new NBilanzManager(auswertungsEinstellungen, auswertung, doc);
            manager.Render();
        }
    }
}
