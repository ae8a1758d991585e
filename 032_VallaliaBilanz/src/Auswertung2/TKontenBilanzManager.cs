/*
 * Renders a balance sheet in T-account form into a C1PrintDocument, with assets in the left column
 * and liabilities in the right column of the same tables. The static Render creates an instance.
 * The instance Render works out the usable size of one half page and the column widths, and these
 * are kept in fields that the later steps read, so it must run first. RenderPositions takes an
 * optional header pair off the two sides and renders the assets and then the liabilities into a
 * shared list of tables; a new table and page begin with a carry-forward row whenever a side
 * overflows. AddSummen then fills any cells still empty, writes the totals, and on the last table
 * draws a closing line under the shorter side.
 */
using C1.C1Preview;
using Vallalia.Bilanz.Auswertung2.Afa;
using Vallalia.Bilanz.Tools;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// Klasse zur Generierung der TKonten-Bilanz.
    /// </summary>
    class TKontenBilanzManager
    {
        /// <summary>
        /// The fields after the first three are set once in Render and read by every later
        /// rendering step.
        /// </summary>
        private AuswertungsEinstellungen auswertungsEinstellungen;
        private BilanzAuswertung auswertung;
        private C1PrintDocument doc;
        private SizeD pageSize;
        /// <summary>
        /// Area for one side of the T-account, in millimetres: half the page width and the page
        /// height, less room for the header row, borders and margins.
        /// </summary>
        private SizeD tablePageSize;
        private int maxWidthNum;
        private int maxWidthWerte;
        private int maxKtoWidth;

        /// <summary>
        /// Private; instances are created only by the static Render.
        /// </summary>
        private TKontenBilanzManager(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            this.doc = doc;
            this.auswertung = auswertung;
            this.auswertungsEinstellungen = auswertungsEinstellungen;
        }

        /// <summary>
        /// Erstellt eine neue Tabelle.
        /// </summary>
        /// <param name="headerAktiva">Überschrift auf der AKTIVA-Seite.</param>
        /// <param name="headerPassiva">Überschrift auf der PASSIVA-Seite.</param>
        /// <returns>Die neue Tabelle.</returns>
        private RenderTable CreateNewTable(BilanzAuswertungPosition headerAktiva, BilanzAuswertungPosition headerPassiva)
        {
            // Row index of the first content row: 0 without a header, 1 when a header row is
            // written above it.
            int first = 0;
            RenderTable table = new RenderTable();
            // A header row is written only when both sides have a header; otherwise row 0 holds
            // content.
            if (headerAktiva != null && headerPassiva != null)
            {
                table.Cells[0, 0].Text = headerAktiva.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
                table.Cells[0, 0].Style.Font = AuswertungPositionStyle.FromStyle(headerAktiva.TextStyle, auswertung.Offset);
                table.Cells[0, 0].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);

                table.Cells[0, 1].Text = headerPassiva.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez);
                table.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Right;
                table.Cells[0, 1].Style.Font = AuswertungPositionStyle.FromStyle(headerPassiva.TextStyle, auswertung.Offset);
                table.Cells[0, 1].CellStyle.Padding.Left = new Unit(5, UnitTypeEnum.Point);

                first += 1;
            }
            //linke Seite, Kontenrahmenspalte
            table.Cells[first, 0].Style.GridLines.Top = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);
            // The top border of row first forms the horizontal bar of the T, and the right borders
            // of column 0 in rows first and first+1 form its vertical stroke.
            table.Cells[first, 0].Style.GridLines.Right = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);

            //rechte Seite, Kontenrahmenspalte
            table.Cells[first, 1].Style.GridLines.Top = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);

            //linke Seite der Kontenrahmenspalte rechts
            table.Cells[first + 1, 0].Style.GridLines.Right = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);

            //Padding
            table.Cells[first, 0].CellStyle.Padding.All = new Unit(5, UnitTypeEnum.Point);
            // Row first holds the positions of each side, and row first+1 holds the carry-forward
            // or total line below them.
            table.Cells[first, 1].CellStyle.Padding.All = new Unit(5, UnitTypeEnum.Point);
            table.Cells[first + 1, 0].CellStyle.Padding.All = new Unit(5, UnitTypeEnum.Point);
            table.Cells[first + 1, 1].CellStyle.Padding.All = new Unit(5, UnitTypeEnum.Point);

            // Each table is added to the body as soon as it is created, so the order in the
            // document is the order of creation; the liabilities side reuses tables that the
            // assets side created.
            this.doc.Body.Children.Add(table);

            return table;
        }

        /// <summary>
        /// Rendern der Überschriften, Positionen und Trennstriche.
        /// </summary>
        private void Render()
        {
            //only height is important pageSize is more or less relevant
            this.pageSize = BilanzAuswertungHelper.GetPageSize(this.doc);
            // Running total in millimetres of the vertical space that is not available for
            // positions, starting from a fixed allowance of 3.
            double usedSpace = 3;

            using (Font font = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset))
            {
                // The height of a "T" in the default font is measured in pixels and converted at
                // 96 dpi; it stands in for the height of the header row.
                usedSpace += new Unit(InternalTextRenderer.MeasureText("T", font).Height, UnitTypeEnum.Pixel).ConvertUnit(96, UnitTypeEnum.Millimeter);
                //top borders
                usedSpace += new Unit(0.75, UnitTypeEnum.Point).ConvertUnit(UnitTypeEnum.Millimeter);
                //margins
                usedSpace += new Unit(10, UnitTypeEnum.Point).ConvertUnit(UnitTypeEnum.Millimeter);
            }

            // Each side gets half the page width; the height loses the space added up above.
            this.tablePageSize = new SizeD(this.pageSize.Width / 2, this.pageSize.Height - usedSpace);
            // Another 10 pt (about 3.53 mm) comes off both height and width for padding.
            this.tablePageSize.Height -= new Unit(10, UnitTypeEnum.Point).ConvertUnit(UnitTypeEnum.Millimeter);
            this.tablePageSize.Width -= new Unit(10, UnitTypeEnum.Point).ConvertUnit(UnitTypeEnum.Millimeter);

            // The widths are taken once for the whole balance sheet so that every nested table on
            // both sides uses the same columns.
            this.maxWidthNum = auswertung.GetMaxNumWidth();
            this.maxWidthWerte = auswertung.GetMaxWertWidth();
            this.maxKtoWidth = auswertung.GetMaxKontoNumWidth();

            // Width of the value columns in pixels, which is compared below with the half-page
            // width converted to pixels at 96 dpi.
            int widthWerte = BilanzAuswertungHelper.GetWerteWidth(auswertungsEinstellungen, maxWidthWerte, auswertung);

            //check if enough width to render props, if not throw exception
            if (((int)new Unit(tablePageSize.Width, UnitTypeEnum.Millimeter).ConvertUnit(UnitTypeEnum.Pixel, 96)) - widthWerte < 20)
            {
                // Thrown when fewer than 20 pixels remain for text in one half. For example, a 90
                // mm half page is 340 px, and value columns of 330 px leave 10 px, so rendering
                // stops.
                throw new System.InvalidOperationException("Die Textbreite wurde unterschritten!");
            }

            this.RenderPositions();
        }
        /// <summary>
        /// Rendern der Überschriften, Positionen und Trennstriche für einen gegebenen Bereich.
        /// </summary>
        private void RenderPositions()
        {
            // Setting that decides whether the first position of each side is used as a header
            // row.
            bool renderSummenHeader = auswertungsEinstellungen.TKontenHeader;

            BilanzAuswertungPosition headerAktiva = null;
            BilanzAuswertungPosition headerPassiva = null;

            List<BilanzAuswertungPosition> positionenAktiva = auswertung.GetBilanzBereich(BilanzBereich.Aktiva);
            List<BilanzAuswertungPosition> positionenPassiva = auswertung.GetBilanzBereich(BilanzBereich.Passiva);

            //find headerstyles if exisiting
            if (renderSummenHeader && positionenAktiva.Count > 0 && positionenPassiva.Count > 0)
            {
                // Taken only when the setting is on and both sides have positions; each header is
                // then removed so that it is not rendered again as a body row.
                headerAktiva = positionenAktiva[0];
                positionenAktiva.RemoveAt(0);
                headerPassiva = positionenPassiva[0];
                positionenPassiva.RemoveAt(0);
            }

            // Shared by both sides: the assets fill column 0 and create the tables, and the
            // liabilities fill column 1 of the same tables from index 0, adding tables if their
            // side runs longer.
            List<RenderTable> tKontenTables = new List<RenderTable>();
            this.RenderBereich(BilanzBereich.Aktiva, tKontenTables, positionenAktiva, headerAktiva, headerPassiva);
            this.RenderBereich(BilanzBereich.Passiva, tKontenTables, positionenPassiva, headerAktiva, headerPassiva);

            this.AddSummen(tKontenTables, headerAktiva != null && headerPassiva != null);
        }

        /// <summary>
        /// Fügt die jeweiligen Übertrags- und SummeninformationenArrays am Ende der Seite hinzu.
        /// </summary>
        /// <param name="tKontenTables">Liste mit Positionen.</param>
        /// <param name="withHeader">Gibt an, ob mit einem Header gerendert wurde.</param>
        private void AddSummen(List<RenderTable> tKontenTables, bool withHeader)
        {
            // When several positions carry the same sum type, the last one found is used.
            BilanzAuswertungPosition summeAktiva = null;
            BilanzAuswertungPosition summePassiva = null;

            //find position for summenZeile
            foreach (BilanzAuswertungPosition pos in auswertung.AuswertungsPositionen)
            {
                if (pos.Summenzeile == GliederungPositionstyp.SummeAktiva)
                {
                    summeAktiva = pos;
                }
                if (pos.Summenzeile == GliederungPositionstyp.SummePassiva)
                {
                    summePassiva = pos;
                }
            }

            //return if summenZeile not found, BIL03 has not beein selected
            if (summeAktiva == null || summePassiva == null)
            {
                // Without both sum positions no totals or carry-forward rows are added, and bottom
                // cells that RenderBereich left empty stay empty.
                return;
            }

            // Row of the content cells; the row below it holds the carry-forward or total line.
            int highlighted = withHeader ? 1 : 0;

            foreach (RenderTable table in tKontenTables)
            {
                // The last table gets the real totals and the height balancing; earlier tables get
                // a carry-forward label.
                bool isLastTable = tKontenTables.IndexOf(table) + 1 == tKontenTables.Count;

                for (int column = 0; column < 2; column++)
                {
                    BilanzAuswertungPosition sumPos = column == 0 ? summeAktiva : summePassiva;
                    // The content cell is empty when the other side needed more tables. It gets a
                    // nested table that opens with a carry-forward row of the final totals, so the
                    // two sides stay aligned.
                    if (table.Cells[highlighted, column].Area.Children.Count == 0)
                    {
                        int rowLine = 3;
                        RenderTable gliederungTable = BilanzAuswertungHelper.CreateGliederungsTable(auswertungsEinstellungen, auswertung, maxWidthWerte, maxWidthNum, true, true);
                        table.Cells[highlighted, column].Area.Children.Add(gliederungTable);

                        BilanzAuswertungHelper.AddUbertrag(gliederungTable, ref rowLine, sumPos.Werte, auswertung, false, auswertungsEinstellungen);
                    }
                    // The bottom cell is set by RenderBereich only when a side broke onto a new
                    // page; every other bottom cell is filled here.
                    if (table.Cells[highlighted + 1, column].RenderObject == null)
                    {
                        if (isLastTable)
                        {
                            // On the last table the total line uses the sum position's own style
                            // and label.
                            table.Cells[highlighted + 1, column].RenderObject = BilanzAuswertungHelper.CreateUbertrag(sumPos.Werte, sumPos.TextStyle, sumPos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez), true, auswertung, this.maxWidthWerte, auswertungsEinstellungen, sumPos);
                        }
                        else
                        {
                            // On earlier tables the line is labelled "Übertrag" in the default
                            // style, but it still shows the final totals of the sum position.
                            table.Cells[highlighted + 1, column].RenderObject = BilanzAuswertungHelper.CreateUbertrag(sumPos.Werte, auswertung.DefaultStyle, "Übertrag", false, auswertung, this.maxWidthWerte, auswertungsEinstellungen, sumPos);
                        }
                    }
                }

                if (isLastTable)
                {
                    // The first child of each content cell is the nested table added by
                    // RenderBereich or by the branch above, so both cells are filled by this
                    // point.
                    RenderTable t1 = table.Cells[highlighted, 0].Area.Children[0] as RenderTable;
                    RenderTable t2 = table.Cells[highlighted, 1].Area.Children[0] as RenderTable;

                    Unit u = new Unit(tablePageSize.Width, UnitTypeEnum.Millimeter);
                    // Both sides are measured at the same half-page width with automatic height;
                    // the results are in the document's resolved unit.
                    double height1 = t1.CalcSize(u, Unit.Auto).Height;
                    double height2 = t2.CalcSize(u, Unit.Auto).Height;

                    // A positive difference means the assets side is taller.
                    double diff = height1 - height2;
                    int diffPixel = (int)new Unit(diff, this.doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Pixel, 96);

                    // The filler is added only when the difference, converted to document units,
                    // exceeds 400; smaller differences are left as they are.
                    if (System.Math.Abs(new Unit(diff, this.doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Document)) > 400)
                    {
                        // A negative difference means the liabilities side is taller, so the
                        // filler goes below the assets, and the other way round, with the height
                        // of the gap in pixels.
                        if (diffPixel < 0)
                        {
                            table.Cells[highlighted, 0].Area.Children.Add(this.AddBuchhalter(System.Math.Abs(diffPixel), summeAktiva));
                        }
                        else
                        {
                            table.Cells[highlighted, 1].Area.Children.Add(this.AddBuchhalter(System.Math.Abs(diffPixel), summePassiva));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a filler area of the given pixel height and half-page width containing a metafile
        /// image with the closing line for a side: a short stroke under the label at the bottom, a
        /// stroke over the value columns at the top, and a diagonal joining them.
        /// </summary>
        private RenderArea AddBuchhalter(int height, BilanzAuswertungPosition pos)
        {
            LineDef abschlussLine = new LineDef(new Unit(0.75, UnitTypeEnum.Point), Color.Black, DashStyle.Solid);

            int tableWidth = (int)new Unit(tablePageSize.Width, UnitTypeEnum.Millimeter).ConvertUnit(UnitTypeEnum.Pixel, 96);
            // The starting value is always replaced by the measured width of the position's label.
            int posBezeichnungWidth = 150;

            using (Font font = AuswertungPositionStyle.FromStyle(pos.TextStyle, auswertung.Offset))
            {
                posBezeichnungWidth = InternalTextRenderer.MeasureText(pos.GetBezeichnung(auswertungsEinstellungen.RemoveNewLinesInBez), font).Width;
            }
            int widthWerte = BilanzAuswertungHelper.GetWerteWidth(auswertungsEinstellungen, maxWidthWerte, auswertung);

            // GetTempFileName creates an empty temporary file, and its path is used as the file
            // that backs the metafile.
            string tempFile = Path.GetTempFileName();
            Metafile mf = null;

            using (Bitmap refBitmap = new Bitmap(tableWidth, height))
            using (Graphics destGraph = Graphics.FromImage(refBitmap))
            {
                // The metafile frame is tableWidth by height in pixels, with a bitmap of the same
                // size as the reference device.
                mf = new Metafile(tempFile, destGraph.GetHdc(), new RectangleF(0, 0, tableWidth, height), MetafileFrameUnit.Pixel);
            }

            int lineheight;
            using (Font lineFont = AuswertungPositionStyle.FromStyle(auswertung.DefaultStyle, auswertung.Offset))
            {
                // The lower stroke is drawn one line height of the default font above the bottom
                // of the image.
                lineheight = InternalTextRenderer.MeasureText("T", lineFont).Height;
            }

            using (Graphics g = Graphics.FromImage(mf))
            {
                using (Pen p = new Pen(Color.Black, 1))
                {
                    g.FillRectangle(Brushes.White, new Rectangle(0, 0, tableWidth, height));
                    //renders are top 0, left 0, bottom 1 and right 1.
                    g.DrawLine(p, 0, height - lineheight, posBezeichnungWidth, height - lineheight);
                    g.DrawLine(p, tableWidth - widthWerte, 2, tableWidth, 2);
                    g.DrawLine(p, posBezeichnungWidth, height - lineheight, tableWidth - widthWerte, 2);
                }
            }

            // The pixel sizes are converted to millimetres at 96 dpi, so the image takes the same
            // space it was drawn for.
            Unit widthU = new Unit(new Unit(tableWidth, UnitTypeEnum.Pixel).ConvertUnit(96, UnitTypeEnum.Millimeter, 0), UnitTypeEnum.Millimeter);
            Unit heigthU = new Unit(new Unit(height, UnitTypeEnum.Pixel).ConvertUnit(96, UnitTypeEnum.Millimeter, 0), UnitTypeEnum.Millimeter);

            RenderImage image = new RenderImage(mf);
            image.Width = widthU;
            image.Height = heigthU;

            RenderArea renderArea = new RenderArea();
            renderArea.Children.Add(image);

            // The temporary file path, wrapped in '#', is placed after the image as text in a 0.5
            // pt Arial font.
            RenderText text = new RenderText("#" + tempFile + "#", new Font("Arial", 0.5f, FontStyle.Regular));
            renderArea.Children.Add(text);

            return renderArea;
        }

        /// <summary>
        /// Rendert eine Bilanzbereich.
        /// </summary>
        /// <param name="bereich">Der Bereich der gerendert werden soll (Aktiva / Passiva).</param>
        /// <param name="tKontenTables">Referenz auf die Liste der RenderTables.</param>
        /// <param name="headerAktiva">Wenn nicht null, dann die Überschrift der Aktivseite.</param>
        /// <param name="headerPassiva">Wenn nicht null, dann die Überschrift der Passivseite.</param>
        private void RenderBereich(BilanzBereich bereich, List<RenderTable> tKontenTables, List<BilanzAuswertungPosition> bereichPositionen, BilanzAuswertungPosition headerAktiva, BilanzAuswertungPosition headerPassiva)
        {
            // The assets go into column 0 and end at the SummeAktiva row; the liabilities go into
            // column 1 and end at SummePassiva.
            GliederungPositionstyp summenZeile = GliederungPositionstyp.SummeAktiva;
            int hKnoten = 0;

            bool withHeader = headerAktiva != null && headerPassiva != null;
            int highlited = withHeader ? 1 : 0;

            if (bereich == BilanzBereich.Passiva)
            {
                summenZeile = GliederungPositionstyp.SummePassiva;
                hKnoten = 1;
            }

            // Running totals per period for this side; AddPosition updates them, and the
            // carry-forward rows at each page break show them.
            Dictionary<CalcZeitraum, decimal> ubertragZeitraeume = new Dictionary<CalcZeitraum, decimal>();

            int currentTable = 0;

            // Only the first side rendered creates table 0; the second side finds it already in
            // the list.
            if (tKontenTables.Count <= currentTable)
            {
                tKontenTables.Add(this.CreateNewTable(headerAktiva, headerPassiva));
            }

            // The positions go into a table nested inside the content cell of this side's column.
            RenderTable gliederungTable = BilanzAuswertungHelper.CreateGliederungsTable(this.auswertungsEinstellungen, this.auswertung, this.maxWidthWerte, this.maxWidthNum, true, true);

            tKontenTables[currentTable].Cells[highlited, hKnoten].Area.Children.Add(gliederungTable);

            // Rows 0 and 1 of the nested table span several columns, so positions start at row 3.
            int rowLine = 3;//skip the two first lines (cell(0,0) and cell(1,0) have colspans)

            // The header row is counted as 10 mm, and only when a header exists.
            double headerUsedHeight = withHeader ? 10 : 0;

            // True until the first position is placed on the current table; GetPositionHeight
            // receives its negation.
            bool noConto = true;
            foreach(BilanzAuswertungPosition pos in bereichPositionen)
            {
                if (pos.Summenzeile == summenZeile)
                {
                    // The sum row and anything after it are not rendered here; AddSummen writes
                    // the total line into the bottom cell.
                    return;
                }

                int level = BilanzAuswertungHelper.GetLevel(pos);
                Unit posHeight = BilanzAuswertungHelper.GetPositionHeight(pos, level, auswertungsEinstellungen, !noConto, maxWidthNum, tablePageSize, maxKtoWidth, maxWidthWerte);
                // Current height of the nested table at half-page width, converted to millimetres
                // so it can be added to the other heights.
                double usedHeight = new Unit(gliederungTable.CalcSize(new Unit(tablePageSize.Width, UnitTypeEnum.Millimeter), Unit.Auto).Height, doc.ResolvedUnit).ConvertUnit(UnitTypeEnum.Millimeter);
                // For example, a 12 mm position below 250 mm of rows with a header gives 272; with
                // a table height of 270 this starts a new page.
                double calcedHeight = posHeight.Value + usedHeight + headerUsedHeight;

                if (tablePageSize.Height < calcedHeight)
                {
                    // Closes the current table for this side with a carry-forward row of the
                    // running totals, and forces a page break after the table.
                    tKontenTables[currentTable].Cells[highlited + 1, hKnoten].RenderObject = BilanzAuswertungHelper.CreateUbertrag(ubertragZeitraeume, auswertung.DefaultStyle, "Übertrag", false, auswertung, this.maxWidthWerte, auswertungsEinstellungen, pos);
                    ((RenderObject)tKontenTables[currentTable]).LayoutChangeAfter = new LayoutChangeNewPage();

                    currentTable += 1;

                    // The liabilities side reuses a table that the assets side already created; a
                    // new table is created only when none exists at this index.
                    if (tKontenTables.Count <= currentTable)
                    {
                        tKontenTables.Add(this.CreateNewTable(headerAktiva, headerPassiva));
                    }
                    // Reset to the first position row, and then advanced past the opening
                    // carry-forward row by AddUbertrag.
                    rowLine = 3;

                    gliederungTable = BilanzAuswertungHelper.CreateGliederungsTable(this.auswertungsEinstellungen, this.auswertung, this.maxWidthWerte, this.maxWidthNum, true, true);
                    tKontenTables[currentTable].Cells[highlited, hKnoten].Area.Children.Add(gliederungTable);
                    // The new page opens with the same running totals that closed the previous
                    // page.
                    BilanzAuswertungHelper.AddUbertrag(gliederungTable, ref rowLine, ubertragZeitraeume, this.auswertung, false, this.auswertungsEinstellungen);

                    noConto = true;
                }

                // Writes the row, advances rowLine, and adds the position's values to the running
                // totals.
                BilanzAuswertungHelper.AddPosition(this.auswertungsEinstellungen, this.auswertung, gliederungTable, level, ref rowLine, pos, ubertragZeitraeume, this.maxKtoWidth);

                noConto = false;
            }
        }

        /// <summary>
        /// Rendert die TKonten-Bilanz.
        /// </summary>
        /// <param name="auswertungsEinstellungen">Einstellungen.</param>
        /// <param name="auswertung">Bilanzauswertung.</param>
        /// <param name="doc">Dokument, in das gerendert werden soll.</param>
        public static void Render(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            // Entry point: one instance renders a single balance sheet into the given document.
            TKontenBilanzManager bilanz = new TKontenBilanzManager(auswertungsEinstellungen, auswertung, doc);
            bilanz.Render();
        }
    }
}
