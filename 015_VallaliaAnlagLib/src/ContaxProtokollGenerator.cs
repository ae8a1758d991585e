/*
 * Builds the two import protocols as C1PrintDocument reports: one listing the assets that were
 * taken over, with AHK, residual book value and remaining useful life from the balance-specific
 * takeover booking, and one listing the imported Contax assets that were not taken over. Both
 * public methods follow the same order. InitDocument sets the page format, and HeaderDocument and
 * FooterDocument read its page settings to size the repeated page header and footer.
 * AufbauWgsListeHeader writes the column titles into row 1 of the body table, and a body builder
 * then appends one row per asset before the document is generated.
 */
using C1.C1Preview;
using Vallalia.Reporting;
using Vallalia.Stamm;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse zur Generierung der Protokolle beim Import
    /// </summary>
    public static class ContaxProtokollGenerator
    {
        /// <summary>
        /// Methode zur Generierung eines Imports erfolgreicher Wirtschaftsgüter - Protokolls
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="betrachtung"></param>
        /// <param name="importierteWgs"> Liste Wgs, die importiert werden konnten </param>
        /// <returns></returns>
        public static C1PrintDocument DruckImportierteWirtschaftsgueterListe(Mandant mandant, BetrachtungBilanz betrachtung, List<AfaWirtschaftsgut> importierteWgs)
        {
            // Portrait A4; the header, footer and column helpers below derive their widths from
            // the page settings set here, so this call must come first.
            C1PrintDocument doc = InitDocument(false);
            string[] ueberschriftArray = new string[2];


            // Any value other than Handelsbilanz gets the Steuerbilanz caption; the same
            // comparison picks the HB or SB takeover booking in the body.
            string ueberschrift = betrachtung == BetrachtungBilanz.Handelsbilanz ? "Handelsbilanz" : "Steuerbilanz";
            ueberschriftArray[0] = "Übernommene Wirtschaftsgüter " + ueberschrift;
            // The empty second entry becomes an empty row under the bold title in HeaderDocument.
            ueberschriftArray[1] = "";

            RenderTable body = new RenderTable(doc);

            HeaderDocument(doc, ueberschriftArray, mandant.Nummer + " " + mandant.Name);
            FooterDocument(doc);
            
            // The column header must be written before the body rows, because the body builder
            // starts appending at the table's current row count.
            AufbauWgsListeHeader(doc, body);
            AufbauImportierteWgsListeBody(body, betrachtung, importierteWgs);

            doc.Body.Children.Add(body);
            // Generate lays the finished content out into pages, so the body table has to be
            // attached before this call.
            doc.Generate();

            return doc;
        }

        /// <summary>
        /// Methode zur Generierung eines Imports nicht erfolgreicher Wirtschaftsgüter - Protokolls
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="betrachtung"></param>
        /// <param name="fehlendeWgs"> Liste Wgs, die nicht Importiert werden konnten </param>
        /// <returns></returns>
        public static C1PrintDocument DruckFehlendeWirtschaftsgueterListe(Mandant mandant, BetrachtungBilanz betrachtung, ContaxImportWirtschaftsgutCollection fehlendeWgs)
        {
            // Same layout as the list of taken-over assets; only the title and the body builder
            // differ, and that body leaves the value columns empty.
            C1PrintDocument doc = InitDocument(false);
            string[] ueberschriftArray = new string[2];

            string ueberschrift = betrachtung == BetrachtungBilanz.Handelsbilanz ? "Handelsbilanz" : "Steuerbilanz";
            ueberschriftArray[0] = "Nicht übernommene Wirtschaftsgüter " + ueberschrift;
            ueberschriftArray[1] = "";

            RenderTable body = new RenderTable(doc);

            HeaderDocument(doc, ueberschriftArray, mandant.Nummer + " " + mandant.Name);
            FooterDocument(doc);

            AufbauWgsListeHeader(doc, body);
            AufbauFehlendeWgsListeBody(body, fehlendeWgs);

            doc.Body.Children.Add(body);
            doc.Generate();

            return doc;
        }

        /// <summary>
        /// Initialisierung der Protokolldokumente
        /// </summary>
        /// <param name="landscape"></param>
        internal static C1PrintDocument InitDocument(bool landscape)
        {
            // Arial 9 is the document default; cells override it only where set, such as the bold
            // size-10 title row.
            C1PrintDocument doc = new C1PrintDocument
            {
                Style = {
                            FontName = "Arial",
                            FontSize = 9
                        },
                PageLayouts = {
                                Default = {
                                            PageSettings = {
                                                                PaperKind = PaperKind.A4,
                                                                Landscape = landscape,
                                                                TopMargin = new Unit(20, UnitTypeEnum.Mm),
                                                                BottomMargin = new Unit(20, UnitTypeEnum.Mm),
                                                                LeftMargin = new Unit(20, UnitTypeEnum.Mm),
                                                                RightMargin = new Unit(20, UnitTypeEnum.Mm)
                                                           }
                                        }
                             }
            };
            return doc;
        }

        #region Hilfsmethoden

        private static void HeaderDocument(C1PrintDocument doc, string[] ueberschrift, string mandantbezeichnung)
        {
            //Kopf
            int rowCounter = -1;
            RenderTable head = new RenderTable(doc);

            // Usable width between the left and right margins, truncated to a whole number;
            // Convert.ToInt16 throws if it exceeds 32767.
            int breite = System.Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

            head.Cols[0].Width = "25mm";
            // Column 1 takes what remains after the fixed 25, 12 and 20 mm columns, so the four
            // columns fill the usable width; if the page settings are in millimetres, A4 portrait
            // gives 210 - 20 - 20 = 170 and column 1 becomes 113mm.
            head.Cols[1].Width = string.Format("{0}mm", breite - 25 - 12 - 20);
            head.Cols[2].Width = "12mm";
            head.Cols[3].Width = "20mm";

            for (int i = 0; i < ueberschrift.Length; i++)
            {
                rowCounter++;
                head.Cells[rowCounter, 0].Text = ueberschrift[i];
                head.Cells[rowCounter, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
                // Each heading spans all four columns, so long titles are not clipped to the 25mm
                // first column.
                head.Cells[rowCounter, 0].SpanCols = head.Cols.Count;
                if (i == 0)
                {
                    head.Cells[rowCounter, 0].Style.FontBold = true;
                    head.Cells[rowCounter, 0].Style.FontSize = 10;
                }
            }


            rowCounter++;
            head.Cells[rowCounter, 0].Text = (" ");
            rowCounter++;
            head.Cells[rowCounter, 0].Text = ("Erstellt durch:");
            head.Cells[rowCounter, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            head.Cells[rowCounter, 1].Text = ("");
            head.Cells[rowCounter, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
            head.Cells[rowCounter, 2].Text = ("Datum:");
            head.Cells[rowCounter, 2].Style.TextAlignHorz = AlignHorzEnum.Left;
            // Print date in the current culture's short date format, taken when the header is
            // built.
            head.Cells[rowCounter, 3].Text = (System.DateTime.Now.ToShortDateString());
            head.Cells[rowCounter, 3].Style.TextAlignHorz = AlignHorzEnum.Right;
            rowCounter++;
            head.Cells[rowCounter, 0].Text = ("Mandant:");
            head.Cells[rowCounter, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            head.Cells[rowCounter, 1].Text = (mandantbezeichnung);
            head.Cells[rowCounter, 1].Style.TextAlignHorz = AlignHorzEnum.Left;
            head.Cells[rowCounter, 2].Text = ("Seite:");
            head.Cells[rowCounter, 2].Style.TextAlignHorz = AlignHorzEnum.Left;
            // A tag expression rather than a fixed number: the library replaces PageNo with each
            // page's number when the header is rendered on that page.
            head.Cells[rowCounter, 3].Text = (doc.TagOpenParen + "PageNo" + doc.TagCloseParen);
            head.Cells[rowCounter, 3].Style.TextAlignHorz = AlignHorzEnum.Right;
            rowCounter++;
            head.Cells[rowCounter, 0].Text = (" ");

            // Assigning the table as PageHeader repeats it on every generated page.
            doc.PageLayout.PageHeader = head;
            
        }

        private static void FooterDocument(C1PrintDocument doc)
        {
            int rowCounter = 0;

            int breite = System.Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);

            RenderTable foot = new RenderTable(doc);
            
            // Erste Zeile  

            rowCounter = 0;
            // Only column 0 is sized, to the usable width minus 32mm.
            foot.Cols[0].Width = string.Format("{0}mm", breite - 12 - 20);
            foot.Rows.Insert(0, 2);
            // The two inserted rows starting at row 0 are grouped as a page footer.
            foot.RowGroups[rowCounter, 2].PageFooter = true;
            foot.Cells[rowCounter, 0].Text = ("Beispielfirma GmbH - Musterstrasse 1 - 12345 Musterstadt");
            foot.Cells[rowCounter, 0].Style.TextAlignHorz = AlignHorzEnum.Left;
            foot.Cells[rowCounter, 0].Style.FontName = "Arial";
            foot.Cells[rowCounter, 0].Style.FontSize = 9f;
            foot.Cells[rowCounter, 0].Style.Borders.Top = LineDef.Default;
            // The text cell spans all footer columns and carries a top border that separates it
            // from the page content.
            foot.Cells[rowCounter, 0].SpanCols = foot.Cols.Count;

            
            doc.PageLayout.PageFooter = foot;
            
        }

        internal static void BodyDocument(RenderTable body, int row, int col, string text, AlignHorzEnum allign, bool bold)
        {
            body.Cells[row, col].Text = text;
            body.Cells[row, col].Style.TextAlignHorz = allign;
            body.Cells[row, col].Style.FontBold = bold;
        }

        private static void AufbauWgsListeHeader(C1PrintDocument doc, RenderTable body)
        {
            int breite = System.Convert.ToInt16(doc.PageLayout.PageSettings.Width.Value - doc.PageLayout.PageSettings.LeftMargin.Value - doc.PageLayout.PageSettings.RightMargin.Value);
            int row = 0;

            row++;
            // Row 0 stays empty; row 1 holds the column titles, and marking it as a page-header
            // row group repeats the titles on every page the table breaks onto.
            body.RowGroups[1, row].PageHeader = true;
            body.RowGroups[row, 1].Style.Borders.All = LineDef.Default;
            // 1mm spacing applies to every body cell, including the data rows added later.
            body.CellStyle.Spacing.All = "1mm";
            

            body.Cols[0].Width = "18mm";
            BodyDocument(body, row, 0, "Nummer", AlignHorzEnum.Right, false);

            body.Cols[1].Width = "36mm";
            BodyDocument(body, row, 1, "Bezeichnung", AlignHorzEnum.Right, false);

            body.Cols[2].Width = "25mm";
            BodyDocument(body, row, 2, "Anschaffung", AlignHorzEnum.Right, false);

            body.Cols[3].Width = "25mm";
            BodyDocument(body, row, 3, "AHK", AlignHorzEnum.Right, false);
            
            body.Cols[4].Width = "25mm";
            BodyDocument(body, row, 4, "RBW", AlignHorzEnum.Right, false);

            body.Cols[5].Width = "25mm";
            BodyDocument(body, row, 5, "RND", AlignHorzEnum.Right, false);

            double gebraucht = 0;
            for (int i = 0; i < body.Cols.Count; i++)
            {
                gebraucht += body.Cols[i].Width.Value;
            }
            // The six columns sum to 18 + 36 + 4 × 25 = 154mm; minus 20 that is 134.
            gebraucht -= 20;

            // Column 3 (AHK) is then set to the rest: with a usable width of 170 it becomes 170 -
            // 134 = 36mm, so the table is 129 + 36 = 165mm wide.
            body.Cols[3].Width = (breite - gebraucht).ToString() + "mm";
        }

        private static void AufbauImportierteWgsListeBody(RenderTable body, BetrachtungBilanz betrachtung, List<AfaWirtschaftsgut> importierteWgs)
        {
            // Continues after the last existing row; after the column header there are two rows,
            // so the first asset lands in row 2.
            int row = body.Rows.Count - 1;
            
            foreach (AfaWirtschaftsgut importierterWg in importierteWgs)
            {
                row++;
                BodyDocument(body, row, 0, importierterWg.Nummer.ToString(), AlignHorzEnum.Right, false);
                BodyDocument(body, row, 1, importierterWg.Bezeichnung, AlignHorzEnum.Left, false);
                BodyDocument(body, row, 2, importierterWg.Anschaffungsdatum.ToShortDateString(), AlignHorzEnum.Right, false);
                // Columns 3 to 5 come from the takeover booking of the chosen balance; if that
                // booking is null those cells stay empty while number, name and date are still
                // printed.
                if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    if (importierterWg.UebernahmeBuchungHb != null)
                    {
                        // N2 formats with group separators and two decimals in the current
                        // culture.
                        BodyDocument(body, row, 3, importierterWg.UebernahmeBuchungHb.NettoBetrag.ToString("N2"), AlignHorzEnum.Right, false);
                        BodyDocument(body, row, 4, importierterWg.UebernahmeBuchungHb.Restbuchwert.ToString("N2"), AlignHorzEnum.Right, false);
                        BodyDocument(body, row, 5, importierterWg.UebernahmeBuchungHb.Restnutzungsdauer.ToString(), AlignHorzEnum.Right, false);
                    }
                }
                else
                {
                    if (importierterWg.UebernahmeBuchungSb != null)
                    {
                        BodyDocument(body, row, 3, importierterWg.UebernahmeBuchungSb.NettoBetrag.ToString("N2"), AlignHorzEnum.Right, false);
                        BodyDocument(body, row, 4, importierterWg.UebernahmeBuchungSb.Restbuchwert.ToString("N2"), AlignHorzEnum.Right, false);
                        BodyDocument(body, row, 5, importierterWg.UebernahmeBuchungSb.Restnutzungsdauer.ToString(), AlignHorzEnum.Right, false);
                    }
                }
            }
        }

        private static void AufbauFehlendeWgsListeBody(RenderTable body, ContaxImportWirtschaftsgutCollection fehlendeWgs)
        {
            // Same starting rule as for the taken-over list: rows are appended after the column
            // header.
            int row = body.Rows.Count - 1;
            
            foreach (ContaxImportWirtschaftsgut fehlenderWg in fehlendeWgs)
            {
                row++;
                BodyDocument(body, row, 0, fehlenderWg.Inventarnummer.ToString(), AlignHorzEnum.Right, false);
                BodyDocument(body, row, 1, fehlenderWg.Bezeichnung, AlignHorzEnum.Left, false);
                // Only the first three columns are filled; AfaBeginn appears under the Anschaffung
                // title, and AHK, RBW and RND remain blank for assets that were not taken over.
                BodyDocument(body, row, 2, fehlenderWg.AfaBeginn.ToShortDateString(), AlignHorzEnum.Right, false);
            }
        }
        #endregion
    }
}
