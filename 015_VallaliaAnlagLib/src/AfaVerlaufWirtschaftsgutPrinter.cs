/*
 * Builds a C1 print document that shows the history of one asset. A repeating page header carries
 * the title, client, page number, licensee and print date. The body holds a master-data table and
 * a table of field changes, and then one table each for commercial-law and tax-law bookings when
 * those exist. Fonts, the border line, the cell padding and one column width are created once in
 * the constructor and shared by all tables. Every builder method writes into the shared field rt
 * after replacing it with a new table, so the builders must run one after another and not
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Preview;

namespace Vallalia.Anlag.Lib
{
    public class AfaVerlaufWirtschaftsgutPrinter : IDisposable
    {
        private bool disposed = false;

        private AfaMandant mandant;
        private Font boldFont;
        private Font font;
        private Font underlinedFont;
        private RenderTable rt;
        private LineDef lineDef;
        private Offsets cellOffset;
        private Unit colUnitStammdaten;

        /// <summary>
        /// Passed to PrintHelper.GetLizenznehmer for the "Erstellt durch" line in the header. The
        /// constructor rejects a null or empty value.
        /// </summary>
        private readonly string laufwerk;

        public AfaVerlaufWirtschaftsgutPrinter(string laufwerk, AfaMandant mandant)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("kein zentrales Laufwerk angegeben");
            }

            this.laufwerk = laufwerk;
            this.mandant = mandant;
            // Body text is 7 pt in the system message-box font family. The section headings use
            // the same family at 8 pt bold, or 8 pt bold and underlined.
            font = new Font(SystemFonts.MessageBoxFont.FontFamily, 7.0F, FontStyle.Regular, GraphicsUnit.Point);
            boldFont = new Font(font.FontFamily, 8.0F, FontStyle.Bold, GraphicsUnit.Point);
            underlinedFont = new Font(font.FontFamily, 8.0F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);
            // 700 twips is 700/1440 inch, about 12.3 mm. This is the width of the Nummer column in
            // the master-data table.
            colUnitStammdaten = new Unit(700, UnitTypeEnum.Twips);
            lineDef = new LineDef(Color.Black);
            // Applied to every cell of the body tables by SetOffset.
            cellOffset = new Offsets("1mm", "0mm", "1mm", "0mm");
        }

        public C1PrintDocument CreatePrintDocument(AfaWirtschaftsgutHistory history)
        {
            // This is a static setting, so it stays in effect for every C1PrintDocument created
            // later in the process, not only for this one.
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            C1PrintDocument doc = new C1PrintDocument();
            doc.AllowNonReflowableDocs = true;
            // The header is placed in the page layout, so it repeats on every page. Its
            // page-number cell is therefore evaluated separately for each page.
            doc.PageLayout.PageHeader = CreateDocumentHeader(doc, history);
            PrintHelper.SetDocumentInfo(doc, "Verlauf");
            CreateVerlaufsDruck(doc, history);
            return doc;
        }

        private void CreateVerlaufsDruck(C1PrintDocument doc, AfaWirtschaftsgutHistory history)
        {
            DocumentBody body = doc.Body;

            body.Children.Add(CreateStammdatenWirtschaftsgutRenderObject(history));
            body.Children.Add(CreateStammdatenVerlauf(history));

            // A booking table is added only when it has rows. The booking builders depend on this,
            // because they treat row i-1 as the last data row.
            if (history.BuchungeHb.Count > 0)
            {
                body.Children.Add(CreateBuchungsVerlaufHb(history.BuchungeHb));
            }
            if (history.BuchungenSb.Count > 0)
            {
                body.Children.Add(CreateBuchungsVerlaufSb(history.BuchungenSb));
            }
        }

        private RenderObject CreateDocumentHeader(C1PrintDocument doc, AfaWirtschaftsgutHistory history)
        {
            RenderArea area = new RenderArea();

            // The area stacks two tables: a one-cell title table first, then a two-row block with
            // the client, page, licensee and date.
            rt = new RenderTable();
            rt.Style.Font = boldFont;
            rt.Style.Padding = new Offsets("1mm", "5mm", "1mm", "0mm");
            rt.Rows[0].Style.Font = boldFont;

            rt.Cells[0, 0].Text = string.Format("Verlauf des Wirtschaftsgutes {0} - {1}", history.CurrentWirtschaftsgut.Nummer, history.CurrentWirtschaftsgut.Bezeichnung);

            // Share sizing lets the single column take up the whole available width.
            rt.Cols[0].SizingMode = TableSizingModeEnum.Share;
            rt.Cols[0].Style.TextAlignVert = AlignVertEnum.Center;

            area.Children.Add(rt);

            rt = new RenderTable();
            rt.Rows[0].Style.Borders.Top = new LineDef(Color.Black);
            rt.Rows[1].Style.Borders.Bottom = new LineDef(Color.Black);

            rt.Style.Padding = new Offsets("1mm", "5mm", "1mm", "0mm");
            rt.Style.Font = font;

            rt.Cells[0, 0].Text = "Mandant:";
            rt.Cols[0].Width = new Unit(700, UnitTypeEnum.Twips);

            rt.Cells[0, 1].Text = string.Format("{0} {1}", mandant.Nummer, mandant.Bezeichnung);

            rt.Cols[2].Width = new Unit(400, UnitTypeEnum.Twips);
            rt.Cells[0, 2].Text = "Seite:";

            rt.Cols[3].Width = new Unit(400, UnitTypeEnum.Twips);
            // The bracketed text is an expression that the preview engine evaluates while
            // rendering. Each page therefore shows something like "2 von 5" rather than this
            // literal text.
            rt.Cells[0, 3].RenderObject = new RenderText("[PageNo & \" von \" & PageCount]");
            rt.Cols[3].Style.TextAlignHorz = AlignHorzEnum.Right;

            rt.Cells[1, 0].Text = "Erstellt durch:";
            rt.Cells[1, 1].Text = PrintHelper.GetLizenznehmer(laufwerk, mandant);

            rt.Cells[1, 2].Text = "Datum:";
            // Uses the time of printing in the current culture's short date format, not a date
            // taken from the asset.
            rt.Cells[1, 3].Text = DateTime.Now.ToShortDateString();

            area.Children.Add(rt);

            return area;
        }

        /// <summary>
        /// Lays out an eight-column grid. Row 0 is the section title spanning 7 columns, row 1
        /// holds the labels and row 2 the values. Bezeichnung spans columns 1 to 3 and Erstellt am
        /// spans columns 5 and 6. Column 7 has no text and only carries the right border that
        /// closes the box.
        /// </summary>
        private RenderObject CreateStammdatenWirtschaftsgutRenderObject(AfaWirtschaftsgutHistory history)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            rt.Cells[0, 0].RenderObject = new RenderText("Wirtschaftsgut", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Nummer";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "Bezeichnung";
            rt.Cells[1, 1].SpanCols = 3;

            rt.Cells[1, 4].Text = "Erstellt von:";
            rt.Cells[1, 5].Text = "Erstellt am:";
            rt.Cells[1, 5].SpanCols = 2;
            rt.Cells[1, 7].Style.Borders.Right = lineDef;

            rt.Cells[2, 0].Text = history.CurrentWirtschaftsgut.Nummer.ToString();
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 1].Text = history.CurrentWirtschaftsgut.Bezeichnung;
            rt.Cells[2, 1].SpanCols = 3;

            rt.Cells[2, 4].Text = history.CurrentWirtschaftsgut.ErstelltVonSbname;
            rt.Cells[2, 5].Text = history.CurrentWirtschaftsgut.ErstelltAm.ToString();
            rt.Cells[2, 5].SpanCols = 2;
            rt.Cells[2, 7].Style.Borders.Right = lineDef;

            SetOffset(rt);

            // Draws vertical separators before the Bezeichnung, Erstellt von and Erstellt am
            // groups. Together with the per-cell left and right borders, this completes the grid.
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[4].Style.Borders.Left = lineDef;
            rt.Cols[5].Style.Borders.Left = lineDef;
            return rt;
        }

        /// <summary>
        /// Writes one row for each detail entry of each version, starting at row 2 below the title
        /// and header rows. For example, two versions with 3 and 1 details fill rows 2 to 5, and
        /// row 5 gets the closing bottom border.
        /// </summary>
        private RenderObject CreateStammdatenVerlauf(AfaWirtschaftsgutHistory history)
        {
            rt = new RenderTable();
            rt.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            rt.Height = Unit.Auto;
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            rt.Cells[0, 0].RenderObject = new RenderText("Verlauf Stammdaten", underlinedFont);
            rt.Cells[0, 0].SpanCols = 4;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = new Unit(1000, UnitTypeEnum.Twips);
            rt.Cells[1, 0].Text = "Geändert am/von";
            rt.Cells[1, 1].Text = "Feld";
            rt.Cells[1, 2].Text = "Alt";
            rt.Cells[1, 3].Text = "Neu";

            int i = 2;
            foreach (AfaWirtschaftsgutVersion wgv in history.Verlauf)
            {
                // Set on the row where this version's details begin. A version with no details
                // leaves i unchanged, so the next version starts on the same row.
                rt.Rows[i].CanSplit = true;

                foreach (AfaWirtschaftsgutVersion wgvd in wgv.VerlaufDetail)
                {
                    // The change date and clerk are repeated on every detail row of the version.
                    rt.Cells[i, 0].Text = string.Format("{0} {1}", wgv.GeaendertAm, wgv.GeaendertVonSbName);
                    rt.Cells[i, 1].Text = wgvd.Feld.ToString();
                    rt.Cells[i, 2].Text = wgvd.OldValue.ToString();
                    rt.Cells[i, 3].Text = wgvd.NewValue.ToString();
                    i++;
                }
            }

            // If there are no detail rows, i stays 2 and the border falls on header row 1, which
            // already has one.
            rt.Rows[i - 1].Style.Borders.Bottom = lineDef;

            SetOffset(rt);
            SetLeftBorder(rt);
            SetRightBorder(rt);
            return rt;
        }

        /// <summary>
        /// Builds a nine-column booking table. The title cell spans only the first four columns,
        /// and the data rows start at row 2. Its layout matches CreateBuchungsVerlaufSb column for
        /// column, so a change to one should be made in the other too.
        /// </summary>
        private RenderObject CreateBuchungsVerlaufHb(IEnumerable<AfaAbschreibungsZeile> zeilen)
        {
            rt = new RenderTable();
            rt.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            rt.Height = Unit.Auto;
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            rt.Cells[0, 0].RenderObject = new RenderText("Buchungen Handelsrecht", underlinedFont);
            rt.Cells[0, 0].SpanCols = 4;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            // 290 twips is about 5 mm, enough for the centred "X" that marks a deleted booking.
            rt.Cols[0].Width = new Unit(290, UnitTypeEnum.Twips);
            rt.Cols[0].Style.TextAlignHorz = AlignHorzEnum.Center;
            rt.Cells[1, 0].Text = "Gelöscht";

            rt.Cells[1, 1].Text = "Erstellt von";
            rt.Cells[1, 2].Text = "Erstellt am";
            rt.Cells[1, 3].Text = "Geändert von";
            rt.Cells[1, 4].Text = "Geändert am";
            rt.Cells[1, 5].Text = "Erf. Nr.";
            rt.Cells[1, 6].Text = "Herkunft";
            rt.Cells[1, 7].Text = "Datum";
            rt.Cells[1, 8].Text = "Art";

            int i = 2;
            foreach (AfaAbschreibungsZeile zeile in zeilen)
            {
                rt.Cells[i, 0].Text = zeile.Geloescht ? "X" : string.Empty;
                rt.Cells[i, 1].Text = zeile.ErstelltVonSbname;
                rt.Cells[i, 2].Text = zeile.ErstelltAm.ToString();
                rt.Cells[i, 3].Text = zeile.GeaendertVonSbName;

                // DateTime.MinValue stands for "never changed" here and is shown as an empty cell
                // rather than as year 0001.
                if (zeile.GeaendertAm != DateTime.MinValue)
                {
                    rt.Cells[i, 4].Text = zeile.GeaendertAm.ToString();
                }
                else
                {
                    rt.Cells[i, 4].Text = string.Empty;
                }

                rt.Cells[i, 5].Text = zeile.ErfNr.ToString();
                rt.Cells[i, 6].Text = zeile.Buchungsherkunft.ToString();
                rt.Cells[i, 7].Text = zeile.Buchungsdatum.ToShortDateString();
                rt.Cells[i, 8].Text = zeile.AfaBuchungsart.ToString();
                i++;
            }

            // The caller adds this table only for a non-empty list, so row i-1 is always the last
            // data row.
            rt.Rows[i - 1].Style.Borders.Bottom = lineDef;

            SetOffset(rt);
            SetLeftBorder(rt);
            SetRightBorder(rt);
            return rt;
        }

        /// <summary>
        /// Tax-law counterpart of CreateBuchungsVerlaufHb, taking AfaAbschreibungsZeileEStG lines.
        /// Title, columns and row handling are identical.
        /// </summary>
        private RenderObject CreateBuchungsVerlaufSb(IEnumerable<AfaAbschreibungsZeileEStG> zeilen)
        {
            rt = new RenderTable();
            rt.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            rt.Height = Unit.Auto;
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            rt.Cells[0, 0].RenderObject = new RenderText("Buchungen Steuerrecht", underlinedFont);
            rt.Cells[0, 0].SpanCols = 4;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = new Unit(290, UnitTypeEnum.Twips);
            rt.Cols[0].Style.TextAlignHorz = AlignHorzEnum.Center;
            rt.Cells[1, 0].Text = "Gelöscht";

            rt.Cells[1, 1].Text = "Erstellt von";
            rt.Cells[1, 2].Text = "Erstellt am";
            rt.Cells[1, 3].Text = "Geändert von";
            rt.Cells[1, 4].Text = "Geändert am";
            rt.Cells[1, 5].Text = "Erf. Nr.";
            rt.Cells[1, 6].Text = "Herkunft";
            rt.Cells[1, 7].Text = "Datum";
            rt.Cells[1, 8].Text = "Art";

            int i = 2;
            foreach (AfaAbschreibungsZeileEStG zeile in zeilen)
            {
                rt.Cells[i, 0].Text = zeile.Geloescht ? "X" : string.Empty;
                rt.Cells[i, 1].Text = zeile.ErstelltVonSbname;
                rt.Cells[i, 2].Text = zeile.ErstelltAm.ToString();
                rt.Cells[i, 3].Text = zeile.GeaendertVonSbName;

                if (zeile.GeaendertAm != DateTime.MinValue)
                {
                    rt.Cells[i, 4].Text = zeile.GeaendertAm.ToString();
                }
                else
                {
                    rt.Cells[i, 4].Text = string.Empty;
                }

                rt.Cells[i, 5].Text = zeile.ErfNr.ToString();
                rt.Cells[i, 6].Text = zeile.Buchungsherkunft.ToString();
                rt.Cells[i, 7].Text = zeile.Buchungsdatum.ToShortDateString();
                rt.Cells[i, 8].Text = zeile.AfaBuchungsart.ToString();
                i++;
            }

            rt.Rows[i - 1].Style.Borders.Bottom = lineDef;

            SetOffset(rt);
            SetLeftBorder(rt);
            SetRightBorder(rt);
            return rt;
        }

        /// <summary>
        /// Gives every cell a left border except those in title row 0, so the vertical lines begin
        /// at the header row. The parameter hides the field of the same name.
        /// </summary>
        private void SetLeftBorder(RenderTable rt)
        {
            foreach (TableCell cell in rt.Cells)
            {
                if (cell.Row > 0)
                {
                    cell.Style.Borders.Left = lineDef;
                }
            }
        }

        /// <summary>
        /// Applies the shared padding to each cell that the table enumerates.
        /// </summary>
        private void SetOffset(RenderTable rt)
        {
            foreach (TableCell o in rt.Cells)
            {
                o.CellStyle.Padding = cellOffset;
            }
        }

        /// <summary>
        /// Adds a right border only to cells in the last column as counted at this point. For a
        /// booking table that is column 8.
        /// </summary>
        private void SetRightBorder(RenderTable rt)
        {
            foreach (TableCell cell in rt.Cells)
            {
                if (cell.Col == rt.Cols.Count - 1)
                {
                    cell.Style.Borders.Right = lineDef;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern. SuppressFinalize keeps the GC from queuing a finalizer for
        /// this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the flag on the first call, so any later call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
