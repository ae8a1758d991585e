/*
 * Lays out balance-sheet evaluations as C1 preview RenderTables. GetSpalte is the one column map
 * everything else uses: columns 0–4 hold numbering, the description spans up to column 5, an
 * optional Vorspalte sits at 6, and each period then gets a value column followed by optional
 * percentage and difference columns, each with an odd-numbered spacer column before it.
 * CreateGliederungsTable sizes columns and writes headers from that map. AddPosition then fills
 * the rows of one position and its accounts, moving a row counter owned by the caller and adding
 * leaf values into a carry-over dictionary that AddUbertrag and CreateUbertrag print. The height
 * helpers render positions into a scratch table so that page breaks and position splitting can be
 * decided beforehand.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Bilanz.Tools;
using static Vallalia.Rechnungswesen.GliederungCalculator;

namespace Vallalia.Bilanz.Auswertung2
{
    #region Helper
    /// <summary>
    /// Stateless helpers; all layout state (table, row counter, carry-over sums) is passed in by
    /// the caller.
    /// </summary>
    internal static class BilanzAuswertungHelper
    {
        /// <summary>
        /// Pixel width of the whole value area: every value column gets maxWidthWerte and each gap
        /// between two of them gets the same 10-pixel spacer that CreateGliederungsTable uses.
        /// Example: 3 columns at 80 px give 3*80 + 2*10 = 260.
        /// </summary>
        internal static int GetWerteWidth(AuswertungsEinstellungen auswertungsEinstellungen, int maxWidthWerte, BilanzAuswertung auswertung)
        {
            // Relies on GetAnzahlWerteSpalten counting exactly the columns that GetSpalte places,
            // so this width matches the laid-out table.
            int anz = GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
            return (anz * maxWidthWerte) + ((anz - 1) * 10);
        }

        /// <summary>
        /// Usable page area in document units. It takes the page size, subtracts the left plus
        /// right margins from the width and the top plus bottom margins from the height, and
        /// removes a further 10 units from the height up front.
        /// </summary>
        internal static SizeD GetPageSize(C1PrintDocument doc)
        {
            SizeD psize = new SizeD(doc.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Document), doc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document) - 10d);
            psize.Width -= (doc.PageLayout.PageSettings.LeftMargin.ConvertUnit(UnitTypeEnum.Document) + doc.PageLayout.PageSettings.RightMargin.ConvertUnit(UnitTypeEnum.Document));
            psize.Height -= (doc.PageLayout.PageSettings.TopMargin.ConvertUnit(UnitTypeEnum.Document) + doc.PageLayout.PageSettings.BottomMargin.ConvertUnit(UnitTypeEnum.Document));
            return psize;
        }

        /// <summary>
        /// Returns the table column index for a column kind in the group of period zr, or -1 when
        /// that column is not shown. Odd indices between the groups are left free for spacer
        /// columns. The extra kinds are placed relative to the Wert column by calling back into
        /// this method, so Wert, ProzentGruppe, ProzentSumme, ProzentDifferenz and Differenz always
        /// appear in that order within a group.
        /// </summary>
        internal static int GetSpalte(AuswertungsEinstellungen einstellungen, BilanzAuswertung auswertung, SpaltenEnum spalte, CalcZeitraum zr)
        {
            // Default start column: 0–4 are the numbering columns and 5 is the last column the
            // description spans.
            int pSpalte = 6;

            switch(spalte)
            {
                case SpaltenEnum.Vorspalte:
                    // The Vorspalte needs both the setting and NeedVorspalte() on the evaluation.
                    // It always sits at column 6, and zr is ignored here, which is why callers
                    // pass new CalcZeitraum().
                    if (!einstellungen.Vorspalte || !auswertung.NeedVorspalte())
                        return -1;
                    else
                        return pSpalte;
                default:
                    int pos = 0;
                    // The position of zr in Zeitraeume decides how many period groups come before
                    // it.
                    int index = auswertung.Zeitraeume.IndexOf(zr);

                    // With a Vorspalte at 6 and its spacer at 7, the period groups begin at column
                    // 8.
                    int sp = GetSpalte(einstellungen, auswertung, SpaltenEnum.Vorspalte, zr);
                    if (sp != -1)
                        pSpalte = sp + 2;

                    switch (spalte)
                    {
                        case SpaltenEnum.Wert:
                            {
                                // The first period's value column is the start column itself, with
                                // no stride applied.
                                if (index == 0)
                                    return pSpalte;
                                else
                                    pos = 2;

                                if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                                    pos += 2;

                                if (einstellungen.ProzentZurSumme)
                                    pos += 2;

                                // Count > index holds for every period in the list. The stride
                                // only covers the groups before this period, and each of those has
                                // a later period, so their difference columns exist and must be
                                // counted.
                                if (einstellungen.ProzentDifferenz && auswertung.Zeitraeume.Count > index)
                                    pos += 2;

                                if (einstellungen.Differenz && auswertung.Zeitraeume.Count > index)
                                    pos += 2;

                                return (index * pos) + pSpalte;
                            }
                        // Percent-of-group column directly after the value (value + 2). It needs
                        // the Vorspalte setting itself, not NeedVorspalte(), plus the
                        // MitKontenausweis compaction mode.
                        case SpaltenEnum.ProzentGruppe:
                            {
                                if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                                {
                                    pSpalte = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, zr);
                                    pos = 2;
                                    return pSpalte + pos;
                                }
                                else
                                    return -1;
                            }
                        // Percent-of-sum column, shifted 2 further when a percent-of-group column
                        // sits before it. In the stride example this gives 6 + 2 = 8 for the first
                        // period.
                        case SpaltenEnum.ProzentSumme:
                            {
                                if (einstellungen.ProzentZurSumme)
                                {
                                    pSpalte = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, zr);
                                    pos = 2;
                                    if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                                        pos += 2;

                                    return pSpalte + pos;
                                }
                                else
                                    return -1;
                            }
                        // Percentage change exists only for periods that have a later period in
                        // the list, so the last period never gets one.
                        case SpaltenEnum.ProzentDifferenz:
                            {
                                if (einstellungen.ProzentDifferenz && auswertung.Zeitraeume.Count > index + 1)
                                {
                                    pSpalte = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, zr);
                                    pos = 2;
                                    if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                                        pos += 2;

                                    if (einstellungen.ProzentZurSumme)
                                        pos += 2;

                                    return pSpalte + pos;
                                }
                                else
                                    return -1;
                            }
                        // Absolute difference is always the last column of a group. In the stride
                        // example: 6 + 2 + 2 (ProzentZurSumme) = 10 for the first period, and the
                        // third period (index 2 of 3) gets -1.
                        case SpaltenEnum.Differenz:
                            {
                                if (einstellungen.Differenz && auswertung.Zeitraeume.Count > index + 1)
                                {
                                    pSpalte = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, zr);
                                    pos = 2;
                                    if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                                        pos += 2;

                                    if (einstellungen.ProzentZurSumme)
                                        pos += 2;
                                    if (einstellungen.ProzentDifferenz)
                                        pos += 2;

                                    return pSpalte + pos;
                                }
                                else
                                    return -1;
                            }
                    }
                    // Reached only for enum values that none of the cases handle.
                    return -1;
            }
        }

        /// <summary>
        /// Counts all value-type columns across all periods: an optional Vorspalte, one value per
        /// period, one difference and one percentage change for every period except the last, and
        /// one percent-of-group and one percent-of-sum column per period. Example: 3 periods with
        /// Differenz and ProzentZurSumme on give 3 + 2 + 3 = 8, matching columns 6, 8, …, 20 in
        /// GetSpalte.
        /// </summary>
        internal static int GetAnzahlWerteSpalten(AuswertungsEinstellungen einstellungen, BilanzAuswertung auswertung)
        {
            int anz = einstellungen.Vorspalte && auswertung.NeedVorspalte() ? 1 : 0;

            anz = auswertung.Zeitraeume.Count + anz;

            if (einstellungen.Differenz)
                anz += auswertung.Zeitraeume.Count - 1;

            if (einstellungen.ProzentDifferenz)
                anz += auswertung.Zeitraeume.Count - 1;

            // Same three-part condition that GetSpalte uses for ProzentGruppe, so both stay in
            // step.
            if(einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                anz += auswertung.Zeitraeume.Count;

            if (einstellungen.ProzentZurSumme)
                anz += auswertung.Zeitraeume.Count;

            return anz;
        }

        /// <summary>
        /// Builds an empty report table whose column widths follow GetSpalte. With drawHeader, rows
        /// 0 and 1 hold the period heading and the currency line. With leerzeile as well, a blank
        /// row is inserted on top. The value area and the header labels are set here; AddPosition
        /// later writes into the same column indices.
        /// </summary>
        internal static RenderTable CreateGliederungsTable(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, int maxWidthWerte, int maxWidthNum, bool drawHeader, bool leerzeile)
        {
            int anz = GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);

            RenderTable table = new RenderTable();

            // The font is overridden only when a style is given, and then only its non-empty
            // family name and its positive size; otherwise the table keeps its defaults.
            if (auswertungsEinstellungen.Style != null)
            {
                if (!string.IsNullOrEmpty(auswertungsEinstellungen.Style.FamilyName))
                {
                    table.Style.FontName = auswertungsEinstellungen.Style.FamilyName;
                    table.CellStyle.FontName = auswertungsEinstellungen.Style.FamilyName;
                }

                if (auswertungsEinstellungen.Style.Size > 0)
                {
                    table.Style.FontSize = auswertungsEinstellungen.Style.Size;
                    table.CellStyle.FontSize = auswertungsEinstellungen.Style.Size;
                }
            }

            // Makes the layout start a new page after this table.
            table.LayoutChangeAfter = new LayoutChangeNewPage();

            // Widths are given in pixels and converted at 96 dpi into document units, so they
            // match the pixel measurements used in GetWerteWidth and GetUebertragHeight.
            Unit colNum = new Unit(new Unit(maxWidthNum, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);
            Unit colWerte = new Unit(new Unit(maxWidthWerte, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);
            Unit colSpacer = new Unit(new Unit(10, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);

            // Columns 0–4 are the numbering columns, one per nesting level, because AddPosition
            // writes a position's number into column level-1.
            table.Cols[0].Width = colNum;
            table.Cols[1].Width = colNum;
            table.Cols[2].Width = colNum;
            table.Cols[3].Width = colNum;
            table.Cols[4].Width = colNum;

            // The period argument is irrelevant for the Vorspalte, so a default CalcZeitraum is
            // passed.
            int pSpalte = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, new CalcZeitraum());
            if (pSpalte != -1)
            {
                table.Cols[pSpalte].Width = colWerte;

                if (drawHeader)
                {
                    // Above the Vorspalte, row 0 is blank and row 1 reads "EUR".
                    table.Cells[0, pSpalte].Text = " ";
                    table.Cells[0, pSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);

                    table.Cells[1, pSpalte].Text = "EUR";
                    table.Cells[1, pSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[1, pSpalte].Style.TextAlignHorz = AlignHorzEnum.Right;
                }
            }

            if (drawHeader)
            {
                // Fills the numbering and description columns 0–5 of both header rows with a space
                // in the default font.
                for (int i = 0; i < 6; i++)
                {
                    table.Cells[0, i].Text = " ";
                    table.Cells[0, i].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);

                    table.Cells[1, i].Text = " ";
                    table.Cells[1, i].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                }
            }

            // Without a Vorspalte the first value column (6) follows description column 5 directly
            // and gets no spacer. With a Vorspalte, column 7 between it and the first value column
            // (8) is made a spacer in the first pass of the loop.
            bool first = pSpalte == -1;
            foreach (CalcZeitraum zr in auswertung.Zeitraeume)
            {
                int sp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);
                if (!first)
                {
                    // The column just before each value column after the first becomes a 10-pixel
                    // spacer; its header cells only get the font.
                    table.Cols[sp - 1].Width = colSpacer;

                    if (drawHeader)
                    {
                        table.Cells[0, sp - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, sp - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }
                else
                    first = false;

                if (drawHeader)
                {
                    // Header of a period is its end date, either as full day.month.year or as the
                    // year alone.
                    table.Cells[0, sp].Text = auswertungsEinstellungen.HeaderDateFullFormat ? zr.Ende.ToString("dd.MM.yyyy") : zr.Ende.Year.ToString();
                    table.Cells[0, sp].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[0, sp].Style.TextAlignHorz = AlignHorzEnum.Right;

                    table.Cells[1, sp].Text = "EUR";
                    table.Cells[1, sp].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[1, sp].Style.TextAlignHorz = AlignHorzEnum.Right;
                }

                table.Cols[sp].Width = colWerte;

                // Each optional column below follows one pattern: a short header label in row 0, a
                // blank in row 1, a value width for the column itself and a spacer width for the
                // column before it.
                int proz = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zr);

                if (proz != -1)
                {
                    if (drawHeader)
                    {
                        // "%G" marks the percent-of-group column.
                        table.Cells[0, proz].Text = "%G";
                        table.Cells[0, proz].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, proz].Style.TextAlignHorz = AlignHorzEnum.Right;
                        table.Cells[1, proz].Text = " ";
                        table.Cells[1, proz].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, proz].Style.TextAlignHorz = AlignHorzEnum.Right;
                    }

                    table.Cols[proz].Width = colWerte;
                    table.Cols[proz - 1].Width = colSpacer;

                    if (drawHeader)
                    {
                        table.Cells[0, proz - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, proz - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                int procsum = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zr);

                if (procsum != -1)
                {
                    if (drawHeader)
                    {
                        // "%S" marks the percent-of-sum column.
                        table.Cells[0, procsum].Text = "%S";
                        table.Cells[0, procsum].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, procsum].Style.TextAlignHorz = AlignHorzEnum.Right;
                        table.Cells[1, procsum].Text = " ";
                        table.Cells[1, procsum].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, procsum].Style.TextAlignHorz = AlignHorzEnum.Right;
                    }

                    table.Cols[procsum].Width = colWerte;
                    table.Cols[procsum - 1].Width = colSpacer;

                    if (drawHeader)
                    {
                        table.Cells[0, procsum - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, procsum - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                int prozDiff = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zr);

                if (prozDiff != -1)
                {
                    if (drawHeader)
                    {
                        // "%V" marks the percentage-change column.
                        table.Cells[0, prozDiff].Text = "%V";
                        table.Cells[0, prozDiff].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, prozDiff].Style.TextAlignHorz = AlignHorzEnum.Right;
                        table.Cells[1, prozDiff].Text = " ";
                        table.Cells[1, prozDiff].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, prozDiff].Style.TextAlignHorz = AlignHorzEnum.Right;
                    }

                    table.Cols[prozDiff].Width = colWerte;
                    table.Cols[prozDiff - 1].Width = colSpacer;

                    if (drawHeader)
                    {
                        table.Cells[0, prozDiff - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, prozDiff - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                int diffColumn = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zr);

                if (diffColumn != -1)
                {
                    if (drawHeader)
                    {
                        // "Diff" marks the absolute-difference column.
                        table.Cells[0, diffColumn].Text = "Diff";
                        table.Cells[0, diffColumn].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, diffColumn].Style.TextAlignHorz = AlignHorzEnum.Right;
                        table.Cells[1, diffColumn].Text = " ";
                        table.Cells[1, diffColumn].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, diffColumn].Style.TextAlignHorz = AlignHorzEnum.Right;
                    }

                    table.Cols[diffColumn].Width = colWerte;
                    table.Cols[diffColumn - 1].Width = colSpacer;

                    if (drawHeader)
                    {
                        table.Cells[0, diffColumn - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, diffColumn - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }
            }

            // Row 0 is inserted in front of the header rows and then filled through a throwaway
            // row counter starting at 0, so the header moves down by one blank row.
            if (leerzeile && drawHeader)
            {
                int dummy = 0;
                table.Rows.Insert(0);
                AddEmptyRows(1, table, ref dummy, auswertung.DefaultStyle, auswertung.Offset);
            }

            return table;
        }

        /// <summary>
        /// Writes anzahl full-width blank rows from row on, a space in every existing column in the
        /// given font, and advances the caller's row counter past them. It uses table.Cols.Count,
        /// so the columns must already exist, as they do after CreateGliederungsTable.
        /// </summary>
        internal static void AddEmptyRows(int anzahl, RenderTable table, ref int row, AuswertungPositionStyle style, int offset)
        {
            for (int i = 0; i < anzahl; i++)
            {
                for (int j = 0; j < table.Cols.Count; j++)
                {
                    table.Cells[row, j].Text = " ";
                    table.Cells[row, j].Style.Font = AuswertungPositionStyle.FromStyle(style, offset);
                }

                row++;
            }
        }

        /// <summary>
        /// Renders one position: leading blank rows, numbering and description, the values of leaf
        /// or sum rows, one row per account, an optional summary row, an optional "davon" line and
        /// trailing blank rows. row is advanced past every row written. ubertrag collects
        /// per-period sums of positions without child positions for the carry-over lines.
        /// </summary>
        internal static void AddPosition(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, RenderTable table, int level, ref int row, BilanzAuswertungPosition pos, Dictionary<CalcZeitraum, decimal> ubertrag, int maxKtoWidth)
        {
            // A leaf has neither child positions nor accounts.
            bool isLeaf = pos.AuswertungsPositionen.Count == 0 && pos.Konten.Count == 0;
            bool isSummkeRow = pos.IsSumRow;
            bool isZwischSummenRow = pos.IsZwischSumRow;

            // 0.75-pt solid black rule used for underlining totals.
            LineDef ldSumRow = new LineDef(new Unit(0.75, UnitTypeEnum.Point), System.Drawing.Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);

            AddEmptyRows((int)pos.LeerzeilenVor, table, ref row, pos.TextStyle, auswertung.Offset);

            // Sum and subtotal rows get one extra blank row in front, on top of LeerzeilenVor.
            if (isSummkeRow || isZwischSummenRow)
                AddEmptyRows(1, table, ref row, pos.TextStyle, auswertung.Offset);

            // Numbering goes into column level-1. Ertrag and Aufwand positions also qualify at
            // level 0 for this test, but GetLevel already gives them at least 1, so the column
            // index stays valid for levels from GetLevel. The pure account listing type shows no
            // numbering.
            if ((level > 0 || pos.BilanzBereich == BilanzBereich.Ertrag || pos.BilanzBereich == BilanzBereich.Aufwand) && !string.IsNullOrEmpty(pos.Nummerierung) && auswertungsEinstellungen.AuswertungsTyp != Auswertung.Kontenausweis)
            {
                table.Cells[row, level - 1].Text = pos.Nummerierung;
                table.Cells[row, level - 1].Style.Font = AuswertungPositionStyle.FromStyle(pos.TextStyle, auswertung.Offset);
                table.Cells[row, level - 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                table.Cells[row, level - 1].Style.TextAlignVert = AlignVertEnum.Top;
            }

            // A positive IndentBezRight wraps the description in a two-column table whose right
            // column is that many mm wide and holds only a space, which keeps the text that far
            // off the right end of its span.
            if (auswertungsEinstellungen.IndentBezRight > 0)
            {
                RenderTable renderTable = new RenderTable();
                renderTable.Cols[1].Width = auswertungsEinstellungen.IndentBezRight + "mm";
                renderTable.Cells[0, 0].Text = pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
                renderTable.Cells[0, 1].Text = " ";

                table.Cells[row, level].RenderObject = renderTable;
            }
            else
                table.Cells[row, level].Text = pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);

            // The description spans from its level column through column 5. At level 2, for
            // example, it covers columns 2–5.
            table.Cells[row, level].SpanCols = 6 - level;
            table.Cells[row, level].Style.Font = AuswertungPositionStyle.FromStyle(pos.TextStyle, auswertung.Offset);
            table.Cells[row, level].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);

            bool firstColumn = true;
            // Vorspalte column, or -1 when none is shown.
            int vp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, new CalcZeitraum());

            // A position may use the Vorspalte only when it allows it and has at least one
            // sibling, so that there is a group total to build.
            bool canShowVs = pos.CanShowVorspalte() && pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.Count > 1;

            foreach (CalcZeitraum zr in auswertung.Zeitraeume)
            {
                // Only leaves and sum or subtotal rows show figures on their own row. A position
                // with accounts shows them on the account rows and in the summary row further
                // down.
                if (isLeaf || isSummkeRow || isZwischSummenRow)
                {
                    int valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);
                    // The first period's value moves into the Vorspalte, leaving the main column
                    // free for the group total.
                    if (firstColumn && vp != -1 && canShowVs)
                        valCol = vp;

                    AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSummkeRow, isZwischSummenRow, valCol, pos.Werte[zr].ToString("N2"));

                    if (vp != -1 && canShowVs)
                    {
                        if (firstColumn || auswertungsEinstellungen.VorjahreSummieren)
                        {
                            // The last child of the parent is underlined. This applies to the
                            // first period, or to every period when VorjahreSummieren is on.
                            if (pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1 == pos.ParentPosition.AuswertungsPositionen.Count)
                            {
                                table.Cells[row, valCol].CellStyle.Borders.Bottom = ldSumRow;
                                table.Cells[row, valCol].CellStyle.Borders.Top = LineDef.Empty;
                            }

                            if (firstColumn && pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1 == pos.ParentPosition.AuswertungsPositionen.Count)
                            {
                                // The last child also carries the parent's total in the first
                                // period's main column, unless both VorjahreSummieren and
                                // HauptspalteAnpassen are set, in which case that cell stays empty
                                // here.
                                if (!auswertungsEinstellungen.VorjahreSummieren || !auswertungsEinstellungen.HauptspalteAnpassen)
                                {
                                    valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);
                                    AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, valCol, pos.ParentPosition.Werte[zr].ToString("N2"));
                                }
                            }
                        }
                    }

                    // Percent-of-sum is the position value divided by its area total from
                    // GetBereichSumme; a zero area total shows "-".
                    int gsp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zr);

                    if (gsp != -1)
                    {
                        decimal sum = pos.GetBereichSumme(zr);
                        decimal val = pos.Werte[zr];
                        double wert;

                        string strProz = "-";

                        if (GetProzent(sum, val, out wert))
                            strProz = wert.ToString("N2");

                        AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSummkeRow, isZwischSummenRow, gsp, strProz);
                    }

                    // Compared with the previous period, the difference is current minus previous
                    // and the percentage is relative to the previous value. Example: 200 before
                    // and 250 now give 50.00 and 25.00; a previous value of 0 shows "-" as the
                    // percentage.
                    var prz = auswertung.GetPreviousZeitraum(zr);
                    if(prz.IsValid)
                    {
                        decimal sum = pos.Werte[prz];
                        decimal val = pos.Werte[zr] - sum;
                        double wert;

                        string strProz = "-";

                        if (GetProzent(sum, val, out wert))
                            strProz = wert.ToString("N2");

                        int prozcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zr);

                        if(prozcol != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSummkeRow, isZwischSummenRow, prozcol, strProz);

                        int diffcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zr);

                        if (diffcol != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSummkeRow, isZwischSummenRow, diffcol, val.ToString("N2"));
                    }
                }

                // Positions without child positions, apart from sum and subtotal rows, add their
                // value per period to the carry-over. A missing period key starts at zero.
                if (pos.AuswertungsPositionen.Count == 0 && !isSummkeRow && !isZwischSummenRow)
                {
                    if (!ubertrag.ContainsKey(zr))
                        ubertrag.Add(zr, decimal.Zero);

                    ubertrag[zr] += pos.Werte[zr];
                }

                if(firstColumn)
                    firstColumn = false;
            }

            // A sum row uses two rows, because AddWert also draws the underline spacer in row+1.
            if (isSummkeRow)
                row++;

            row++;

            if (auswertungsEinstellungen.LeerzeilenVorKonten && pos.Konten.Count > 0)
                AddEmptyRows(1, table, ref row, pos.TextStyle, auswertung.Offset);

            System.Drawing.Font kstyle = null;

            foreach (BilanzAuswertungPositionKonto k in pos.Konten)
            {
                int c = level;

                table.Cells[row, c].SpanCols = 6 - c;

                // The account font is built once per position. The bitwise AND keeps only the
                // style flags present in both the position and the default style; for example,
                // Bold|Italic against a Regular default gives Regular.
                if (kstyle == null)
                    kstyle = AuswertungPositionStyle.FromStyle(new AuswertungPositionStyle(pos.TextStyle.FamilyName, pos.TextStyle.Size, pos.TextStyle.FontStyle & auswertung.DefaultStyle.FontStyle), auswertung.Offset);

                // With account numbers, the cell holds a nested three-column table: the number
                // right-aligned in a column maxKtoWidth pixels wide, a fixed 204-twip gap, then
                // the account name.
                if (auswertungsEinstellungen.KontoNummerAnzeigen)
                {
                    table.Cells[row, c].CellStyle.Padding.Left = new Unit(78d, UnitTypeEnum.Twip);

                    // The nested table is added to the cell's area children rather than set as its
                    // RenderObject, and it is created on the outer table's document.
                    RenderTable nt = new RenderTable(table.Document);
                    table.Cells[row, c].Area.Children.Add(nt);
                    nt.Cells[0, 0].Text = k.KontoNummer;
                    nt.Cells[0, 0].Style.Font = kstyle;
                    nt.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                    nt.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Top;

                    nt.Cells[0, 1].Text = " ";
                    nt.Cells[0, 1].Style.Font = kstyle;
                    nt.Cols[1].Width = new Unit(204, UnitTypeEnum.Twip);

                    if (auswertungsEinstellungen.IndentBezRight > 0)
                    {
                        // Same right indent as the description, applied inside the name column.
                        RenderTable rk = new RenderTable();
                        rk.Cols[1].Width = auswertungsEinstellungen.IndentBezRight + "mm";
                        rk.Cells[0, 0].Text = k.KontoBezeichnung;
                        rk.Cells[0, 1].Text = " ";

                        nt.Cells[0, 2].RenderObject = rk;
                    }
                    else
                        nt.Cells[0, 2].Text = k.KontoBezeichnung;

                    nt.Cells[0, 2].Style.Font = kstyle;
                    nt.Cells[0, 2].Style.TextAlignVert = AlignVertEnum.Top;
                    nt.Cols[0].Width = new Unit(new Unit(maxKtoWidth, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);
                }
                else
                {
                    if (auswertungsEinstellungen.IndentBezRight > 0)
                    {
                        RenderTable rt = new RenderTable();
                        rt.Cols[1].Width = auswertungsEinstellungen.IndentBezRight + "mm";
                        rt.Cells[0, 0].Text = k.KontoBezeichnung;
                        rt.Cells[0, 1].Text = " ";
                        table.Cells[row, c].RenderObject = rt;
                    }
                    else
                        table.Cells[row, c].Text = k.KontoBezeichnung;

                    table.Cells[row, c].Style.Font = kstyle;
                    table.Cells[row, c].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);
                }

                // Reset per account row, so the Vorspalte placement below applies to each
                // account's first period.
                firstColumn = true;
                foreach (CalcZeitraum zr in auswertung.Zeitraeume)
                {
                    int valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);

                    // Accounts use the Vorspalte only when there are several of them or the
                    // position is split; a single account stays in the main column.
                    if (firstColumn && vp != -1)
                    {
                        if (pos.Konten.Count > 1 || pos.IsSplitPos)
                            valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, new CalcZeitraum());
                    }

                    AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, valCol, k[zr].ToString("N2"));

                    if (firstColumn && vp != -1)
                    {
                        if (pos.Konten.Count > 1 || pos.IsSplitPos)
                        {
                            // The last account is underlined in the Vorspalte and gets the
                            // position total in the main column, with the same
                            // VorjahreSummieren/HauptspalteAnpassen exception as for child
                            // positions.
                            if (pos.Konten.IndexOf(k) + 1 == pos.Konten.Count)
                                table.Cells[row, valCol].CellStyle.Borders.Bottom = ldSumRow;

                            valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);

                            if (pos.Konten.IndexOf(k) + 1 == pos.Konten.Count)
                            {
                                if (!auswertungsEinstellungen.VorjahreSummieren || !auswertungsEinstellungen.HauptspalteAnpassen)
                                    AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, valCol, pos.Werte[zr].ToString("N2"));
                            }

                            // Cleared only in this branch. When it is skipped, firstColumn stays
                            // true, but the tests above also require several accounts or a split
                            // position, which do not change between periods, so nothing differs.
                            firstColumn = false;
                        }
                    }

                    int gsp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zr);

                    if (gsp != -1)
                    {
                        // The group for the percentage is normally this position's own total.
                        decimal group = pos.Werte[zr];
                        // For a split position, the group total is taken from the first entry in
                        // the parent's list whose description is a prefix of this position's
                        // description; the list order decides which one matches.
                        if (pos.IsSplitPos && pos.ParentPosition != null)
                        {
                            foreach (BilanzAuswertungPosition pp in pos.ParentPosition.AuswertungsPositionen)
                            {
                                if (pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez).StartsWith(pp.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez)))
                                {
                                    group = pp.Werte[zr];
                                    break;
                                }
                            }
                        }

                        decimal val = k[zr];
                        double wert;

                        string strProz = "-";
                        // When both group and account are zero the cell shows zero rather than
                        // "-"; a zero group with a non-zero account still shows "-".
                        if (group == decimal.Zero && val == decimal.Zero)
                            strProz = 0.00.ToString("N2");
                        else if (GetProzent(group, val, out wert))
                            strProz = wert.ToString("N2");

                        AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, gsp, strProz);
                    }

                    int sp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zr);

                    if (sp != -1)
                    {
                        // Account value as a share of the position's area total.
                        decimal summe = pos.GetBereichSumme(zr);
                        decimal val = k[zr];
                        double wert;

                        string strProz = "-";

                        if (GetProzent(summe, val, out wert))
                            strProz = wert.ToString("N2");

                        AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, sp, strProz);
                    }

                    // Change of this account against its previous-period value, computed as for
                    // positions above.
                    var prz = auswertung.GetPreviousZeitraum(zr);
                    if (prz.IsValid)
                    {
                        decimal sum = k[prz];
                        decimal val = k[zr] - sum;
                        double wert;

                        string strProz = "-";

                        if (GetProzent(sum, val, out wert))
                            strProz = wert.ToString("N2");

                        int prozcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zr);

                        if (prozcol != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozcol, strProz);

                        int diffcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zr);

                        if (diffcol != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, diffcol, val.ToString("N2"));
                    }
                }

                row++;
            }

            // firstVersion: no Vorspalte. secondVersion: Vorspalte with VorjahreSummieren.
            bool firstVersion = !auswertungsEinstellungen.Vorspalte;
            bool secondVersion = auswertungsEinstellungen.Vorspalte && auswertungsEinstellungen.VorjahreSummieren;
            // True when there are several accounts or the position is split; the name is used as
            // it stands.
            bool singleAconto = pos.Konten.Count > 1 || pos.IsSplitPos;
            // lastAconto: this position is the last child of its parent. summableAconto: the
            // parent has more than one child.
            bool lastAconto = pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1 == pos.ParentPosition.AuswertungsPositionen.Count;
            bool summableAconto = pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.Count > 1;

            // Group total in the main column even without a Vorspalte, when GruppenSummeHaupt is
            // set and this is the last of several children that allow it.
            bool gsbHaupt = !auswertungsEinstellungen.Vorspalte && auswertungsEinstellungen.GruppenSummeHaupt && lastAconto && summableAconto && pos.CanShowVorspalte();

            // A summary row is written in three cases. It shows the parent's total after the last
            // child in Vorspalte/VorjahreSummieren mode (except with MitKontenausweis). It shows
            // this position's own total after several accounts or a split. Or it shows the
            // parent's total for gsbHaupt.
            if ((secondVersion && lastAconto && summableAconto && pos.CanShowVorspalte() && auswertungsEinstellungen.Verdichtungsform != AuswertungsVerdichtung.MitKontenausweis) || ((singleAconto && (firstVersion || secondVersion))) || gsbHaupt)
            {
                firstColumn = true;
                BilanzAuswertungPosition parent = pos;
                // The parent-total cases take their figures from ParentPosition. The Vorspalte
                // case is set off by a blank row, while gsbHaupt follows directly.
                if ((secondVersion && lastAconto && summableAconto && pos.CanShowVorspalte() && auswertungsEinstellungen.Verdichtungsform != AuswertungsVerdichtung.MitKontenausweis) || gsbHaupt)
                {
                    parent = pos.ParentPosition;
                    if (!gsbHaupt)
                        AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);
                }
                foreach (CalcZeitraum zr in auswertung.Zeitraeume)
                {
                    int pcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);

                    // In the own-total case, a rule above the figure separates it from the account
                    // rows; with a Vorspalte the first period is skipped because its rule is
                    // already under the Vorspalte. gsbHaupt always gets the rule.
                    if ((singleAconto && (firstVersion || secondVersion) && (!firstColumn || !auswertungsEinstellungen.Vorspalte)) || gsbHaupt)
                        table.Cells[row, pcol].CellStyle.Borders.Top = ldSumRow;

                    // With a Vorspalte and HauptspalteAnpassen off, the first period's cell stays
                    // empty, since that total was already written next to the last account.
                    // gsbHaupt always writes.
                    if((!firstColumn || auswertungsEinstellungen.HauptspalteAnpassen || !auswertungsEinstellungen.Vorspalte) || gsbHaupt)
                        AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, pcol, parent.Werte[zr].ToString("N2"));
                    
                    if (firstColumn)
                        firstColumn = false;

                    // Percent-of-sum for the summary row uses the chosen total and its own area
                    // total.
                    int prozcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zr);
                    if(prozcol != -1)
                    {
                        decimal nenner = parent.GetBereichSumme(zr);
                        decimal zaehler = parent.Werte[zr];
                        double wert;
                        string strProz = "-";
                        if (GetProzent(nenner, zaehler, out wert))
                            strProz = wert.ToString("N2");

                        AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozcol, strProz);
                    }

                    // Change columns for the summary row, computed from the chosen total as for
                    // single positions.
                    var prz = auswertung.GetPreviousZeitraum(zr);
                    if (prz.IsValid)
                    {
                        decimal sum = parent.Werte[prz];
                        decimal val = parent.Werte[zr] - sum;
                        double wert;

                        string strProz = "-";

                        if (GetProzent(sum, val, out wert))
                            strProz = wert.ToString("N2");

                        int prozcol2 = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zr);

                        if (prozcol2 != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozcol2, strProz);

                        int diffcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zr);

                        if (diffcol != -1)
                            AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, diffcol, val.ToString("N2"));
                    }
                }

                row++;
            }

            // Optional "davon" line under the position, in regular style with the font offset
            // reduced by 2.
            if (!string.IsNullOrEmpty(pos.DavonPositionen))
            {
                table.Cells[row, level].Text = pos.DavonPositionen;
                table.Cells[row, level].SpanCols = 6 - level;
                table.Cells[row, level].Style.Font = AuswertungPositionStyle.FromStyle(new AuswertungPositionStyle(pos.TextStyle.FamilyName, pos.TextStyle.Size, System.Drawing.FontStyle.Regular), auswertung.Offset - 2);
                table.Cells[row, level].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);
                row++;
            }

            AddEmptyRows((int)pos.LeerzeilenNach, table, ref row, pos.TextStyle, auswertung.Offset);
        }

        /// <summary>
        /// Writes one right- and bottom-aligned figure. For a sum row it also draws a double rule:
        /// a line above and below the cell, plus the bottom line of the next row, which is shrunk
        /// to 0.75 pt with a 1-pt font and holds the marker text "#SUMME#". The caller must
        /// therefore skip row+1 after a sum row, as AddPosition does. A subtotal row only gets the
        /// line above.
        /// </summary>
        private static void AddWert(AuswertungPositionStyle style, int offset, RenderTable table, int row, bool isSumRow, bool isZwischSumRow, int column, string text)
        {
            const double thickness = 0.75;
            LineDef ldSumRow = new LineDef(new Unit(thickness, UnitTypeEnum.Point), System.Drawing.Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
            table.Cells[row, column].Text = text;

            table.Cells[row, column].Style.Font = AuswertungPositionStyle.FromStyle(style, offset);
            table.Cells[row, column].Style.TextAlignHorz = AlignHorzEnum.Right;
            table.Cells[row, column].Style.TextAlignVert = AlignVertEnum.Bottom;

            if (isSumRow)
            {
                table.Cells[row, column].CellStyle.Borders.Top = ldSumRow;

                table.Cells[row, column].CellStyle.Borders.Bottom = ldSumRow;
                table.Cells[row + 1, column].CellStyle.Borders.Bottom = ldSumRow;
                table.Cells[row + 1, column].Text = "#SUMME#";
                table.Rows[row + 1].Height = new Unit(thickness, UnitTypeEnum.Point);
                table.Rows[row + 1].Style.Font = new System.Drawing.Font("Arial", 1);
            }
            else if (isZwischSumRow)
                table.Cells[row, column].CellStyle.Borders.Top = ldSumRow;
        }

        /// <summary>
        /// Percentage of zaehler relative to nenner. A zero denominator returns false with prozent
        /// 0, and callers then show "-". Example: 25 of 200 gives 12.5. The division runs in
        /// decimal and only the result is converted to double.
        /// </summary>
        internal static bool GetProzent(decimal nenner, decimal zaehler, out double prozent)
        {
            prozent = 0;
            if (nenner == decimal.Zero)
                return false;

            prozent = (double)(zaehler / nenner * 100);
            return true;
        }

        /// <summary>
        /// Measures the rendered height of one position in document units. It lays the position out
        /// in a header-less scratch table and asks C1 for its size at page width. With recrusiv, it
        /// adds the height of the first child, then that child's first child, and so on; other
        /// children are not counted.
        /// </summary>
        internal static Unit GetPositionHeight(BilanzAuswertungPosition pos, int level, AuswertungsEinstellungen auswertungsEinstellungen, bool recrusiv, int maxWidthNum, SizeD page, int maxKtoWidth, int maxWidthWerte)
        {
            RenderTable table = CreateGliederungsTable(auswertungsEinstellungen, pos.Auswertung, maxWidthWerte, maxWidthNum, false, false);
            // The scratch table is attached to the shared renderer's body for measuring and
            // detached again after CalcSize.
            InternalTextRenderer.Renderer.Body.Children.Add(table);

            //Tabellenbreite auf numeric width setzen
            Unit colNum = new Unit(new Unit(maxWidthNum, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);

            int row = 0;
            // A fresh dictionary keeps the measurement from adding to the real carry-over sums.
            AddPosition(auswertungsEinstellungen, pos.Auswertung, table, level, ref row, pos, new Dictionary<CalcZeitraum, decimal>(), maxKtoWidth);

            table.Cols[0].Width = colNum;
            table.Cols[1].Width = colNum;
            table.Cols[2].Width = colNum;
            table.Cols[3].Width = colNum;
            table.Cols[4].Width = colNum;

            // Width is fixed to the page width and height left automatic. The result comes in the
            // renderer's resolved unit and is converted to document units.
            Unit height = (Unit)new Unit(table.CalcSize(new Unit(page.Width, UnitTypeEnum.Document), Unit.Auto).Height, InternalTextRenderer.Renderer.ResolvedUnit).ConvertUnit(UnitTypeEnum.Document);
            InternalTextRenderer.Renderer.Body.Children.Remove(table);


            // Each recursion goes one level deeper, so numbering and indentation match what
            // AddPosition will actually produce.
            if (pos.AuswertungsPositionen.Count > 0 && recrusiv)
                height = (Unit)((double)height + GetPositionHeight(pos.AuswertungsPositionen[0], level + 1, auswertungsEinstellungen, recrusiv, maxWidthNum, page, maxKtoWidth, maxWidthWerte).Value);

            return height;
        }

        /// <summary>
        /// Writes a carry-over line into the report table: a blank row, then "Übertrag" spanning
        /// columns 0–5 with the carried sums in each period's main value column (missing periods
        /// show zero). With sum, a rule goes above the figures; otherwise another blank row
        /// follows. This row pattern is what GetUebertragHeight assumes.
        /// </summary>
        internal static void AddUbertrag(RenderTable table, ref int row, Dictionary<CalcZeitraum, decimal> ubertrag, BilanzAuswertung auswertung, bool sum, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);

            //Ubertrag per Summe
            table.Cells[row, 0].SpanCols = 6;
            // Only the main value columns are filled; percentage and difference columns stay empty
            // on this line.
            table.Cells[row, 0].Text = "Übertrag";
            table.Cells[row, 0].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);

            foreach (CalcZeitraum zr in auswertung.Zeitraeume)
            {
                decimal val = ubertrag.ContainsKey(zr) ? ubertrag[zr] : decimal.Zero;

                int valCol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);
                table.Cells[row, valCol].Text = val.ToString("N2");
                table.Cells[row, valCol].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                table.Cells[row, valCol].Style.TextAlignHorz = AlignHorzEnum.Right;
                table.Cells[row, valCol].Style.TextAlignVert = AlignVertEnum.Bottom;

                if (sum)
                {
                    LineDef ldSumRow = new LineDef(new Unit(0.75, UnitTypeEnum.Point), System.Drawing.Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                    table.Cells[row, valCol].CellStyle.Borders.Top = ldSumRow;
                }
            }

            row++;

            if (!sum)
                AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);

        }

        /// <summary>
        /// Estimates the height of a carry-over block from one measured text line at the given
        /// pixel width, times 2 rows when sum is set and times 3 otherwise, as AddUbertrag writes.
        /// The pixel result is converted at 96 dpi into document units.
        /// </summary>
        internal static Unit GetUebertragHeight(BilanzAuswertung auswertung, int textWidth, bool sum)
        {
            System.Drawing.Size size = new System.Drawing.Size(textWidth, 0);
            double height = 0;
            // The font created from the style is disposed as soon as the text is measured.
            using (System.Drawing.Font font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset))
                height = InternalTextRenderer.MeasureText("Übertrag", font, size, System.Windows.Forms.TextFormatFlags.WordBreak | System.Windows.Forms.TextFormatFlags.TextBoxControl).Height;

            return (Unit)new Unit(height * (sum ? 2 : 3), UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0);
        }

        /// <summary>
        /// Nesting level of a position: the number of ancestors, plus 1 for Ertrag and Aufwand.
        /// Example: an Aufwand position with a parent and a grandparent gets 1 + 2 = 3, so its
        /// number goes into column 2.
        /// </summary>
        internal static int GetLevel(BilanzAuswertungPosition pos)
        {
            int ret = pos.BilanzBereich == BilanzBereich.Ertrag || pos.BilanzBereich == BilanzBereich.Aufwand ? 1 : 0;

            BilanzAuswertungPosition p = pos.ParentPosition;
            while (p != null)
            {
                ret++;
                p = p.ParentPosition;
            }

            return ret;
        }

        /// <summary>
        /// Builds a separate one-row table for a carry-over line: the label in column 0, then
        /// values at the same relative spacing as the report. With summe it also gets double rules
        /// and percentage and difference figures. Row 1 exists only as the thin underline row.
        /// </summary>
        internal static RenderTable CreateUbertrag(Dictionary<CalcZeitraum, decimal> ubertrag, AuswertungPositionStyle style, string bezeichnung, bool summe, BilanzAuswertung auswertung, int maxWidthWerte, AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertungPosition pos)
        {
            RenderTable table = new RenderTable();

            LineDef ldSumRow = new LineDef(new Unit(0.75, UnitTypeEnum.Point), System.Drawing.Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);

            table.Cells[0, 0].Text = bezeichnung;
            table.Cells[0, 0].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

            // Column 0 is exactly as wide as the measured label plus 3 pixels.
            int length = InternalTextRenderer.MeasureText(bezeichnung, table.Cells[0, 0].Style.Font).Width + 3;
            Unit textWidth = new Unit(new Unit(length, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);
            
            table.Cols[0].Width = textWidth;

            if (summe)
            {
                table.Cells[0, 0].Style.Borders.Top = ldSumRow;
                table.Cells[0, 0].Style.Borders.Bottom = ldSumRow;
                table.Cells[1, 0].Style.Borders.Bottom = ldSumRow;
            }

            table.Cells[0, 1].Text = " ";
            table.Cells[0, 1].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
            bool first = true;

            Unit colWerte = new Unit(new Unit(maxWidthWerte, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);
            Unit colSpacer = new Unit(new Unit(10, UnitTypeEnum.Pixel).ConvertUnit(96f, UnitTypeEnum.Document, 0), UnitTypeEnum.Document);

            // This table has only columns 0 and 1 in front of the values instead of 0–5, so every
            // column index from GetSpalte is shifted down by 4. A Vorspalte at 6 becomes 2 with
            // its spacer at 3, and the first value at 8 becomes 4.
            int pSpalte = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, new CalcZeitraum());
            if (pSpalte != -1)
            {
                pSpalte -= 4;
                table.Cells[0, pSpalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                table.Cols[pSpalte].Width = colWerte;
                table.Cols[pSpalte+1].Width = colSpacer;
            }

            foreach (CalcZeitraum zr in auswertung.Zeitraeume)
            {
                int sp = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zr);
                sp -= 4;
                
                table.Cols[sp].Width = colWerte;

                // Without a Vorspalte, the first value (6 - 4 = 2) follows column 1 directly. With
                // a Vorspalte, the spacer before it was already set at pSpalte+1.
                if (!first)
                    table.Cols[sp - 1].Width = colSpacer;
                
                // Every value cell gets the rule above, whether or not summe is set.
                table.Cells[0, sp].Style.Borders.Top = ldSumRow;
                table.Cells[0, sp].Style.TextAlignHorz = AlignHorzEnum.Right;

                table.Cells[0, sp].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                decimal val = decimal.Zero;

                if (ubertrag.ContainsKey(zr))
                    val = ubertrag[zr];

                table.Cells[0, sp].Text = val.ToString("N2");

                int proz = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zr);

                // The percent-of-group column is only sized and given the font; it never gets text
                // here.
                if (proz != -1)
                {
                    proz = proz - 4;
                    table.Cells[0, proz].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

                    table.Cols[proz].Width = colWerte;
                    table.Cols[proz - 1].Width = colSpacer;
                }

                int procsum = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zr);

                if (procsum != -1)
                {
                    procsum -= 4;

                    // The percent-of-sum figure appears only on summed carry-over lines that have
                    // a position to supply the area total.
                    if (summe && pos != null)
                    {
                        decimal nenner = pos.GetBereichSumme(zr);
                        // The carry-over value read above, which is 0 when the period has no
                        // entry.
                        decimal zaehler = val;
                        double wert;

                        string strProz = "-";
                        if (GetProzent(nenner, zaehler, out wert))
                            strProz = wert.ToString("0.00");

                        table.Cells[0, procsum].Text = strProz;
                        table.Cells[0, procsum].Style.Borders.Top = ldSumRow;
                        table.Cells[0, procsum].Style.TextAlignHorz = AlignHorzEnum.Right;
                        table.Cells[0, procsum].Style.Borders.Bottom = ldSumRow;
                        table.Cells[1, procsum].Style.Borders.Bottom = ldSumRow;
                    }

                    table.Cells[0, procsum].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

                    table.Cols[procsum].Width = colWerte;
                    table.Cols[procsum - 1].Width = colSpacer;
                }

                // The change against the previous period uses that period's carried sum, with zero
                // when it is missing, so a missing previous sum shows "-" as the percentage.
                var prz = auswertung.GetPreviousZeitraum(zr);
                if (prz.IsValid)
                {
                    decimal sum = ubertrag.ContainsKey(prz) ? ubertrag[prz] : decimal.Zero;
                    decimal diff = val - sum;
                    double wert;

                    string strProz = "-";

                    if (GetProzent(sum, diff, out wert))
                        strProz = wert.ToString("0.00");

                    int prozdiff = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zr);

                    if (prozdiff != -1)
                    {
                        prozdiff -= 4;
                        if (summe)
                        {
                            table.Cells[0, prozdiff].Text = strProz;
                            table.Cells[0, prozdiff].Style.Borders.Top = ldSumRow;
                            table.Cells[0, prozdiff].Style.TextAlignHorz = AlignHorzEnum.Right;
                            table.Cells[0, prozdiff].Style.Borders.Bottom = ldSumRow;
                            table.Cells[1, prozdiff].Style.Borders.Bottom = ldSumRow;
                        }

                        table.Cells[0, prozdiff].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

                        table.Cols[prozdiff].Width = colWerte;
                        table.Cols[prozdiff - 1].Width = colSpacer;
                    }
                    
                    int diffcol = GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zr);

                    if (diffcol != -1)
                    {
                        diffcol -= 4;

                        if (summe)
                        {
                            table.Cells[0, diffcol].Text = diff.ToString("N2");
                            table.Cells[0, diffcol].Style.Borders.Top = ldSumRow;
                            table.Cells[0, diffcol].Style.TextAlignHorz = AlignHorzEnum.Right;
                            table.Cells[0, diffcol].Style.Borders.Bottom = ldSumRow;
                            table.Cells[1, diffcol].Style.Borders.Bottom = ldSumRow;
                        }

                        table.Cells[0, diffcol].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

                        table.Cols[diffcol].Width = colWerte;
                        table.Cols[diffcol - 1].Width = colSpacer;
                    }


                }


                // Same double-rule construction as AddWert, with row 1 of this table shrunk to the
                // 0.75-pt spacer.
                if (summe)
                {
                    table.Cells[0, sp].Style.Borders.Bottom = ldSumRow;
                    table.Cells[1, sp].Style.Borders.Bottom = ldSumRow;
                    table.Cells[1, sp].Text = "#SUMME#";
                    table.Rows[1].Height = new Unit(0.75, UnitTypeEnum.Point);
                    table.Rows[1].Style.Font = new System.Drawing.Font("Arial", 1);
                }

                if (first)
                    first = false;
            }

            return table;
        }

        /// <summary>
        /// Decides whether a position may start on the current page and be continued later. It
        /// trims a deep copy to the rows that must fit: along the chain of first children, each
        /// level with accounts keeps only its first four. Then it checks whether that height, the
        /// height already used and the carry-over fit on the page. Any level in the chain with one
        /// to three accounts makes the answer false.
        /// </summary>
        internal static bool CanSplitPosition(BilanzAuswertungPosition pos, int level, double currentHeight, double ubertragHeight, SizeD pageSize, int maxWidthNum, int maxKtoWidth, int maxWidthWerte, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            //Diese Methode prueft, ob die Position ein Split erlaubt
            //oder nicht

            bool ret = false;

            //Kopie der position erstellen
            BilanzAuswertungPosition copy = (BilanzAuswertungPosition)CopyPosition(pos);

            //Aus der Kopie alle Konten bis auf vier wenn vorhanden
            //loeschen. Wenn keine 4 Konten vorhanden,
            //dann die Kopie verwerfen
            BilanzAuswertungPosition parent = copy;
            
            // Walks down through the first child only; levels without accounts are not checked.
            while (parent != null)
            {
                if (parent.Konten.Count > 0)
                {
                    // At exactly four accounts RemoveRange removes nothing.
                    if (parent.Konten.Count >= 4)
                        parent.Konten.RemoveRange(4, parent.Konten.Count - 4);
                    else
                    {
                        copy = null;
                        ret = false;
                        break;
                    }
                }

                parent = parent.AuswertungsPositionen.Count > 0 ? parent.AuswertungsPositionen[0] : null;
            }

            if (copy != null)
            {
                //Berechnen ob die Hoeheder Position
                //auf die aktuell benutzte Seite passt
                Unit newHeight = GetPositionHeight(copy, level, auswertungsEinstellungen, true, maxWidthNum, pageSize, maxKtoWidth, maxWidthWerte);
                // All three heights are in document units; GetPositionHeight recurses through the
                // same first-child chain.
                double hoehe = newHeight.Value + currentHeight + ubertragHeight;
                // Both sides are floored before comparing. Example: page height 250.4, used 200,
                // carry-over 10 and copy 39.6 give 249.6; floor 250 ≥ 249, so the split is
                // allowed.
                ret = Math.Floor(pageSize.Height) >= Math.Floor(hoehe);
            }

            return ret;
        }

        /// <summary>
        /// Deep copy by a BinaryFormatter round trip through memory. New instances are created for
        /// every object reachable through serialized fields, so trimming the copy's account lists
        /// leaves the original untouched. Every type in that graph must be serializable, or
        /// Serialize throws.
        /// </summary>
        internal static object CopyPosition(object pos)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, pos);

                // Rewinds the stream so Deserialize reads from the start.
                ms.Position = 0;
                return bf.Deserialize(ms);
            }
        }

        internal static string RemoveNewLines(string text, bool checkFortsetzungTag)
        {
            //Sofern string leer ist dann abbrechen
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            //Diese Methode wird benutzt um vom User eingegebene Bezeichnungen
            //falls diese mehrzeilig sind von ihren newline zeichen zu befreien
            //Hierzu wird das letzte zeichen eines Strings geloescht und durch ein
            //Leerzeichen ersetzt

            //Ist das letzte Zeichen eines Strings
            //ein Bindestrich dann kommen wir direkt an die folgende Zeile
            //d.h. nur die newlines muessen entfernt werden

            //gibt es ein leerzeichen vor dem bindestrich so muss auch das
            //leerzeichen entfernt werden

            //wenn das Zeichen vor dem letzten zeichen nicht ein leerzeichen ist
            //dann muss ein leerzeichen eingefuegt werden

            List<char> charList = new List<char>();
            string str = string.Concat(text);
            bool fstagfound = false;
            // The trailing continuation tag is cut off before processing and appended again at the
            // end, so its own line break survives.
            if (checkFortsetzungTag && str.EndsWith("\n\r(Fortsetzung)"))
            {
                str = str.Remove(str.Length - "\n\r(Fortsetzung)".Length);
                fstagfound = true;
            }

            char[] array = str.ToCharArray();

            // Works backwards and collects characters in reverse, so the character before a line
            // break can be checked and dropped before it is collected.
            for (int i = array.Length - 1; i >= 0; i--)
            {
                //Das aktuelle Zeichen und ggf das vorherige ueberspringen
                if (array[i] == '\r' || array[i] == '\n')
                {
                    if (i > 0)
                    {
                        // A CR/LF pair counts as one break. Longer runs are handled pair by pair,
                        // so a blank line between two lines leaves two spaces.
                        if (array[i - 1] == '\r' || array[i - 1] == '\n')
                            i--;
                    }

                    if (i > 0)
                    {
                        // Examples: "Forde-" + newline + "rungen" becomes "Forderungen", as does
                        // "Forde- " + newline + "rungen"; "Kasse" + newline + "Bank" becomes
                        // "Kasse Bank". A space before the break is kept as the separator and no
                        // second one is added. A break at the very start adds nothing.
                        if (array[i - 1] == '-')
                            i--;
                        else if (i > 1 && array[i - 1] == ' ' && array[i - 2] == '-')
                            i -= 2;
                        else if (array[i - 1] != ' ')
                            charList.Add(' ');
                    }
                }
                else
                    charList.Add(array[i]);
            }

            // Undoes the reverse collection order.
            charList.Reverse();

            string ret = new string(charList.ToArray());

            if (checkFortsetzungTag && fstagfound)
                ret += "\n\r(Fortsetzung)";

            return ret;
        }
    }
    #endregion
}
