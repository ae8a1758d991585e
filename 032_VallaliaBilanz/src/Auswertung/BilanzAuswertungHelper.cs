/*
 * Lays out the balance-sheet report as C1 Preview RenderTables. GetSpalte and
 * GetAnzahlWerteSpalten define a fixed column grid: columns 0–5 hold numbering and labels, data
 * columns start at 6, and a narrow spacer column sits before each data column.
 * CreateGliederungsTable builds the empty table and its header from that grid. AddPosition then
 * fills the rows for one position and its accounts through AddWert, moving a shared row counter
 * forward and adding per-period carry-over totals into a dictionary owned by the caller.
 * AddUbertrag and CreateUbertrag print those totals, and GetPositionHeight, GetUebertragHeight and
 * CanSplitPosition measure content against the page height.
 */
using C1.C1Preview;
using Vallalia.Bilanz.Tools;
using Vallalia.Connector;
using Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Holds no state. Every method works only on its arguments and, for measuring, on the shared
    /// InternalTextRenderer.Renderer.
    /// </summary>
    internal static class BilanzAuswertungHelper
    {
        /// <summary>
        /// Returns the total width of all data columns, in the unit of maxWidthWerte.
        /// </summary>
        internal static int GetWerteWidth(AuswertungsEinstellungen auswertungsEinstellungen, int maxWidthWerte, BilanzAuswertung auswertung)
        {
            int anz = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
            // Each column counts maxWidthWerte, and each gap between neighbouring columns adds 10.
            // Example: 4 columns of 25 give 4*25 + 3*10 = 130. A single column gets no gap.
            return anz * maxWidthWerte + ((anz - 1) * 10);
        }

        /// <summary>
        /// Returns the printable area in twips.
        /// </summary>
        internal static SizeD GetPageSize(C1PrintDocument doc)
        {
            // Starts from the full page size. The next two lines subtract the left and right
            // margins from the width and the top and bottom margins from the height.
            SizeD pageSize = new SizeD(doc.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Twip), doc.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Twip));
            pageSize.Width -= doc.PageLayout.PageSettings.LeftMargin.ConvertUnit(UnitTypeEnum.Twip) + doc.PageLayout.PageSettings.RightMargin.ConvertUnit(UnitTypeEnum.Twip);
            pageSize.Height -= doc.PageLayout.PageSettings.TopMargin.ConvertUnit(UnitTypeEnum.Twip) + doc.PageLayout.PageSettings.BottomMargin.ConvertUnit(UnitTypeEnum.Twip);
            return pageSize;
        }

        /// <summary>
        /// Maps a column kind and a period number to a table column index, or returns -1 when the
        /// settings leave that column out. Inside each period the value column comes first,
        /// followed by the enabled percentage and difference columns. All of them are two apart, so
        /// one spacer column sits between neighbours.
        /// </summary>
        internal static int GetSpalte(AuswertungsEinstellungen einstellungen, BilanzAuswertung auswertung, SpaltenEnum spalte, uint nummer)
        {
            int column = 6;
            if (spalte != SpaltenEnum.Vorspalte)
            {
                // Asking for the Vorspalte goes straight to the else branch, so this recursion
                // stops after one step. An active Vorspalte at 6 moves the period block to 8 and
                // leaves column 7 as its spacer.
                int vorspalte = GetSpalte(einstellungen, auswertung, SpaltenEnum.Vorspalte, nummer);
                if (vorspalte != -1)
                {
                    column = vorspalte + 2;
                }
            }
            else
            {
                // The Vorspalte ignores nummer. It is column 6 when the setting is on and the
                // report needs it, otherwise -1.
                return ((einstellungen.Vorspalte && auswertung.NeedVorspalte()) ? 1 : 0) != 0 ? column : -1;
            }
            // spaltenzahl counts the columns of one period block, two per column including its
            // spacer.
            int spaltenzahl = 0;
            Vallalia.Stamm.Zeitraum zeitraum = auswertung.GetZeitraumByNummer(nummer);
            // Gives the position of the period in the report's list, which is used as the block
            // index below.
            int zidx = auswertung.Zeitraeume.IndexOf(zeitraum);
            switch (spalte)
            {
                case SpaltenEnum.Wert:
                    // The first period in the list sits directly at the base column, without block
                    // arithmetic.
                    if (zidx == 0)
                    {
                        return column;
                    }
                    else
                    {
                        // Builds the width of one full period block: the value column plus two for
                        // each enabled extra column. Once zidx is at least 1, Count > zidx holds,
                        // so both difference kinds count here whenever their settings are on.
                        spaltenzahl = 2;
                        if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte
                            && einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.ProzentZurSumme)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.ProzentDifferenz && auswertung.Zeitraeume.Count > zidx)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.Differenz && auswertung.Zeitraeume.Count > zidx)
                        {
                            spaltenzahl += 2;
                        }
                        // Example without Vorspalte, with two periods, ProzentZurSumme and
                        // Differenz: the block is 2 + 2 + 2 = 6. Period 0 puts its value at 6, %S
                        // at 8 and Diff at 10, and period 1 starts at 1*6 + 6 = 12.
                        return (zidx * spaltenzahl) + column;
                    }
                case SpaltenEnum.ProzentGruppe:
                    // The group percentage needs ProzentZurGruppe, an active Vorspalte setting and
                    // MitKontenausweis compaction. It sits right after the period's value column.
                    if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte &&
                        einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis) 
                    {
                        column = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, nummer);
                        spaltenzahl = 2;
                        return column + spaltenzahl;
                    }
                    else
                    {
                        return -1;
                    }
                case SpaltenEnum.ProzentSumme:
                    // The sum percentage follows the value column and moves two further right when
                    // the group percentage column exists.
                    if (einstellungen.ProzentZurSumme)
                    {
                        column = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, nummer);
                        spaltenzahl = 2;
                        if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte &&
                           einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                        {
                            spaltenzahl += 2;
                        }
                        return column + spaltenzahl;
                    }
                    else
                    {
                        return -1;
                    }
                case SpaltenEnum.ProzentDifferenz:
                    // The percentage difference is placed for every period except the last in the
                    // list (Count > zidx + 1). It comes after the value, group and sum percentage
                    // columns.
                    if (einstellungen.ProzentDifferenz && auswertung.Zeitraeume.Count > (zidx + 1))
                    {
                        column = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, nummer);
                        spaltenzahl = 2;
                        if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte &&
                           einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.ProzentZurSumme)
                        {
                            spaltenzahl += 2;
                        }
                        return column + spaltenzahl;
                    }
                    else
                    {
                        return -1;
                    }
                case SpaltenEnum.Differenz:
                    // The absolute difference comes last in the block, after all other enabled
                    // columns. Like the percentage difference, it is left out for the last period
                    // in the list.
                    if (einstellungen.Differenz && auswertung.Zeitraeume.Count > (zidx + 1))
                    {
                        column = GetSpalte(einstellungen, auswertung, SpaltenEnum.Wert, nummer);
                        spaltenzahl = 2;
                        if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte &&
                           einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.ProzentZurSumme)
                        {
                            spaltenzahl += 2;
                        }
                        if (einstellungen.ProzentDifferenz)
                        {
                            spaltenzahl += 2;
                        }
                        return column + spaltenzahl;
                    }
                    else
                    {
                        return -1;
                    }
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Counts the data columns in the grid. Example: 3 periods with Differenz and
        /// ProzentZurSumme give 3 + 2 + 3 = 8.
        /// </summary>
        internal static int GetAnzahlWerteSpalten(AuswertungsEinstellungen einstellungen, BilanzAuswertung auswertung)
        {
            // Adds one column for the Vorspalte under the same condition GetSpalte uses for
            // placing it.
            int anzahl = ((einstellungen.Vorspalte && auswertung.NeedVorspalte()) ? 1 : 0);

            anzahl = auswertung.Zeitraeume.Count + anzahl;
            if (einstellungen.Differenz)
            {
                // Difference columns exist for all periods but one, matching the Count > zidx + 1
                // check in GetSpalte.
                anzahl += auswertung.Zeitraeume.Count - 1;
            }
            if (einstellungen.ProzentDifferenz)
            {
                anzahl += auswertung.Zeitraeume.Count - 1;
            }
            if (einstellungen.ProzentZurGruppe && einstellungen.Vorspalte && 
                einstellungen.Verdichtungsform == AuswertungsVerdichtung.MitKontenausweis)
            {
                // Percentage columns exist for every period.
                anzahl += auswertung.Zeitraeume.Count;
            }
            if (einstellungen.ProzentZurSumme)
            {
                anzahl += auswertung.Zeitraeume.Count;
            }
            return anzahl;
        }

        /// <summary>
        /// Creates the empty grid table for a report section. Columns 0–4 get the numbering width,
        /// data columns the value width, and the column before each data column the 10 mm spacer
        /// width. With drawHeader, row 0 carries the period end or a column label (%G, %S, %V,
        /// Diff). Row 1 carries EUR under value columns and a blank elsewhere.
        /// </summary>
        internal static RenderTable CreateGliederungsTable(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung,
            int maxWidthWerte, int maxWidthNum, bool drawHeader, bool leerzeile)
        {
            int anz = BilanzAuswertungHelper.GetAnzahlWerteSpalten(auswertungsEinstellungen, auswertung);
            RenderTable table = new RenderTable();
            // Tells the layout that a new page follows this table.
            table.LayoutChangeAfter= new LayoutChangeNewPage();

            // Converts the millimetre settings to twips, so all column widths share one unit.
            Unit NumWidth = new Unit(new Unit(maxWidthNum, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);
            Unit WerteWidth = new Unit(new Unit(maxWidthWerte, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);
            Unit KommaSpaceWidth = new Unit(new Unit(10, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);

            table.Cols[0].Width = NumWidth;
            table.Cols[1].Width = NumWidth;
            table.Cols[2].Width = NumWidth;
            table.Cols[3].Width = NumWidth;
            table.Cols[4].Width = NumWidth;
            // The Vorspalte does not depend on a period, so 0 is passed as the period number.
            int col = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, 0);
            // Without a Vorspalte, the first value column (6) gets no spacer. With one, column 7
            // between the Vorspalte and the first value column is sized as a spacer in the loop
            // below.
            bool first = col == -1;
            if (col != -1)
            {
                table.Cols[col].Width = WerteWidth;
                if (drawHeader)
                {
                    table.Cells[0, col].Text = " ";
                    table.Cells[0, col].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    // The Vorspalte gets the same EUR caption as the value columns.
                    table.Cells[1, col].Text = "EUR";
                    table.Cells[1, col].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[1, col].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center; 
                }
            }

            if (drawHeader)
            {
                // Columns 0–5 in both header rows get a blank with the default font.
                for (int i = 0; i < 6; i++)
                {
                    table.Cells[0, i].Text = " ";
                    table.Cells[0, i].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[1, i].Text = " ";
                    table.Cells[1, i].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                }
            }
            foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
            {
                int wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                // The spacer for a value column is always the column just to its left, because
                // GetSpalte places data columns two apart.
                if (!first)
                {
                    table.Cols[wertSpalte - 1].Width = KommaSpaceWidth;
                    if (drawHeader)
                    {
                        table.Cells[0, wertSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, wertSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }
                else
                {
                    first = false;
                }
                if (drawHeader)
                {
                    // The header shows either the full period end as dd.MM.yyyy or only its year,
                    // depending on HeaderDateFullFormat.
                    table.Cells[0, wertSpalte].Text = auswertungsEinstellungen.HeaderDateFullFormat ? zeitraum.Ende.ToString("dd.MM.yyyy") : zeitraum.Ende.Year.ToString();
                    table.Cells[0, wertSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[0, wertSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    table.Cells[1, wertSpalte].Text = "EUR";
                    table.Cells[1, wertSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    table.Cells[1, wertSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center; 
                }
                // This width is set for every period, including the first, whose spacer was
                // skipped above.
                table.Cols[wertSpalte].Width = WerteWidth;

                // Each optional column kind is checked per period. When GetSpalte returns -1, the
                // column and its left spacer are not touched for this period.
                int gruppenProzentSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zeitraum.Nummer);
                if (gruppenProzentSpalte != -1)
                {
                    if (drawHeader)
                    {
                        table.Cells[0, gruppenProzentSpalte].Text = "%G";
                        table.Cells[0, gruppenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, gruppenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        table.Cells[1, gruppenProzentSpalte].Text = " ";
                        table.Cells[1, gruppenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, gruppenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    }
                    table.Cols[gruppenProzentSpalte].Width = WerteWidth;
                    table.Cols[gruppenProzentSpalte - 1].Width = KommaSpaceWidth;
                    if (drawHeader)
                    {
                        table.Cells[0, gruppenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, gruppenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                int summenProzentSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zeitraum.Nummer);
                if (summenProzentSpalte != -1)
                {
                    if (drawHeader)
                    {
                        table.Cells[0, summenProzentSpalte].Text = "%S";
                        table.Cells[0, summenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, summenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        table.Cells[1, summenProzentSpalte].Text = " ";
                        table.Cells[1, summenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, summenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    }
                    table.Cols[summenProzentSpalte].Width = WerteWidth;
                    table.Cols[summenProzentSpalte - 1].Width = KommaSpaceWidth;
                    if (drawHeader)
                    {
                        table.Cells[0, summenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, summenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                // For the last period in the list this returns -1, so no %V column is sized for
                // it.
                int differenzenProzentSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zeitraum.Nummer);
                if (differenzenProzentSpalte != -1)
                {
                    if (drawHeader)
                    {
                        table.Cells[0, differenzenProzentSpalte].Text = "%V";
                        table.Cells[0, differenzenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, differenzenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        table.Cells[1, differenzenProzentSpalte].Text = " ";
                        table.Cells[1, differenzenProzentSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, differenzenProzentSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    }
                    table.Cols[differenzenProzentSpalte].Width = WerteWidth;
                    table.Cols[differenzenProzentSpalte - 1].Width = KommaSpaceWidth;
                    if (drawHeader)
                    {
                        table.Cells[0, differenzenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, differenzenProzentSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }

                // As with %V, the last period in the list gets no Diff column.
                int differenzenSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zeitraum.Nummer);
                if (differenzenSpalte != -1)
                {
                    if (drawHeader)
                    {
                        table.Cells[0, differenzenSpalte].Text = "Diff";
                        table.Cells[0, differenzenSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[0, differenzenSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        table.Cells[1, differenzenSpalte].Text = " ";
                        table.Cells[1, differenzenSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, differenzenSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    }
                    table.Cols[differenzenSpalte].Width = WerteWidth;
                    table.Cols[differenzenSpalte - 1].Width = KommaSpaceWidth;
                    if (drawHeader)
                    {
                        table.Cells[0, differenzenSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                        table.Cells[1, differenzenSpalte - 1].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                    }
                }
            }
            if (leerzeile & drawHeader)
            { // es soll auf der Überschriftenzeile (Datum/EUR) eine leere Zeile angezeigt werden obwohl keine Auswertung gefunden wurde
                int rr = 0;
                // Inserting at 0 moves the header rows down to 1 and 2. AddEmptyRows then fills
                // the new row 0 with blanks across every column.
                table.Rows.Insert(0);
                AddEmptyRows(1, table, ref rr, auswertung.DefaultStyle, auswertung.Offset);
            }
            return table;
        }

        /// <summary>
        /// Writes anzahl rows of single-space cells, each with the font built from style and
        /// offset, starting at row. It leaves row on the first row after them. Zero or negative
        /// anzahl writes nothing and leaves row unchanged.
        /// </summary>
        internal static void AddEmptyRows(int anzahl, RenderTable table, ref int row, AuswertungPositionStyle style, int offset)
        {
            for (int i = 0; i < anzahl; i++)
            {
                for (int j = 0; j < table.Cols.Count; j++)
                {
                    // The blank goes into every column, including the spacers, so the whole row
                    // carries the font.
                    table.Cells[row, j].Text = " ";
                    table.Cells[row, j].Style.Font = AuswertungPositionStyle.FromStyle(style, offset);
                }
                row++;
            }
        }

        /// <summary>
        /// Writes one position into table starting at row and leaves row after the last line it
        /// used. The order is: leading blank rows, the numbering and label row, one row per
        /// account, an optional closing total row, the DavonPositionen line and trailing blank
        /// rows. level chooses the label column.
        /// </summary>
        internal static void AddPosition(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, RenderTable table, int level, ref int row, BilanzAuswertungPosition pos,
            Dictionary<uint, decimal> ubertrag, int maxKtoWidth)
        {
            // True when the position has neither sub-positions nor accounts. Only such positions,
            // plus sum and interim-sum rows, get values on their own label row.
            bool hasChilden = pos.AuswertungsPositionen.Count == 0 && pos.Konten.Count == 0;
            bool isSumRow = pos.IsSumRow;
            bool isZwischSumRow = pos.IsZwischSumRow;
            // A 0.75 pt black rule used for the underlines and total lines drawn below.
            LineDef lineSum = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);
            AddEmptyRows((int)pos.LeerzeilenVor, table, ref row, pos.TextStyle, auswertung.Offset);
            // Sum and interim-sum rows get one more blank row before them, on top of
            // LeerzeilenVor.
            if (isSumRow | isZwischSumRow)
            {
                AddEmptyRows(1, table, ref row, pos.TextStyle, auswertung.Offset);
            }
            // Numbering goes one column left of the label. With levels from GetLevel, Ertrag and
            // Aufwand positions start at 1, so level − 1 stays at 0 or above for them.
            if (level > 0 || pos.BilanzBereich == BilanzBereich.Ertrag || pos.BilanzBereich == BilanzBereich.Aufwand)
            {
                if (!String.IsNullOrEmpty(pos.Nummerierung) && auswertungsEinstellungen.AuswertungsTyp != Auswertung.Kontenausweis)
                {
                    table.Cells[row, level - 1].Text = pos.Nummerierung;
                    table.Cells[row, level - 1].Style.Font = AuswertungPositionStyle.FromStyle(pos.TextStyle, auswertung.Offset);
                    table.Cells[row, level - 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                    table.Cells[row, level - 1].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Top;
                }
            }
            // Without IndentBezRight the label text goes straight into the cell.
            if (auswertungsEinstellungen.IndentBezRight <= 0)
            {
                table.Cells[row, level].Text = pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
            }
            else
            {
                RenderTable innerTable = new RenderTable();
                // Otherwise the label sits in a nested two-column table. The right column gets a
                // width of IndentBezRight millimetres, given as a string such as "5mm", and holds
                // a blank.
                innerTable.Cols[1].Width = Convert.ToString(auswertungsEinstellungen.IndentBezRight) + "mm";
                innerTable.Cells[0, 0].Text = pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
                innerTable.Cells[0, 1].Text = " ";
                table.Cells[row, level].RenderObject = innerTable;
            }
            // The label spans from its level column to column 5, just before the first data
            // column. For level 2 that is 4 columns, 2 to 5.
            table.Cells[row, level].SpanCols = 6 - level;
            table.Cells[row, level].Style.Font = AuswertungPositionStyle.FromStyle(pos.TextStyle, auswertung.Offset);
            // The same 5 pt left padding is used for account rows without account numbers.
            table.Cells[row, level].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);

            bool first = true;
            int vorjahrSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, 0);
            // The first period's value goes to the Vorspalte only for positions that allow it and
            // have at least one sibling.
            bool drawVorjahr = pos.CanShowVorspalte() && pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.Count > 1;
            foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
            {
                // Positions with accounts but no sub-positions write no values on the label row.
                // Their amounts appear on the account rows instead.
                if (hasChilden | isSumRow | isZwischSumRow)
                {
                    int wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                    // Only the first period in the list moves to the Vorspalte. Later periods keep
                    // their own value columns.
                    if (first && vorjahrSpalte != -1 && drawVorjahr)
                    {
                        wertSpalte = vorjahrSpalte;
                    }

                    // N2 formats with two decimals and group separators from the current culture.
                    BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSumRow, isZwischSumRow, wertSpalte, pos.Werte[zeitraum.Nummer].ToString("N2"));
                    if (vorjahrSpalte != -1 && drawVorjahr)
                    {
                        // This runs for the first period, or for every period when
                        // VorjahreSummieren is set.
                        if (first || auswertungsEinstellungen.VorjahreSummieren)
                        {
                            // For the last child of the parent, the value cell is underlined, and
                            // any top rule from a sum-row AddWert on the same cell is cleared.
                            if (pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1 == pos.ParentPosition.AuswertungsPositionen.Count)
                            {
                                table.Cells[row, wertSpalte].CellStyle.Borders.Bottom = lineSum;
                                table.Cells[row, wertSpalte].CellStyle.Borders.Top = LineDef.Empty;
                            }
                            if (first && pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1 
                                == pos.ParentPosition.AuswertungsPositionen.Count)
                            {
                                // Unless VorjahreSummieren and HauptspalteAnpassen are both set,
                                // the parent total goes into the main value column of the last
                                // child's row. Example: children 100 and 50 put 100 and 50 in the
                                // Vorspalte and 150 in the main column on the second child's row.
                                if (!auswertungsEinstellungen.VorjahreSummieren || !auswertungsEinstellungen.HauptspalteAnpassen)
                                {
                                    wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                                    BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, wertSpalte, pos.ParentPosition.Werte[zeitraum.Nummer].ToString("N2"));
                                }
                            }
                        }
                    }
                    // The variable holds the ProzentSumme column: the position value as a share of
                    // GetBereichSumme, or "-" when that sum is zero.
                    int prozentGruppeSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zeitraum.Nummer);
                    if (prozentGruppeSpalte != -1)
                    {
                        decimal nenner = pos.GetBereichSumme(zeitraum.Nummer);
                        decimal zaehler = pos.Werte[zeitraum.Nummer];
                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(nenner, zaehler, out prozent)) {
                            prozetWert = prozent.ToString("N2");
                        }
                        BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSumRow, isZwischSumRow, prozentGruppeSpalte, prozetWert);

                    }
                    // Computes the difference to the period that GetPreviousZeitraum returns: the
                    // absolute change, and the change relative to the earlier value. Example: 200
                    // then 250 gives 50 and 25. An earlier value of 0 prints "-" as the
                    // percentage.
                    Vallalia.Stamm.Zeitraum prevZeitraum = auswertung.GetPreviousZeitraum(zeitraum);
                    if (prevZeitraum != null)
                    {
                        decimal wertVor = pos.Werte[prevZeitraum.Nummer];
                        decimal wert = pos.Werte[zeitraum.Nummer] - wertVor;

                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(wertVor, wert, out prozent))
                        {
                            prozetWert = prozent.ToString("N2");
                        }
                        int prozentDiffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zeitraum.Nummer);
                        if (prozentDiffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSumRow, isZwischSumRow, prozentDiffSpalte, prozetWert);
                        }
                        int diffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zeitraum.Nummer);
                        if (diffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, isSumRow, isZwischSumRow, diffSpalte, wert.ToString("N2"));
                        }
                    }
                }

                // Adds to the carry-over for every position without sub-positions that is not a
                // sum row, including positions with accounts. Each period's value goes into the
                // caller's dictionary, and missing keys start at zero.
                if (pos.AuswertungsPositionen.Count == 0 && !isSumRow && !isZwischSumRow)
                {
                    if (!ubertrag.ContainsKey(zeitraum.Nummer))
                    {
                        ubertrag.Add(zeitraum.Nummer, decimal.Zero);
                    }
                    ubertrag[zeitraum.Nummer] += pos.Werte[zeitraum.Nummer];
                }
                if (first)
                {
                    first = false;
                }
            }
            // AddWert used the row below a sum row for the double rule, so that row is skipped as
            // well.
            if (isSumRow)
            {
                row++;
            }
            
            // Moves past the label row itself.
            row++;
            if (auswertungsEinstellungen.LeerzeilenVorKonten && pos.Konten.Count > 0)
            {
                AddEmptyRows(1, table, ref row, pos.TextStyle, auswertung.Offset);
            }
            // The account font is built once per position. It is regular plus only the style flags
            // that the position style shares with the default style.
            Font kstyle = null;
            foreach (BilanzAuswertungPositionKonto ka in pos.Konten)
            {
                int level_k = level;
                table.Cells[row, level_k].SpanCols = 6 - level_k;

                if (kstyle == null)
                {
                    kstyle = AuswertungPositionStyle.FromStyle(new AuswertungPositionStyle(pos.TextStyle.FamilyName, pos.TextStyle.Size,
                        FontStyle.Regular | (pos.TextStyle.FontStyle & auswertung.DefaultStyle.FontStyle)), auswertung.Offset);
                }
                // With account numbers, the label cell holds a nested table with three columns:
                // the account number, a fixed 204 px blank and the account name.
                if (auswertungsEinstellungen.KontoNummerAnzeigen)
                {
                    // The 78 px left padding indents the nested table within the cell.
                    table.Cells[row, level_k].CellStyle.Padding.Left = new Unit(78, UnitTypeEnum.Pixel);

                    // The nested table is added as a child of the cell's area, not as the cell
                    // text.
                    RenderTable inner = new RenderTable(table.Document);
                    table.Cells[row, level_k].Area.Children.Add(inner);

                    // Account 0 is printed as "0000".
                    inner.Cells[0, 0].Text = ka.Konto != 0 ? ka.Konto.ToString() : "0000";
                    inner.Cells[0, 0].Style.Font = kstyle;
                    inner.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
                    inner.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Top;

                    inner.Cells[0, 1].Text = " ";
                    inner.Cells[0, 1].Style.Font = kstyle;
                    // The blank middle column separates the number from the name.
                    inner.Cols[1].Width = new Unit(204, UnitTypeEnum.Pixel);

                    if (auswertungsEinstellungen.IndentBezRight <= 0)
                    {
                        inner.Cells[0, 2].Text = ka.Bezeichnung;
                    }
                    else
                    {
                        RenderTable innerTable = new RenderTable();
                        innerTable.Cols[1].Width = Convert.ToString(auswertungsEinstellungen.IndentBezRight) + "mm";
                        innerTable.Cells[0, 0].Text = ka.Bezeichnung;
                        innerTable.Cells[0, 1].Text = " ";
                        inner.Cells[0, 2].RenderObject = innerTable;
                    }
                    inner.Cells[0, 2].Style.Font = kstyle;
                    inner.Cells[0, 2].Style.TextAlignVert = AlignVertEnum.Top;

                    // The account number column is maxKtoWidth millimetres wide, converted to
                    // twips.
                    inner.Cols[0].Width = new Unit(new Unit(maxKtoWidth, UnitTypeEnum.Mm).ConvertUnit(96, UnitTypeEnum.Twip, 0), UnitTypeEnum.Twip);
                }
                else
                {
                    if (auswertungsEinstellungen.IndentBezRight <= 0)
                    {
                        table.Cells[row, level_k].Text = ka.Bezeichnung;
                    }
                    else
                    {
                        RenderTable innerTable = new RenderTable();
                        innerTable.Cols[1].Width = Convert.ToString(auswertungsEinstellungen.IndentBezRight) + "mm";
                        innerTable.Cells[0, 0].Text = ka.Bezeichnung;
                        innerTable.Cells[0, 1].Text = " ";
                        table.Cells[row, level_k].RenderObject = innerTable;
                    }
                    table.Cells[row, level_k].Style.Font = kstyle;
                    table.Cells[row, level_k].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);
                }
                // Reset for each account, so only the first period of each account can go to the
                // Vorspalte.
                first = true;
                foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
                {
                    int wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                    // Accounts use the Vorspalte when the position has several accounts or is a
                    // split position. Otherwise first stays true, but that condition fails for
                    // every period, so all values go to the value columns.
                    if (first && vorjahrSpalte != -1)
                    {
                        if (pos.Konten.Count > 1 || pos.IsSplitPos)
                        {
                            // nur erste Zeile zur Vorspalte schreiben
                            wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, 0);
                        }
                    }
                    BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, wertSpalte, ka[zeitraum.Nummer].ToString("N2"));
                    // The same condition as above, after the value is written. It decides whether
                    // this account row closes the Vorspalte list.
                    if (first && vorjahrSpalte != -1)
                    {
                        if (pos.Konten.Count > 1 || pos.IsSplitPos)
                        {
                            // nur erste Zeile zur Vorspalte schreiben
                            if (pos.Konten.IndexOf(ka) + 1 == pos.Konten.Count)
                            {
                                // The last account's Vorspalte cell is underlined.
                                table.Cells[row, wertSpalte].CellStyle.Borders.Bottom = lineSum;
                            }
                            wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                            if (pos.Konten.IndexOf(ka) + 1 == pos.Konten.Count)
                            {
                                if (!auswertungsEinstellungen.VorjahreSummieren || !auswertungsEinstellungen.HauptspalteAnpassen)
                                {
                                    // Unless VorjahreSummieren and HauptspalteAnpassen are both
                                    // set, the position total goes into the main value column on
                                    // the last account's row.
                                    BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, wertSpalte, pos.Werte[zeitraum.Nummer].ToString("N2"));
                                }
                            }
                            first = false;
                        }
                    }

                    // The group percentage is the account value as a share of the position total.
                    // Zero over zero prints 0 in N2 format, and any other zero denominator prints
                    // "-".
                    int prozentGruppeSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zeitraum.Nummer);
                    if (prozentGruppeSpalte != -1)
                    {
                        decimal nenner = pos.Werte[zeitraum.Nummer];
                        decimal zaehler = ka[zeitraum.Nummer];
                        double prozent;
                        string prozetWert = "-";
                        // For a split position with a parent, the denominator becomes the value of
                        // the first sibling, in list order, whose label the position's label
                        // starts with. That list includes the position itself.
                        if (pos.IsSplitPos && pos.ParentPosition != null)
                        {
                            foreach (BilanzAuswertungPosition anzPos in pos.ParentPosition.AuswertungsPositionen)
                            {
                                if (pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez).StartsWith(anzPos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez)))
                                {
                                    nenner = anzPos.Werte[zeitraum.Nummer];
                                    break;
                                }
                            }
                        }
                        if (nenner == decimal.Zero && zaehler == decimal.Zero)
                        {
                            prozetWert = (0).ToString("N2");
                        }
                        else if (BilanzAuswertungHelper.GetProzent(nenner, zaehler, out prozent)) {
                            prozetWert = prozent.ToString("N2");
                        }
                        BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozentGruppeSpalte, prozetWert);
                    }
                    // The sum percentage uses the area total from GetBereichSumme as its
                    // denominator, as on the label row.
                    int prozentSummeSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zeitraum.Nummer);
                    if (prozentSummeSpalte != -1)
                    {
                        decimal nenner = pos.GetBereichSumme(zeitraum.Nummer);
                        decimal zaehler = ka[zeitraum.Nummer];
                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(nenner, zaehler, out prozent))
                        {
                            prozetWert = prozent.ToString("N2");
                        }
                        BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozentSummeSpalte, prozetWert);

                    }
                    // Period differences per account, computed the same way as for the position
                    // row.
                    Vallalia.Stamm.Zeitraum prevZeitraum = auswertung.GetPreviousZeitraum(zeitraum);
                    if (prevZeitraum != null)
                    {
                        decimal wertVor = ka[prevZeitraum.Nummer];
                        decimal wert = ka[zeitraum.Nummer] - wertVor;

                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(wertVor, wert, out prozent))
                        {
                            prozetWert = prozent.ToString("N2");
                        }
                        int prozentDiffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zeitraum.Nummer);
                        if (prozentDiffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozentDiffSpalte, prozetWert);
                        }
                        int diffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zeitraum.Nummer);
                        if (diffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, diffSpalte, wert.ToString("N2"));
                        }
                    }

                }
                row++;
            }
            // These flags decide whether a closing total row follows the accounts. ohneVs: no
            // Vorspalte setting. hsa: Vorspalte and VorjahreSummieren both set. vorjahreVor:
            // several accounts or a split position. isLast and has2konz: the last of two or more
            // children.
            bool ohneVs = !auswertungsEinstellungen.Vorspalte;
            bool hsa = auswertungsEinstellungen.Vorspalte && auswertungsEinstellungen.VorjahreSummieren;
            bool vorjahreVor = (pos.Konten.Count > 1 || pos.IsSplitPos);
            bool isLast = (pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.IndexOf(pos) + 1
                == pos.ParentPosition.AuswertungsPositionen.Count);
            bool has2konz = pos.ParentPosition != null && pos.ParentPosition.AuswertungsPositionen.Count > 1;

            // PrintAsSumme: without Vorspalte and with GruppenSummeHaupt, the last of several
            // children prints its parent's total as a ruled row.
            bool PrintAsSumme = !auswertungsEinstellungen.Vorspalte && 
                auswertungsEinstellungen.GruppenSummeHaupt && isLast && has2konz && pos.CanShowVorspalte();

            // The row is written in three cases: for the last child under hsa outside
            // MitKontenausweis; for several-account or split positions when ohneVs or hsa holds;
            // or under PrintAsSumme.
            if ((hsa && isLast && has2konz && pos.CanShowVorspalte() && auswertungsEinstellungen.Verdichtungsform != AuswertungsVerdichtung.MitKontenausweis)
                || (vorjahreVor && (ohneVs || hsa))
                || PrintAsSumme)
            {
                first = true;
                // Defaults to the position's own totals.
                BilanzAuswertungPosition shown = pos;
                if ((hsa && isLast && has2konz && pos.CanShowVorspalte() 
                    && (auswertungsEinstellungen.Verdichtungsform != AuswertungsVerdichtung.MitKontenausweis))
                    || PrintAsSumme)
                {
                    shown = pos.ParentPosition;
                    if (!PrintAsSumme)
                    {
                        // Under hsa, a blank row separates the parent total from the child rows.
                        AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);
                    }
                }
                foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
                {
                    int wertSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);

                    // Value cells get a top rule for several-account or split positions, except
                    // the first period when a Vorspalte is set. Under PrintAsSumme every period
                    // gets it.
                    if ((vorjahreVor && (ohneVs || hsa) && (!first || !auswertungsEinstellungen.Vorspalte)) || PrintAsSumme)
                    {
                        table.Cells[row, wertSpalte].CellStyle.Borders.Top = lineSum;
                    }
                    // The first period's value is written only when HauptspalteAnpassen is set, no
                    // Vorspalte is set, or PrintAsSumme holds. Later periods are always written.
                    if (!first || auswertungsEinstellungen.HauptspalteAnpassen || !auswertungsEinstellungen.Vorspalte || PrintAsSumme)
                    {
                        BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, wertSpalte, shown.Werte[zeitraum.Nummer].ToString("N2"));
                    }
                    if (first)
                    {
                        first = false;
                    }
                    // Again the ProzentSumme column, here for the shown position's own value.
                    int prozentGruppeSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zeitraum.Nummer);
                    if (prozentGruppeSpalte != -1)
                    {
                        decimal nenner = shown.GetBereichSumme(zeitraum.Nummer);
                        decimal zaehler = shown.Werte[zeitraum.Nummer];
                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(nenner, zaehler, out prozent))
                        {
                            prozetWert = prozent.ToString("N2");
                        }
                        BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozentGruppeSpalte, prozetWert);

                    }
                    Vallalia.Stamm.Zeitraum prevZeitraum = auswertung.GetPreviousZeitraum(zeitraum);
                    if (prevZeitraum != null)
                    {
                        decimal wertVor = shown.Werte[prevZeitraum.Nummer];
                        decimal wert = shown.Werte[zeitraum.Nummer] - wertVor;

                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(wertVor, wert, out prozent))
                        {
                            prozetWert = prozent.ToString("N2");
                        }
                        int prozentDiffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zeitraum.Nummer);
                        if (prozentDiffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, prozentDiffSpalte, prozetWert);
                        }
                        int diffSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zeitraum.Nummer);
                        if (diffSpalte != -1)
                        {
                            BilanzAuswertungHelper.AddWert(auswertung.DefaultStyle, auswertung.Offset, table, row, false, false, diffSpalte, wert.ToString("N2"));
                        }
                    }
                }
                // Moves past the total row.
                row++;
            }
            // When DavonPositionen is set, it is printed as an extra line under the position.
            if (!String.IsNullOrEmpty(pos.DavonPositionen))
            {
                table.Cells[row, level].Text = pos.DavonPositionen;
                table.Cells[row, level].SpanCols = 6 - level;
                // Regular font with the offset lowered by 2 compared with the other rows.
                table.Cells[row, level].Style.Font = AuswertungPositionStyle.FromStyle(
                    new AuswertungPositionStyle(pos.TextStyle.FamilyName, pos.TextStyle.Size, FontStyle.Regular), auswertung.Offset - 2);
                table.Cells[row, level].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);
                row++;
            }

            // Trailing blank rows. row ends on the next free row.
            BilanzAuswertungHelper.AddEmptyRows((int)pos.LeerzeilenNach, table, ref row, pos.TextStyle, auswertung.Offset);
        }

        /// <summary>
        /// Writes one value, centred both ways. For a sum row it also builds a double underline,
        /// which spills into row + 1, so the caller must step past that row. Interim sums only get
        /// the top rule.
        /// </summary>
        private static void AddWert(AuswertungPositionStyle style, int offset, RenderTable table, int row, bool isSumRow, bool isZwischSumRow, int column, string text)
        {
            LineDef lineSum = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);
            table.Cells[row, column].Text = text;
            table.Cells[row, column].Style.Font = AuswertungPositionStyle.FromStyle(style, offset);
            table.Cells[row, column].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            table.Cells[row, column].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Center;
            if (isSumRow)
            {
                table.Cells[row, column].CellStyle.Borders.Top = lineSum;
                table.Cells[row, column].CellStyle.Borders.Bottom = lineSum;
                // Row + 1 becomes a strip 0.75 pt high with a 1 pt font and the text "#SUMME#".
                // Its bottom rule and the cell's bottom rule form the double line.
                table.Cells[row + 1, column].CellStyle.Borders.Bottom = lineSum;
                table.Cells[row + 1, column].Text = "#SUMME#";
                // Setting the height of the whole row affects every column in it, not only this
                // one.
                table.Rows[row + 1].Height = new Unit(0.75, UnitTypeEnum.Point);
                table.Rows[row + 1].Style.Font = new Font("Arial", 1);
            }
            else if (isZwischSumRow)
            {
                table.Cells[row, column].CellStyle.Borders.Top = lineSum;
            }
        }

        /// <summary>
        /// Returns the percentage of zaehler in nenner. When nenner is zero it returns false with
        /// 0, and callers then print "-".
        /// </summary>
        internal static bool GetProzent(decimal nenner, decimal zaehler, out double prozent)
        {
            prozent = 0;
            if (nenner == decimal.Zero)
            {
                return false;
            }
            // The division runs in decimal before the result becomes a double. Example: 25 of 200
            // gives 12.5.
            prozent = (double)(zaehler / nenner * 100);
            return true;
        }

        /// <summary>
        /// Measures a position's rendered height, in twips, by laying it out in a header-less grid
        /// table. With recrusiv, the height of the first sub-position only, one level deeper, is
        /// added, and so on down the chain of first children.
        /// </summary>
        internal static Unit GetPositionHeight(BilanzAuswertungPosition pos, int level, AuswertungsEinstellungen auswertungsEinstellungen, bool recrusiv, int maxWidthNum, double pageWidth, int maxKtoWidth, int maxWidthWerte)
        {
            RenderTable table = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, pos.Auswertung, maxWidthWerte, maxWidthNum, false, false);

            // The table joins the shared renderer's body only for CalcSize and is removed again
            // once measured.
            InternalTextRenderer.Renderer.Body.Children.Add(table);

            Unit numWidth = new Unit(new Unit(maxWidthNum, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);

            int row = 0;
            // A fresh dictionary is passed as carry-over, so measuring never changes the real
            // totals.
            BilanzAuswertungHelper.AddPosition(auswertungsEinstellungen, pos.Auswertung, table, level, ref row, pos, new Dictionary<uint, decimal>(), maxKtoWidth);

            table.Cols[0].Width = numWidth;
            table.Cols[1].Width = numWidth;
            table.Cols[2].Width = numWidth;
            table.Cols[3].Width = numWidth;
            table.Cols[4].Width = numWidth;
            // Table height at pageWidth, converted from the renderer's unit to twips.
            Unit hgh = new Unit(table.CalcSize(new Unit(pageWidth, UnitTypeEnum.Twip), Unit.Auto).Height, InternalTextRenderer.Renderer.ResolvedUnit).ConvertUnit(UnitTypeEnum.Twip);
            InternalTextRenderer.Renderer.Body.Children.Remove(table);
            // Non-short-circuit &: both operands are evaluated, and recursion happens only when
            // both are true.
            if (pos.AuswertungsPositionen.Count > 0 & recrusiv)
            {
                hgh = (double)hgh + BilanzAuswertungHelper.GetPositionHeight(pos.AuswertungsPositionen[0], level + 1, auswertungsEinstellungen, recrusiv, maxWidthNum, pageWidth, maxKtoWidth, maxWidthWerte).Value;
            }
            return hgh;
        }

        /// <summary>
        /// Adds the carry-over block at row: a blank row, then the label spanning columns 0–5 with
        /// each period's total in its value column. With sum, the values get a top rule. Without
        /// sum, another blank row follows.
        /// </summary>
        internal static void AddUbertrag(RenderTable table, ref int row, Dictionary<uint, decimal> ubertrag, BilanzAuswertung auswertung, bool sum, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);
            table.Cells[row, 0].SpanCols = 6;
            table.Cells[row, 0].Text = "Übertrag";
            table.Cells[row, 0].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);

            foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
            {
                // A period with no entry in the dictionary prints 0.
                decimal wert = ubertrag.ContainsKey(zeitraum.Nummer) ? ubertrag[zeitraum.Nummer] : decimal.Zero;
                int ubertragSpalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                table.Cells[row, ubertragSpalte].Text = wert.ToString("N2");
                table.Cells[row, ubertragSpalte].Style.Font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset);
                table.Cells[row, ubertragSpalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                table.Cells[row, ubertragSpalte].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Center;
                if (sum)
                {
                    LineDef lineSum = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);
                    table.Cells[row, ubertragSpalte].CellStyle.Borders.Top = lineSum;
                }
            }
            row++;
            // This gives the block two rows with sum and three without, the factor
            // GetUebertragHeight uses.
            if (!sum)
            {
                AddEmptyRows(1, table, ref row, auswertung.DefaultStyle, auswertung.Offset);
            }
        }

        /// <summary>
        /// Estimates the height of the AddUbertrag block from the label's measured height, wrapped
        /// within textWidth.
        /// </summary>
        internal static Unit GetUebertragHeight(BilanzAuswertung auswertung, int textWidth, bool sum)
        {
            Size size = new Size(textWidth, 0);
            double height = 0;
            using (Font font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset))
            {
                height = InternalTextRenderer.MeasureText("Übertrag", font, size, TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height;
            }
            // Two rows with sum and three without, built as a millimetre Unit and converted to
            // twips.
            return new Unit(height * (sum ? 2 : 3), UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip);
        }

        /// <summary>
        /// Returns the depth of a position: the number of ancestors, plus 1 for Ertrag and Aufwand
        /// positions. Example: an Aufwand position two parents deep gets level 3.
        /// </summary>
        internal static int GetLevel(BilanzAuswertungPosition pos)
        {
            int level = (pos.BilanzBereich == BilanzBereich.Ertrag || pos.BilanzBereich == BilanzBereich.Aufwand) ? 1 : 0;
            BilanzAuswertungPosition checkPos = pos.ParentPosition;
            while (checkPos != null)
            {
                level++;
                checkPos = checkPos.ParentPosition;
            }
            return level;
        }

        /// <summary>
        /// Builds a standalone carry-over or total table with the label in column 0 and a blank in
        /// column 1. With summe, the label and value cells get a double rule through a thin row 1,
        /// and the percentage and difference cells get values. Without summe, those cells only get
        /// width and font.
        /// </summary>
        internal static RenderTable CreateUbertrag(Dictionary<uint, decimal> ubertrag, AuswertungPositionStyle style, string bezeichnung, bool summe, BilanzAuswertung auswertung,
            int maxWidthWerte, AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertungPosition pos)
        {
            RenderTable table = new RenderTable();
            LineDef lineSum = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);
            table.Cells[0, 0].Text = bezeichnung;
            table.Cells[0, 0].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
            // The measured label width plus 3 is then treated as millimetres and converted to
            // twips.
            int textWidth = InternalTextRenderer.MeasureText(bezeichnung, table.Cells[0, 0].Style.Font).Width + 3;
            Unit textWidtbUnit = new Unit(new Unit(textWidth, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);
            table.Cols[0].Width = textWidtbUnit;
            if (summe)
            {
                table.Cells[0, 0].Style.Borders.Top = lineSum;
                table.Cells[0, 0].Style.Borders.Bottom = lineSum;
                table.Cells[1, 0].Style.Borders.Bottom = lineSum;
            }
            table.Cells[0, 1].Text = " ";
            table.Cells[0, 1].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);

            bool first = true;
            Unit wertWidth = new Unit(new Unit(maxWidthWerte, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);
            Unit CommaWidth = new Unit(new Unit(10, UnitTypeEnum.Mm).ConvertUnit(96f, UnitTypeEnum.Twip), UnitTypeEnum.Twip);
            // Data columns reuse GetSpalte shifted left by 4, so they line up with this table's
            // own two-column label part.
            int vs = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Vorspalte, 0);
            if (vs != -1)
            {
                // With a Vorspalte at 6, it becomes column 2 and its spacer column 3. The first
                // value column, 8, becomes 4.
                vs -= 4;
                table.Cells[0, vs].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                table.Cols[vs].Width = wertWidth;
                table.Cols[vs + 1].Width = CommaWidth;
            }
            foreach (Vallalia.Stamm.Zeitraum zeitraum in auswertung.Zeitraeume)
            {
                int wspalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Wert, zeitraum.Nummer);
                wspalte -= 4;
                table.Cols[wspalte].Width = wertWidth;
                // The first value column gets no spacer here. Without a Vorspalte, column 1 sits
                // before it. With one, its spacer was sized above.
                if (!first)
                {
                    table.Cols[wspalte - 1].Width = CommaWidth;
                }
                // Every value cell gets a top rule, whether or not summe is set.
                table.Cells[0, wspalte].Style.Borders.Top = lineSum;
                table.Cells[0, wspalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                table.Cells[0, wspalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                decimal wert = default(decimal);
                if (ubertrag.ContainsKey(zeitraum.Nummer))
                {
                    wert = ubertrag[zeitraum.Nummer];
                }
                table.Cells[0, wspalte].Text = wert.ToString("N2");

                int gspalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentGruppe, zeitraum.Nummer);
                if (gspalte != -1)
                {
                    gspalte -= 4;
                    table.Cells[0, gspalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                    table.Cols[gspalte].Width = wertWidth;
                    table.Cols[gspalte - 1].Width = CommaWidth;
                }
                int sspalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentSumme, zeitraum.Nummer);
                if (sspalte != -1)
                {
                    sspalte -= 4;
                    // The sum percentage is printed only for totals with a known position. It uses
                    // the "0.00" format, without group separators.
                    if (summe && pos != null)
                    {
                        decimal nenner = pos.GetBereichSumme(zeitraum.Nummer);
                        // The carry-over value read above, which is 0 when the period has no
                        // entry.
                        decimal zaehler = wert;
                        double prozent;
                        string prozetWert = "-";
                        if (BilanzAuswertungHelper.GetProzent(nenner, zaehler, out prozent))
                        {
                            prozetWert = prozent.ToString("0.00");
                        }
                        table.Cells[0, sspalte].Text = prozetWert;
                        table.Cells[0, sspalte].Style.Borders.Top = lineSum;
                        table.Cells[0, sspalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        table.Cells[0, sspalte].Style.Borders.Bottom = lineSum;
                        table.Cells[1, sspalte].Style.Borders.Bottom = lineSum;
                    }
                    table.Cells[0, sspalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                    table.Cols[sspalte].Width = wertWidth;
                    table.Cols[sspalte - 1].Width = CommaWidth;
                }
                // Differences compare the carry-over totals of consecutive periods, with missing
                // entries counting as zero. They are printed only with summe.
                Vallalia.Stamm.Zeitraum prevZeitraum = auswertung.GetPreviousZeitraum(zeitraum);
                if (prevZeitraum != null)
                {
                    decimal wertVor = ubertrag.ContainsKey(prevZeitraum.Nummer) ? ubertrag[prevZeitraum.Nummer] : decimal.Zero;
                    // The name reads as a percentage, but the value is the absolute difference,
                    // used both for the percentage and for the Diff cell.
                    decimal prozentDifferenz = wert - wertVor;

                    double prozent;
                    string prozetWert = "-";
                    if (BilanzAuswertungHelper.GetProzent(wertVor, prozentDifferenz, out prozent))
                    {
                        prozetWert = prozent.ToString("0.00");
                    }
                    int pdspalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.ProzentDifferenz, zeitraum.Nummer);
                    if (pdspalte != -1)
                    {
                        pdspalte -= 4;
                        if (summe)
                        {
                            table.Cells[0, pdspalte].Text = prozetWert;
                            table.Cells[0, pdspalte].Style.Borders.Top = lineSum;
                            table.Cells[0, pdspalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                            table.Cells[0, pdspalte].Style.Borders.Bottom = lineSum;
                            table.Cells[1, pdspalte].Style.Borders.Bottom = lineSum;
                        }
                        table.Cells[0, pdspalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                        table.Cols[pdspalte].Width = wertWidth;
                        table.Cols[pdspalte - 1].Width = CommaWidth;
                    }
                    int dspalte = BilanzAuswertungHelper.GetSpalte(auswertungsEinstellungen, auswertung, SpaltenEnum.Differenz, zeitraum.Nummer);
                    if (dspalte != -1)
                    {
                        dspalte -= 4;
                        if (summe)
                        {
                            table.Cells[0, dspalte].Text = prozentDifferenz.ToString("N2");
                            table.Cells[0, dspalte].Style.Borders.Top = lineSum;
                            table.Cells[0, dspalte].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                            table.Cells[0, dspalte].Style.Borders.Bottom = lineSum;
                            table.Cells[1, dspalte].Style.Borders.Bottom = lineSum;
                        }
                        table.Cells[0, dspalte].Style.Font = AuswertungPositionStyle.FromStyle(style, auswertung.Offset);
                        table.Cols[dspalte].Width = wertWidth;
                        table.Cols[dspalte - 1].Width = CommaWidth;
                    }
                }
                // Double underline under the value, built as in AddWert: a rule under row 0 and
                // under row 1, which is made 0.75 pt high with a 1 pt font and the text "#SUMME#".
                if (summe)
                {
                    table.Cells[0, wspalte].Style.Borders.Bottom = lineSum;
                    table.Cells[1, wspalte].Style.Borders.Bottom = lineSum;
                    table.Cells[1, wspalte].Text = "#SUMME#";
                    table.Rows[1].Height = new Unit(0.75, UnitTypeEnum.Point);
                    table.Rows[1].Style.Font = new Font("Arial", 1);
                }
                if (first)
                {
                    first = false;
                }
            }
            return table;
        }

        /// <summary>
        /// Decides whether a position can be split across a page, working on a trimmed copy. It
        /// returns true only when the trimmed chain's height plus currentHeight and ubertragHeight
        /// stays below the page height. Example: 5 accounts trimmed to 2, then 3000 + 10000 + 500 =
        /// 13500 against 15000 gives true.
        /// </summary>
        internal static bool CanSplitPosition(BilanzAuswertungPosition pos, int level, double currentHeight, double ubertragHeight,
            SizeD pageSize, int maxWidthNum, int maxKtoWidth, int maxWidthWerte, AuswertungsEinstellungen auswertungsEinstellungen)
        {
            bool splitPosition = false;
            // Works on a deep copy, so trimming accounts leaves the original position untouched.
            BilanzAuswertungPosition p = (BilanzAuswertungPosition)BilanzAuswertungHelper.CopyPosition(pos);
            {
                BilanzAuswertungPosition checkPos = p;
                while (checkPos != null)
                {
                    if (checkPos.Konten.Count > 0)
                    {
                        // A level with at least four accounts is cut to its first two, and the
                        // walk continues downward.
                        if (checkPos.Konten.Count >= 4)
                        {
                            // entfernen aller Konteneinträge nach den ersten zwei, damit die Höhe nach dem
                            // hinzufügen des Übertragselement bestimmt werden kann
                            checkPos.Konten.RemoveRange(2, checkPos.Konten.Count - 2);
                        }
                        else
                        {
                            // Any level with one to three accounts ends the check with false.
                            p = null;
                            splitPosition = false;
                            break;
                        }
                    }
                    // Only the first sub-position is followed, the same chain GetPositionHeight
                    // measures recursively.
                    checkPos = (checkPos.AuswertungsPositionen.Count > 0) ? checkPos.AuswertungsPositionen[0] : null;
                }
            }
            // A chain without any accounts stays untrimmed and is measured as it is.
            if (p != null)
            {
                Unit height = BilanzAuswertungHelper.GetPositionHeight(p, level, auswertungsEinstellungen, true, maxWidthNum, pageSize.Width, maxKtoWidth, maxWidthWerte);
                double totalHeight = height.Value + currentHeight + ubertragHeight;
                // Equal heights count as not fitting.
                splitPosition = pageSize.Height > totalHeight;
            }
            return splitPosition;
        }

        /// <summary>
        /// Makes a deep copy by serialising the object into memory and reading it back. Every
        /// object reachable from pos must be serialisable, and the caller casts the returned
        /// object.
        /// </summary>
        internal static object CopyPosition(object pos)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // BinaryFormatter writes the whole object graph into the stream, and Position = 0
                // rewinds the stream before reading.
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, pos);
                ms.Position = 0;
                return bf.Deserialize(ms);
            }
        }

        /// <summary>
        /// Turns a multi-line label into one line. Examples: "Forde-\r\nrungen" becomes
        /// "Forderungen", and "Kasse\nBank" becomes "Kasse Bank". Null or empty input gives an
        /// empty string.
        /// </summary>
        internal static string RemoveNewLines(string text, bool checkFortsetzungTag)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            List<char> result = new List<char>();
            string ttext = string.Concat(text);

            bool isfortsetzung = false;
            if (checkFortsetzungTag)
            {
                // With checkFortsetzungTag, a trailing "\n\r(Fortsetzung)" is cut off before
                // joining. Its own break characters therefore survive when it is appended again at
                // the end.
                if (ttext.EndsWith("\n\r(Fortsetzung)"))
                {
                    // Fortsetzung soll nicht von der Textmemo entfernt werden
                    ttext = ttext.Remove(ttext.Length - "\n\r(Fortsetzung)".Length);
                    isfortsetzung = true;
                }
            }

            char[] chars = ttext.ToCharArray();
            // Scans from the end and collects characters in reverse. Skipping a hyphen then only
            // means stepping i further back, and the list is reversed afterwards.
            for (int i = chars.Length - 1; i >= 0; i--)
            {
                if (chars[i] == '\r' || chars[i] == '\n')
                {
                    // A CR/LF pair, in either order, counts as one break. A third adjacent break
                    // character is handled as a separate break.
                    if (i > 0)
                    {
                        if (chars[i - 1] == '\r' || chars[i - 1] == '\n')
                        {
                            i--;
                        }
                    }
                    // A break at the very start (i = 0) is dropped without adding a space.
                    if (i > 0)
                    {
                        if (chars[i - 1] == '-')
                        {
                            i--;
                        }
                        else if (i > 1 && chars[i - 1] == ' ' && chars[i - 2] == '-')
                        {
                            // "- " before a break is removed as well. For "a - \nb", the space
                            // before the hyphen remains, giving "a b".
                            i -= 2;
                        }
                        else if (chars[i - 1] != ' ')
                        {
                            // A space is added only when the character before the break is not
                            // already a space, so the break never doubles a space.
                            result.Add(' ');
                        }
                    }
                }
                else
                {
                    result.Add(chars[i]);
                }
            }
            // Restores the original character order after the backward scan.
            result.Reverse();
            string rest = new string(result.ToArray());
            // Fortsetzung soll nicht von der Textmemo entfernt werden
            if (checkFortsetzungTag & isfortsetzung)
            {
                // The tag is appended again with its line breaks unchanged, so only the text
                // before it is joined.
                rest += "\n\r(Fortsetzung)";
            }
            return rest;
        }
    }
}
