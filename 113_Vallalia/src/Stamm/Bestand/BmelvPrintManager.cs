/*
 * Builds a C1 print document for the animal natural report of one Mandant and Wirtschaftsjahr.
 * RenderBmelvBericht sets the margins, installs a page header and a page-number footer, and puts a
 * single table in the body. RenderNaturalbericht writes the column heading row and then calls the
 * group renderers in a fixed order, starting with Rinder. Each group renderer asks BmelvManager
 * whether the group has stock at the cut-off date; if it does, it writes a grey title row and
 * hands over to RenderTierBestand for one row per sub-group code and an optional sum row. A row
 * counter passed by reference is shared by all of them, so each section continues right below the
 * previous one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Preview;
using DimensionEnum = C1.C1Preview.UnitTypeEnum; // the stand-in's name of the units
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Stamm.Bestand
{
    using Mandant = DrariRia.Mandant; // the caller BmelvBerichtForm hands a DrariRia.Mandant
    /// <summary>
    /// Class <see cref = "BmelvPrintManager" />
    /// beinhaltet Hilfsroutinen zum Rendern des Naturalberichts für Tiere
    /// </summary>
    public static class BmelvPrintManager
    {
        /// <summary>
        /// Shared by the page header and the table, so both use the same font family.
        /// </summary>
        private const string FONTFAMILIY = "Arial";

        #region Public Method

        /// <summary>
        /// Requires mandant and wj; bmelvBestand is passed on without a check. The
        /// Wirtschaftsjahr's Endedatum becomes the cut-off date for every stock lookup in the
        /// report.
        /// </summary>
        public static C1PrintDocument RenderBmelvBericht(Mandant mandant,
            Wirtschaftsjahr wj, Dictionary<int, BmelvBestand> bmelvBestand)
        {
            // Both checks run before any document object is created, so a failure leaves no
            // partial output.
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            if (wj == null)
            {
                throw new ArgumentNullException("wirtschaftsjahr");
            }

            var result = new C1PrintDocument();
            var pl = result.PageLayout;
            // Sets 10 mm margins on all four sides; the table columns below add up to 165 mm.
            pl.PageSettings.TopMargin = new Unit(10, UnitTypeEnum.Mm);
            pl.PageSettings.LeftMargin = new Unit(10, UnitTypeEnum.Mm);
            pl.PageSettings.RightMargin = new Unit(10, UnitTypeEnum.Mm);
            pl.PageSettings.BottomMargin = new Unit(10, UnitTypeEnum.Mm);

            // Header and footer are assigned to the page layout, so they repeat on every page
            // instead of appearing once in the body.
            RenderHeadline(result, mandant, wj);
            RenderFooter(result);

            var bodyElement = new RenderArea();
            bodyElement.Children.Add(RenderNaturalbericht(bmelvBestand, wj.Endedatum));

            result.Body.Children.Add(bodyElement);
            return result;
        }

        private static RenderTable RenderNaturalbericht(
            Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            // Row 0 holds the column headings; every section pre-increments this counter, so the
            // first written row is 1 and each later row follows the last one written.
            int row = 0;

            var naturalberichtTable = new RenderTable();
            // Gives every cell a thin black border and turns off word wrap, so labels break only
            // where explicit line breaks are inserted.
            naturalberichtTable.CellStyle.Borders.All = new LineDef(0.005, Color.Black);
            naturalberichtTable.CellStyle.WordWrap = false;
            naturalberichtTable.Style.Font = new Font(FONTFAMILIY, 8);
            // Sets eleven columns: name, code, then nine quantity columns in the same order as the
            // heading row.
            naturalberichtTable.Cols[0].Width = new Unit(30, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[1].Width = new Unit(10, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[2].Width = new Unit(14, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[3].Width = new Unit(12, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[4].Width = new Unit(12, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[5].Width = new Unit(16, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[6].Width = new Unit(16, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[7].Width = new Unit(12, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[8].Width = new Unit(12, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[9].Width = new Unit(16, UnitTypeEnum.Mm);
            naturalberichtTable.Cols[10].Width = new Unit(15, UnitTypeEnum.Mm);
            naturalberichtTable.CellStyle.Padding = new Offsets(new Unit(1, UnitTypeEnum.Mm));

            // Each heading ends with its column number, 1 to 11, on its last line; the three
            // leading line breaks in column 0 push its 1 down to the fourth line, level with the
            // other four-line headings. Adding an int to a string converts it to text.
            TableRow backRow = naturalberichtTable.Rows[row];
            backRow.Style.FontBold = true;
            backRow.Style.TextAlignHorz = AlignHorzEnum.Center;
            backRow[0].Text = Environment.NewLine + Environment.NewLine + Environment.NewLine + "1";
            backRow[1].Text = "Code " + Environment.NewLine + 2;
            backRow[2].Text = "Anfangs-" + Environment.NewLine + "bestand" +
                Environment.NewLine + "(+)" + Environment.NewLine + 3;
            backRow[3].Text = "Zukauf" + Environment.NewLine + Environment.NewLine + "(+)" +
                Environment.NewLine + 4;
            backRow[4].Text = "Geburt" + Environment.NewLine + Environment.NewLine + "(+)" +
                Environment.NewLine + 5;
            // The signs show the arithmetic: headed columns 3 to 6 add, 7 to 10 subtract, and 11
            // is the result.
            backRow[5].Text = "Versetzung" + Environment.NewLine + "(Zugang)" + Environment.NewLine + "(+)" + Environment.NewLine + 6;
            backRow[6].Text = "Versetzung" + Environment.NewLine + "(Abgang)" + Environment.NewLine + "(-)" + Environment.NewLine + 7;
            backRow[7].Text = "Verkauf" + Environment.NewLine + Environment.NewLine + "(-)" +
                Environment.NewLine + 8;
            backRow[8].Text = "Verluste" + Environment.NewLine + Environment.NewLine + "(-)" +
                Environment.NewLine + 9;
            backRow[9].Text = "Natural-" + Environment.NewLine + "entnahme" + Environment.NewLine + "(-)" + Environment.NewLine + 10;
            backRow[10].Text = "End-" + Environment.NewLine + "bestand" + Environment.NewLine +
                "(=)" + Environment.NewLine + 11;

            // The order of these calls is the order of the sections in the printed table; a group
            // without stock is skipped entirely and gets no title row.
            RenderNaturalberichtRinder(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtPferde(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtSchweine(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtSchafe(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtGefluegel(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtDamtiere(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            RenderNaturalberichtSonstigeTiere(
                ref naturalberichtTable, ref row, bmelvBestand, stichtag);
            return naturalberichtTable;
        }

        private static void RenderNaturalberichtPferde(ref RenderTable naturalberichtTable,
            ref int row, Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            // HasBestand decides whether the group appears at all; when it returns false, no
            // title, code rows or sum are written and row stays unchanged.
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Pferde, stichtag, bmelvBestand))
            {
                return;
            }

            // Rows[++row] relies on the C1 table growing as new row indexes are accessed; the
            // title goes into column 0 and is then spanned across the row.
            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Pferde";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Pferde,
                stichtag);
        }

        private static void RenderNaturalberichtRinder(ref RenderTable naturalberichtTable,
            ref int row, Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Rinder, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Rinder";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Rinder,
                stichtag);
        }

        private static void RenderNaturalberichtSchweine(
            ref RenderTable naturalberichtTable, ref int row,
            Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Schweine, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Schweine";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Schweine,
                stichtag);
        }

        private static void RenderNaturalberichtSchafe(ref RenderTable naturalberichtTable,
            ref int row, Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Schafe, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Schafe";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Schafe,
                stichtag);
        }

        private static void RenderNaturalberichtGefluegel(
            ref RenderTable naturalberichtTable, ref int row,
            Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Gefluegel, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Geflügel";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Gefluegel,
                stichtag);
        }

        private static void RenderNaturalberichtDamtiere(ref RenderTable naturalberichtTable,
            ref int row, Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            if (!BmelvManager.HasBestand(BmelvHauptgruppe.Damtiere, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Damtiere";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand, BmelvHauptgruppe.Damtiere,
                stichtag);
        }

        private static void RenderNaturalberichtSonstigeTiere(
            ref RenderTable naturalberichtTable, ref int row,
            Dictionary<int, BmelvBestand> bmelvBestand, DateTime stichtag)
        {
            // This is the last section, so afterwards row points at the final row of the table.
            if (!BmelvManager.HasBestand(
                BmelvHauptgruppe.SonstigeTiere, stichtag, bmelvBestand))
            {
                return;
            }

            TableRow headRow = naturalberichtTable.Rows[++row];
            headRow[0].Text = "Sonstige Tiere";
            SetTableSubHeader(headRow);

            RenderTierBestand(
                ref naturalberichtTable, ref row, bmelvBestand,
                BmelvHauptgruppe.SonstigeTiere, stichtag);
        }

        private static void RenderTierBestand(ref RenderTable naturalberichtTable,
            ref int row, Dictionary<int, BmelvBestand> bmelvBestand, BmelvHauptgruppe hg,
            DateTime stichtag)
        {
            // Codes are sorted ascending so that sub-groups print in code order.
            List<int> codes = BmelvManager.GetHgCodes(hg);
            codes.Sort();

            // Running totals for the sum row; they include only codes that produced a filled line,
            // and stay 0 if none did.
            int sumAnfangsBestand = 0;
            int sumZukauf = 0;
            int sumGeburt = 0;
            int sumVersetzungZugang = 0;
            int sumVersetzungAbgang = 0;
            int sumVerkauf = 0;
            int sumVerluste = 0;
            int sumNaturalentnahme = 0;
            int sumEndbestand = 0;

            foreach (int ugCode in codes)
            {
                // A row is claimed and aligned before the lookup, so a code with no BmelvBestand
                // entry, or whose GetTiereLastBestand result is null, still takes a row with empty
                // cells.
                TableRow tabelRow = naturalberichtTable.Rows[++row];
                SetTableAlignment(tabelRow);

                BmelvBestand bmelvTyp;
                if (!bmelvBestand.TryGetValue(ugCode, out bmelvTyp))
                    continue;

                // Fetches the Bestand record at the cut-off date from this sub-group's Tiere
                // bookings; a null result skips the code.
                KontoBestandTiere tiereBestand = BmelvManager.GetTiereLastBestand(
                    stichtag, bmelvTyp.GetBuchungenTiere());

                if (tiereBestand == null)
                    continue;

                tabelRow[0].Text = bmelvTyp.UgBezeichnung;
                tabelRow[1].Text = bmelvTyp.UgCode.ToString();
                // Uses the manually entered Anfangsbestand when AnfangsbestandManuell is set,
                // otherwise the calculated one; for example manual 12 with calculated 10 shows and
                // adds 12. The cell text below repeats the same choice, so the cell and the sum
                // agree.
                sumAnfangsBestand += tiereBestand.AnfangsbestandManuell
                    ? tiereBestand.Anfangsbestand
                    : tiereBestand.CalcAnfangsbestand;
                sumZukauf += tiereBestand.Zukauf;
                sumGeburt += tiereBestand.Geburt;
                sumVersetzungZugang += tiereBestand.VersetzungZugang;
                sumVersetzungAbgang += tiereBestand.VersetzungAbgang;
                sumVerkauf += tiereBestand.Verkauf;
                sumVerluste += tiereBestand.Verluste;
                sumNaturalentnahme += tiereBestand.Naturalentnahme;
                // Endbestand always uses the calculated value, even when the opening stock was
                // entered by hand.
                sumEndbestand += tiereBestand.CalcEndbestand;

                tabelRow[2].Text = tiereBestand.AnfangsbestandManuell
                    ? tiereBestand.Anfangsbestand.ToString()
                    : tiereBestand.CalcAnfangsbestand.ToString();
                tabelRow[3].Text = tiereBestand.Zukauf.ToString();
                tabelRow[4].Text = tiereBestand.Geburt.ToString();
                tabelRow[5].Text = tiereBestand.VersetzungZugang.ToString();
                tabelRow[6].Text = tiereBestand.VersetzungAbgang.ToString();
                tabelRow[7].Text = tiereBestand.Verkauf.ToString();
                tabelRow[8].Text = tiereBestand.Verluste.ToString();
                tabelRow[9].Text = tiereBestand.Naturalentnahme.ToString();
                tabelRow[10].Text = tiereBestand.CalcEndbestand.ToString();
            }

            // A sum row is written only when the group has a sum code; its cells hold the running
            // totals, so Zukauf values of 3 and 5 on two lines show 8.
            int? ugCodeSum = BmelvManager.GetSumCode(hg);
            if (ugCodeSum.HasValue)
            {
                TableRow tabelRow = naturalberichtTable.Rows[++row];
                SetTableAlignment(tabelRow);
                tabelRow.Style.FontBold = true;
                tabelRow[0].Text = "Summe";
                // Because HasValue was checked, ToString on the nullable yields the code's digits.
                tabelRow[1].Text = ugCodeSum.ToString();
                tabelRow[2].Text = sumAnfangsBestand.ToString();
                tabelRow[3].Text = sumZukauf.ToString();
                tabelRow[4].Text = sumGeburt.ToString();
                tabelRow[5].Text = sumVersetzungZugang.ToString();
                tabelRow[6].Text = sumVersetzungAbgang.ToString();
                tabelRow[7].Text = sumVerkauf.ToString();
                tabelRow[8].Text = sumVerluste.ToString();
                tabelRow[9].Text = sumNaturalentnahme.ToString();
                tabelRow[10].Text = sumEndbestand.ToString();
            }
        }

        private static void SetTableAlignment(TableRow tabelRow)
        {
            // Puts the name on the left and right-aligns the code and all quantities.
            tabelRow[0].Style.TextAlignHorz = AlignHorzEnum.Left;
            tabelRow[1].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[2].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[3].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[4].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[5].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[6].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[7].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[8].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[9].Style.TextAlignHorz = AlignHorzEnum.Right;
            tabelRow[10].Style.TextAlignHorz = AlignHorzEnum.Right;
        }

        private static void SetTableSubHeader(TableRow tabelRow)
        {
            // Spanning all 11 columns lets the group name use the full table width.
            tabelRow[0].SpanCols = 11;
            tabelRow[0].CellStyle.BackColor = Color.LightGray;
            tabelRow.Style.FontBold = true;
        }

        private static void RenderHeadline(C1PrintDocument doc, Mandant mandant,
            Wirtschaftsjahr wj)
        {
            var pageHeader = new RenderTable();
            // DimensionEnum is an alias of UnitTypeEnum, so this is 100 percent of the available
            // width.
            pageHeader.Width = new Unit(100, DimensionEnum.Percent);

            pageHeader.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            pageHeader.Cells[0, 0].Style.Font = new Font(FONTFAMILIY, 14);
            pageHeader.Cells[0, 0].Text = "Naturalbericht - Tiere";

            pageHeader.Cells[1, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            pageHeader.Cells[1, 0].Style.Font = new Font(FONTFAMILIY, 10);
            // The second line reads Nummer - Bezeichnung / begin - end, with both dates as
            // two-digit day, two-digit month and four-digit year separated by dots.
            pageHeader.Cells[1, 0].Text = string.Format("{0} - {1} / {2} - {3}", mandant.Nummer,
                mandant.Bezeichnung, wj.Beginndatum.ToString("dd.MM.yyyy"),
                wj.Endedatum.ToString("dd.MM.yyyy"));
            // A single space keeps the third row, leaving a blank line between the header and the
            // table.
            pageHeader.Cells[2, 0].Text = " ";
            doc.PageLayout.PageHeader = pageHeader;
        }

        private static void RenderFooter(C1PrintDocument doc)
        {
            var footer = new RenderTable();
            footer.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
            // [PageNo] is a C1 tag that is replaced by the current page number when the document
            // is generated.
            footer.Cells[0, 0].Text = "Seite [PageNo]";
            doc.PageLayout.PageFooter = footer;
        }
        #endregion Public Method
    }
}
