/*
 * Builds C1 print documents made of inventory cards (Inventarkarten), one card per Wirtschaftsgut,
 * for one mandant, Stichtag and Betrachtung. The public GetPrintDocument overloads first collect
 * AfaInventarkarte objects for a set of positions, one position, one account or area, or a single
 * asset, skipping assets that fail the overload's filters. They then hand the collection to
 * CreatePrintDocument. That method adds a repeating page header and calls CreateKarte, which
 * appends eight section tables per card. The fonts, line style, cell padding and first-column
 * width are created once in the constructor and shared by every section builder. Each builder
 * replaces the rt field with its own new table.
 */
using System;
using C1.C1Preview;
using C1.Win.C1Preview;
using System.Drawing;
using Vallalia.GlobalUtils;
using VallaliaBasis;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Each instance is bound to one mandant, Stichtag and Betrachtung, and keeps them for every
    /// document it produces. The Zeitraum for the Stichtag is looked up once in the constructor and
    /// reused by all existence filters.
    /// </summary>
    public class AfaInventarkartenPrinter
    {
        private AfaMandant mandant;
        private DateTime stichtag;
        private BetrachtungBilanz betrachtung;
        /// <summary>
        /// All three fonts use the family of the system message box font. The regular font is 7 pt
        /// and is used for table bodies. The two 8 pt fonts are used for section titles and the
        /// header.
        /// </summary>
        private Font boldFont, font, underlinedFont;
        /// <summary>
        /// Working table that every section builder overwrites with a fresh RenderTable. Each
        /// builder returns its own table, so the field only ever refers to the most recently built
        /// one.
        /// </summary>
        private RenderTable rt;
        private LineDef lineDef;
        /// <summary>
        /// Per-cell padding that SetOffset puts on every cell, giving the space between columns.
        /// </summary>
        private Offsets cellOffset;
        /// <summary>
        /// First-column width of 700 twips, about 12.3 mm at 1440 twips per inch. Every section
        /// sets it on column 0 so that the stacked tables of a card line up on the left.
        /// </summary>
        private Unit colUnitStammdaten;
        /// <summary>
        /// Drive path that the constructor requires. It is only used to resolve the licensee name
        /// printed in the page header.
        /// </summary>
        private string laufwerk;
        private AfaZeitraum zeitraum;

        /// <summary>
        /// Rejects a null mandant with ArgumentNullException and a null or empty laufwerk with
        /// ArgumentException. These checks run before any field is set.
        /// </summary>
        public AfaInventarkartenPrinter(string laufwerk, AfaMandant mandant, DateTime stichtag, BetrachtungBilanz betrachtung)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("kein zentrales Laufwerk angegeben");

            this.laufwerk = laufwerk;
            this.mandant = mandant;
            this.stichtag = stichtag;
            this.betrachtung = betrachtung;
            // Resolves the period that contains the Stichtag. Its Beginn and Ende bound every
            // IsExisting check made by this class.
            this.zeitraum = mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);
            this.font = new Font(SystemFonts.MessageBoxFont.FontFamily, 7, FontStyle.Regular);
            this.boldFont = new Font(font.FontFamily, 8, FontStyle.Bold);
            this.underlinedFont = new Font(font.FontFamily, 8, FontStyle.Bold | FontStyle.Underline);
            // The header's Mandant column also uses 700 twips, so header and body columns share
            // one left edge.
            this.colUnitStammdaten = new Unit(700, UnitTypeEnum.Twip);

            // One shared black line definition is reused for all borders in the section tables.
            lineDef = new LineDef(Color.Black);
            // Built once and assigned to every cell, so changing it changes the spacing of all
            // sections at once.
            cellOffset = new Offsets("1mm", "0mm", "1mm", "0mm");
        }

        /// <summary>
        /// Collects cards for all given positions. In normal mode the path is position, then its
        /// Konten, then each account's Wirtschaftsgueter. In ESt mode the path is position, then
        /// every EStGBereich, then the assets for the mandant's Steuerart. Unlike the
        /// single-position overload, this one ignores mandant.EStAnlage and takes every area. An
        /// empty collection yields a document with no cards.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPositionCollection positionen)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            if (!mandant.IsEStModus)
            {
                foreach (AfaWgPosition position in positionen)
                {
                    foreach (AfaWgKonto konto in position.Konten)
                    {
                        foreach (AfaWirtschaftsgut wirtschaftsgut in konto.Wirtschaftsgueter)
                        {
                            // Temporary assets never get a card.
                            if (wirtschaftsgut.IsTemporaeresWg)
                                continue;

                            // Assets that do not exist within the Zeitraum under the chosen
                            // Betrachtung are left out.
                            if (!wirtschaftsgut.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                                continue;

                            col.Add(new AfaInventarkarte(mandant, position, konto, wirtschaftsgut, betrachtung, stichtag));
                        }
                    }
                }
            }
            else
            {
                // ESt mode keys cards by area (AfaWgEstBereich) instead of account, which selects
                // the area-based AfaInventarkarte constructor.
                foreach (AfaWgPosition pos in positionen)
                {
                    foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
                    {
                        foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                        {
                            if (wg.IsTemporaeresWg)
                                continue;

                            if (!wg.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                                continue;

                            col.Add(new AfaInventarkarte(mandant, pos, bereich, wg, betrachtung, stichtag));
                        }
                    }
                }
            }
            return CreatePrintDocument(col);
        }

        /// <summary>
        /// Handles a single position. In ESt mode it uses CreateEStCollection, so only the one area
        /// chosen by mandant.EStAnlage contributes, under that case's filters. Otherwise it applies
        /// the same account walk and the same two filters as the collection overload.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPosition position)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            if (mandant.IsEStModus)
            {
                CreateEStCollection(position, col);
            }
            else
            {
                foreach (AfaWgKonto konto in position.Konten)
                {
                    foreach (AfaWirtschaftsgut wirtschaftsgut in konto.Wirtschaftsgueter)
                    {
                        if (wirtschaftsgut.IsTemporaeresWg)
                            continue;

                        if (!wirtschaftsgut.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                            continue;

                        col.Add(new AfaInventarkarte(mandant, position, konto, wirtschaftsgut, betrachtung, stichtag));
                    }
                }
            }
            return CreatePrintDocument(col);
        }

        /// <summary>
        /// Always walks the given account, whatever the mandant's mode. Temporary assets and assets
        /// not existing in the Zeitraum are skipped.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPosition position, AfaWgKonto konto)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            foreach (AfaWirtschaftsgut wirtschaftsgut in konto.Wirtschaftsgueter)
            {
                if (wirtschaftsgut.IsTemporaeresWg)
                    continue;

                if (!wirtschaftsgut.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                    continue;

                col.Add(new AfaInventarkarte(mandant, position, konto, wirtschaftsgut, betrachtung, stichtag));
            }
            return CreatePrintDocument(col);
        }

        /// <summary>
        /// Prints exactly one card, with no temporary or existence check. The asset is printed even
        /// if the other overloads would filter it out.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPosition position, AfaWgKonto konto, AfaWirtschaftsgut wirtschaftsgut)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            col.Add(new AfaInventarkarte(mandant, position, konto, wirtschaftsgut, betrachtung, stichtag));
            return CreatePrintDocument(col);
        }

        /// <summary>
        /// Picks one area of the position according to mandant.EStAnlage and appends cards for its
        /// assets. If the position lacks that area, nothing is added. Each case filters
        /// differently. AnlageNSpfl and AnlageNEp only skip temporary and non-existing assets.
        /// AnlageVV keeps immovable assets whose current AfA type is neither erhöht nor
        /// Fördermittel. AnlageVVBeweglich keeps movable, non-erhöht, non-temporary, existing
        /// assets. AnlageVVErhoeht and AnlageVVFoerder keep only assets with that flag. For
        /// example, an asset flagged both ErhoehteAfa and FoerderMittelAfa appears under VVErhoeht
        /// and under VVFoerder, but never under VV.
        /// </summary>
        private void CreateEStCollection(AfaWgPosition position, AfaInventarkarteCollection col)
        {
            AfaWgEstBereich bereich = null;
            // EStAnlage is cast to the Anlagen enum. A value that matches no case falls to default
            // and yields no cards.
            Anlagen anlage = (Anlagen)mandant.EStAnlage;
            switch (anlage)
            {
                case Anlagen.AnlageNSpfl:
                    // The Steuerpflichtiger area is looked up by a key held on
                    // AfaPositionenManager.
                    bereich = position.FindEstBereich(AfaPositionenManager.Steuerpflichtiger);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        if (wg.IsTemporaeresWg)
                            continue;

                        if (!wg.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                            continue;

                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                case Anlagen.AnlageNEp:
                    // Same filtering as the Steuerpflichtiger case, applied to the Ehepartner
                    // area.
                    bereich = position.FindEstBereich(AfaPositionenManager.Ehepartner);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        if (wg.IsTemporaeresWg)
                            continue;

                        if (!wg.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                            continue;

                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                case Anlagen.AnlageVV:
                    // As in the two cases above, a position without this area yields no cards.
                    bereich = position.FindEstBereich(mandant.MandCockpitPositionGuid);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        // Assets without a current AfA type are skipped. This check must come
                        // first because the next two checks read properties of that type. Unlike
                        // AnlageVVBeweglich, this case does no temporary or existence check.
                        if (wg.AktuelleAfaArtSb == null)
                            continue;

                        if (wg.AktuelleAfaArtSb.ErhoehteAfa)
                            continue;

                        if (wg.AktuelleAfaArtSb.FoerderMittelAfa)
                            continue;


                        // Only immovable assets belong here. Movable ones are handled under
                        // AnlageVVBeweglich.
                        if (wg.WgBeweglichkeit != AfaWgBeweglichkeit.unbeweglich)
                            continue;
                        
                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                case Anlagen.AnlageVVBeweglich:
                    // All four VV cases locate the same area through
                    // mandant.MandCockpitPositionGuid and differ only in their asset filters.
                    bereich = position.FindEstBereich(mandant.MandCockpitPositionGuid);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        // The movability test runs before the null check on AktuelleAfaArtSb, so a
                        // movable asset without an AfA type is still skipped at the second check.
                        if (wg.WgBeweglichkeit != AfaWgBeweglichkeit.beweglich)
                            continue;

                        if (wg.AktuelleAfaArtSb == null)
                            continue;
                        
                        if (wg.AktuelleAfaArtSb.ErhoehteAfa)
                            continue;

                        if (wg.IsTemporaeresWg)
                            continue;

                        if (!wg.IsExisting(zeitraum.Beginn, zeitraum.Ende, betrachtung))
                            continue;
 
                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                case Anlagen.AnlageVVErhoeht:
                    bereich = position.FindEstBereich(mandant.MandCockpitPositionGuid);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        // Only assets whose current AfA type is erhöht are kept. Temporary and
                        // existence checks are not applied in this case.
                        if (wg.AktuelleAfaArtSb == null)
                            continue;

                        if (!wg.AktuelleAfaArtSb.ErhoehteAfa)
                            continue;

                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                case Anlagen.AnlageVVFoerder:
                    bereich = position.FindEstBereich(mandant.MandCockpitPositionGuid);
                    if (bereich == null)
                        break;

                    foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(mandant.Steuerart))
                    {
                        // Only assets whose current AfA type is flagged FoerderMittelAfa are kept,
                        // again without temporary or existence checks.
                        if (wg.AktuelleAfaArtSb == null)
                            continue;

                        if (!wg.AktuelleAfaArtSb.FoerderMittelAfa)
                            continue;

                        col.Add(new AfaInventarkarte(mandant, position, bereich, wg, betrachtung, stichtag));
                    }
                    break;
                // No Anlage selected means no cards, the same result as the default branch.
                case Anlagen.Keine:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Prints one card for the given area and asset, with no filtering, mirroring the
        /// single-asset account overload.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPosition position, AfaWgEstBereich bereich, AfaWirtschaftsgut wirtschaftsgut)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            col.Add(new AfaInventarkarte(mandant, position, bereich, wirtschaftsgut, betrachtung, stichtag));
            return CreatePrintDocument(col);
        }
        /// <summary>
        /// The bereich argument is not read. The area is chosen by CreateEStCollection from
        /// mandant.EStAnlage, so the result matches the single-position ESt path.
        /// </summary>
        public C1PrintDocument GetPrintDocument(AfaWgPosition position, AfaWgEstBereich bereich)
        {
            AfaInventarkarteCollection col = new AfaInventarkarteCollection();
            CreateEStCollection(position, col);
            return CreatePrintDocument(col);
        }

        /// <summary>
        /// Creates the document and installs one header object as the page header, which repeats on
        /// every page. It then renders the cards in collection order. After every card except the
        /// last, a page break is set on the last body child, which is that card's Buchungsjournal
        /// table. For 3 cards, i takes the values 1, 2 and 3. The test i &lt;= 2 holds for the
        /// first two, so cards 2 and 3 each start on a new page and no empty page follows card 3.
        /// </summary>
        private C1PrintDocument CreatePrintDocument(AfaInventarkarteCollection inventarkarten)
        {
            // This is a static property, so it affects every C1PrintDocument created afterwards in
            // the process, not only this one.
            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            C1.C1Preview.C1PrintDocument printDoc = new C1.C1Preview.C1PrintDocument();
            // Tables are given fixed widths and spans, so the document is allowed to be
            // non-reflowable.
            printDoc.AllowNonReflowableDocs = true;
            printDoc.PageLayout.PageHeader = CreateDocumentHeader(printDoc);
            PrintHelper.SetDocumentInfo(printDoc, "Inventarkarte");
            int i = 0;
            foreach (AfaInventarkarte inventarkarte in inventarkarten)
            {
                ++i;
                CreateKarte(printDoc, inventarkarte);

                // The break is attached to the child that CreateKarte added last. This relies on
                // CreateKarte always ending with the Buchungsjournal table.
                if (i <= inventarkarten.Count - 1)
                    printDoc.Body.Children[printDoc.Body.Children.Count - 1].LayoutChangeAfter = new LayoutChangeNewPage();
            }

            return printDoc;
        }

        /// <summary>
        /// Appends one card's sections in a fixed order: asset, AHK, depreciation and calculation
        /// basis. Next comes either the business-use share (ESt mode) or the special depreciation
        /// section (otherwise). The card ends with the remark, the Anlagegitter and the
        /// Buchungsjournal. CreatePrintDocument depends on the journal being the final child.
        /// </summary>
        private void CreateKarte(C1PrintDocument doc, AfaInventarkarte karte)
        {
            DocumentBody body = doc.Body;
            body.Children.Add(CreateStammdatenWirtschaftsgutRenderObject(karte));
            body.Children.Add(CreateStammdatenAHKRenderObject(karte));
            body.Children.Add(CreateStammdatenAbschreibungRenderObject(karte));
            body.Children.Add(CreateStammdatenBemessungsgrundlageRenderObject(karte));
            if (mandant.IsEStModus)
                body.Children.Add(CreateStammdatenBeruflicheNutzungRenderObject(karte));
            else
                body.Children.Add(CreateStammdatenSonderAfaRenderObject(karte));
            body.Children.Add(CreateStammdatenBemerkungRenderObject(karte));
            body.Children.Add(CreateAnlageGitter(karte));
            body.Children.Add(CreateBuchungsjournal(karte));
        }

        /// <summary>
        /// Builds the Anlagegitter table with nine columns. Row 0 is the title, row 1 the column
        /// captions, and one row per AnlagengitterZeile follows from row 2 on. Amounts use the N2
        /// format, so they have two decimals and group separators of the current culture. If the
        /// card returns no rows, row stays 2. The closing bottom border then lands on the caption
        /// row, which already has one.
        /// </summary>
        private RenderObject CreateAnlageGitter(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            // The grid may be split horizontally across pages when its nine columns are too wide.
            rt.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            rt.Height = Unit.Auto;
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Anlagegitter", underlinedFont);
            // The title cell spans all nine columns, indexes 0 to 8.
            rt.Cells[0, 0].SpanCols = 9;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Datum";
            rt.Cells[1, 1].Text = "AHK";
            rt.Cells[1, 2].Text = "Zugang";
            rt.Cells[1, 3].Text = "Abgang";
            rt.Cells[1, 4].Text = "Umbuchung";
            rt.Cells[1, 5].Text = "AfA-lfd.";
            rt.Cells[1, 6].Text = "Zuschreibung";
            rt.Cells[1, 7].Text = "AfA-kum.";
            rt.Cells[1, 8].Text = "RBW";

            int row = 2;
            foreach (AnlagengitterZeile zeile in karte.GetAnlagegitterzeilen())
            {
                // Each data row may be split across a page break.
                rt.Rows[row].CanSplit = true;

                rt.Cells[row, 0].Text = zeile.Datum.ToShortDateString();
                rt.Cells[row, 1].Text = zeile.AHK.ToString("N2");
                rt.Cells[row, 2].Text = zeile.Zugang.ToString("N2");
                rt.Cells[row, 3].Text = zeile.Abgang.ToString("N2");
                rt.Cells[row, 4].Text = zeile.Umbuchung.ToString("N2");
                rt.Cells[row, 5].Text = zeile.AfaLfd.ToString("N2");
                rt.Cells[row, 6].Text = zeile.Zuschreibung.ToString("N2");
                rt.Cells[row, 7].Text = zeile.AfaKum.ToString("N2");
                rt.Cells[row, 8].Text = zeile.Restbuchwert.ToString("N2");
                ++row;
            }

            // Closes the table with a line under the last written row.
            rt.Rows[row - 1].Style.Borders.Bottom = lineDef;

            SetOffset(rt);

            // Left borders go on every cell below the title row, drawing vertical lines between
            // all columns. The right border then closes the last column.
            SetLeftBorder(rt);

            SetRightBorder(rt);

            // Every column except the date column is right-aligned so that the amounts line up.
            foreach (TableCell c in rt.Cells)
            {
                if (c.Col > 0)
                    c.Style.TextAlignHorz = AlignHorzEnum.Right;
            }

            return rt;
        }


        /// <summary>
        /// Builds the Buchungsjournal table with four columns: date, amount, booking type text and
        /// booking text, with one row per journal line from row 2. The same frame helpers are used
        /// as for the Anlagegitter. Unlike the grid, this table is allowed to split vertically.
        /// </summary>
        private RenderObject CreateBuchungsjournal(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");
            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Buchungsjournal", underlinedFont);
            rt.Cells[0, 0].SpanCols = 4;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Datum";
            rt.Cells[1, 1].Text = "Betrag";
            rt.Cells[1, 2].Text = "Buchungsart";
            rt.Cells[1, 3].Text = "Buchungstext";

            int row = 2;
            foreach (BuchungsjournalZeile zeile in karte.GetbuchungsjournalZeilen())
            {
                rt.Cells[row, 0].Text = zeile.Datum.ToShortDateString();
                rt.Cells[row, 1].Text = zeile.Betrag.ToString("N2");
                rt.Cells[row, 2].Text = zeile.BuchungsartBezeichnung;
                rt.Cells[row, 3].Text = zeile.Buchungstext;

                ++row;
            }

            rt.Rows[row - 1].Style.Borders.Bottom = lineDef;

            // Only the amount column, index 1, is right-aligned. The text columns stay
            // left-aligned.
            foreach (TableCell c in rt.Cells)
            {
                if (c.Col == 1)
                    c.Style.TextAlignHorz = AlignHorzEnum.Right;
            }

            SetOffset(rt);

            SetLeftBorder(rt);

            SetRightBorder(rt);

            return rt;
        }

        /// <summary>
        /// Builds the asset master-data section: row 1 holds captions and row 2 holds values.
        /// Columns 1 to 3 are merged for the description. Columns 5 and 6 are merged for the
        /// account or area name. Column 7 holds no text and only carries the right frame line. In
        /// ESt mode columns 4 and 5 show the position and the area name. Otherwise they show the
        /// account number and account name.
        /// </summary>
        private RenderObject CreateStammdatenWirtschaftsgutRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");
            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Wirtschaftsgut", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            // Rows 1 and 2 form a framed box: a top line over the captions and a bottom line under
            // the values.
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Nummer";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "Bezeichnung";
            rt.Cells[1, 1].SpanCols = 3;

            if (mandant.IsEStModus)
            {
                rt.Cells[1, 4].Text = "Anlage";
                rt.Cells[1, 5].Text = "Bezeichnung";
            }
            else
            {
                rt.Cells[1, 4].Text = "Konto";
                rt.Cells[1, 5].Text = "Kontobezeichnung";
            }
            rt.Cells[1, 5].SpanCols = 2;
            rt.Cells[1, 7].Style.Borders.Right = lineDef;
            rt.Cells[2, 0].Text = karte.WirtschaftsgutNummer.ToString();
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 1].Text = karte.Bezeichnung;
            rt.Cells[2, 1].SpanCols = 3;
            if (mandant.IsEStModus)
            {
                rt.Cells[2, 4].Text = karte.Position.Bezeichnung;
                rt.Cells[2, 5].Text = karte.EstBereich.BereichsBezeichnung;
            }
            else
            {
                rt.Cells[2, 4].Text = karte.KontoNummer.ToString();
                rt.Cells[2, 5].Text = karte.KontoBezeichnung;
            }
            rt.Cells[2, 5].SpanCols = 2;
            rt.Cells[2, 7].Style.Borders.Right = lineDef;
            SetOffset(rt);
            // Vertical separators are drawn only where a new field starts: before columns 1, 4 and
            // 5. Merged columns get no inner line.
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[4].Style.Borders.Left = lineDef;
            rt.Cols[5].Style.Borders.Left = lineDef;

            return rt;
        }

        /// <summary>
        /// Builds the acquisition and production cost section. It shows the acquisition date and
        /// amount, the amounts at the start and end of the Wirtschaftsjahr with their dates, and
        /// the first-year rule text in columns 6 and 7, which are merged.
        /// </summary>
        private RenderObject CreateStammdatenAHKRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Anschaffungs-/Herstellungskosten", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Datum";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "Betrag";
            rt.Cells[1, 2].Text = "WJ-Beginn";
            rt.Cells[1, 3].Text = "Betrag";
            rt.Cells[1, 4].Text = "WJ-Ende";
            rt.Cells[1, 5].Text = "Betrag";
            rt.Cells[1, 6].Text = "Regel Jahr 1";
            rt.Cells[1, 6].Style.Borders.Right = lineDef;
            rt.Cells[1, 6].SpanCols = 2;
            rt.Cells[2, 0].Text = karte.Anschaffungsdatum.ToShortDateString();
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 1].Text = karte.AHK.ToString("N2");
            rt.Cells[2, 2].Text = karte.BeginnWirtschaftsjahr.ToShortDateString();
            rt.Cells[2, 3].Text = karte.AhkBetragBeginnWj.ToString("N2");
            rt.Cells[2, 4].Text = karte.EndeWirtschaftsjahr.ToShortDateString();
            rt.Cells[2, 5].Text = karte.AhkBetragEndeWj.ToString("N2");
            rt.Cells[2, 6].Text = karte.ErstesjahrBezeichnung;
            rt.Cells[2, 6].Style.Borders.Right = lineDef;
            rt.Cells[2, 6].SpanCols = 2;
            SetOffset(rt);

            // Each of the six single-width value columns gets its own left separator.
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[2].Style.Borders.Left = lineDef;
            rt.Cols[3].Style.Borders.Left = lineDef;
            rt.Cols[4].Style.Borders.Left = lineDef;
            rt.Cols[5].Style.Borders.Left = lineDef;
            rt.Cols[6].Style.Borders.Left = lineDef;

            return rt;
        }

        /// <summary>
        /// Builds the depreciation section with start, useful life in months, rate, AfA type,
        /// current book value and remaining months. The title spans eight columns. The AfA-type
        /// text spans columns 3 to 5.
        /// </summary>
        private RenderObject CreateStammdatenAbschreibungRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Abschreibung", underlinedFont);
            rt.Cells[0, 0].SpanCols = 8;

            // These two borders use fresh LineDef instances instead of the shared lineDef, with
            // the same black colour.
            rt.Rows[1].Style.Borders.Top = new LineDef(Color.Black);
            rt.Rows[2].Style.Borders.Bottom = new LineDef(Color.Black);

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Beginn";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "ND in Monaten";
            rt.Cells[1, 2].Text = "Prozentsatz";
            rt.Cells[1, 3].Text = "AfA-Art";
            rt.Cells[1, 3].SpanCols = 3;
            rt.Cells[1, 6].Text = "RBW";
            rt.Cells[1, 7].Text = "RND in Monaten";
            rt.Cells[1, 7].Style.Borders.Right = lineDef;
            rt.Cells[2, 0].Text = karte.BeginnAbschreibung.ToShortDateString();
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 1].Text = karte.AfaMonate.ToString();
            rt.Cells[2, 2].Text = karte.ProzentSatz.ToString("N2");
            // The AfA-type remark is only written when the card has an AfaArt. Otherwise the
            // merged cell stays empty but keeps its span.
            if (karte.AfaArt != null)
                rt.Cells[2, 3].Text = karte.AfaArtZusatzBemerkung;
            rt.Cells[2, 3].SpanCols = 3;
            rt.Cells[2, 6].Text = karte.BuchwertAktuell.ToString("N2");
            rt.Cells[2, 7].Text = karte.MonateRestnutzung.ToString();
            rt.Cells[2, 7].Style.Borders.Right = lineDef;
            SetOffset(rt);
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[2].Style.Borders.Left = lineDef;
            rt.Cols[3].Style.Borders.Left = lineDef;
            // No separators are set before columns 4 and 5 because they sit inside the merged
            // AfA-type cell.
            rt.Cols[6].Style.Borders.Left = lineDef;
            rt.Cols[7].Style.Borders.Left = lineDef;
            return rt;
        }

        /// <summary>
        /// Builds the calculation-basis section with the base amount, the remaining months at the
        /// start of the Wirtschaftsjahr, the rate, and the device number. The device number is
        /// merged across columns 3 to 7 so it carries the right frame line.
        /// </summary>
        private RenderObject CreateStammdatenBemessungsgrundlageRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Berechnungsbasis", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Betrag";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "RND Beginn WJ";
            rt.Cells[1, 2].Text = "Prozentsatz";
            rt.Cells[1, 3].Text = "Gerätenummer";
            rt.Cells[1, 3].SpanCols = 5;
            rt.Cells[1, 3].Style.Borders.Right = lineDef;
            rt.Cells[2, 0].Text = karte.Bemessungsgrundlage.ToString("N2");
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 1].Text = karte.MonateRestnutzungBegWj.ToString();
            rt.Cells[2, 2].Text = karte.ProzentSatz.ToString("N2");
            rt.Cells[2, 3].Text = karte.Geraetenummer;
            rt.Cells[2, 3].SpanCols = 5;
            rt.Cells[2, 3].Style.Borders.Right = lineDef;
            SetOffset(rt);
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[2].Style.Borders.Left = lineDef;
            rt.Cols[3].Style.Borders.Left = lineDef;

            return rt;
        }

        /// <summary>
        /// Builds the special depreciation section, used only outside ESt mode. When the card has
        /// an SAfaArt, it shows start, type, volume, used, open and end. The start shown is
        /// BeginnAbschreibung, the same date as in the depreciation section. Without an SAfaArt,
        /// every value cell gets a single space. The spans and borders are set after the branch so
        /// that both cases keep the same frame.
        /// </summary>
        private RenderObject CreateStammdatenSonderAfaRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Sonderabschreibung", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "Beginn";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 1].Text = "Art";
            rt.Cells[1, 1].SpanCols = 2;
            rt.Cells[1, 3].Text = "Volumen";
            rt.Cells[1, 4].Text = "Verbraucht";
            rt.Cells[1, 5].Text = "Offen";
            rt.Cells[1, 6].Text = "Ende";
            rt.Cells[1, 6].Style.Borders.Right = lineDef;
            rt.Cells[1, 6].SpanCols = 2;
            if (karte.SAfaArt != null)
            {
                rt.Cells[2, 0].Text = karte.BeginnAbschreibung.ToShortDateString();
                rt.Cells[2, 1].Text = karte.SAfaArtZusatzBemerkung;
                rt.Cells[2, 3].Text = karte.SAfaVolumen.ToString("N2");
                rt.Cells[2, 4].Text = karte.SAfaVerbraucht.ToString("N2");
                rt.Cells[2, 5].Text = karte.SAfaRest.ToString("N2");
                rt.Cells[2, 6].Text = karte.SAfaEnde.ToShortDateString();
            }
            else
            {
                rt.Cells[2, 0].Text = " ";
                rt.Cells[2, 1].Text = " ";
                rt.Cells[2, 3].Text = " ";
                rt.Cells[2, 4].Text = " ";
                rt.Cells[2, 5].Text = " ";
                rt.Cells[2, 6].Text = " ";
            }
            // The value row repeats the caption row's merges: Art over columns 1 and 2, Ende over
            // columns 6 and 7.
            rt.Cells[2, 1].SpanCols = 2;
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 6].SpanCols = 2;
            rt.Cells[2, 6].Style.Borders.Right = lineDef;
            SetOffset(rt);
            rt.Cols[1].Style.Borders.Left = lineDef;
            rt.Cols[2].Style.Borders.Left = lineDef;
            rt.Cols[3].Style.Borders.Left = lineDef;
            rt.Cols[4].Style.Borders.Left = lineDef;
            rt.Cols[5].Style.Borders.Left = lineDef;
            rt.Cols[6].Style.Borders.Left = lineDef;

            return rt;
        }


        /// <summary>
        /// Builds the business-use section, used only in ESt mode. The caption and the percentage
        /// each fill one cell merged over columns 0 to 6. Column 7 only carries the right frame
        /// line on both rows.
        /// </summary>
        private RenderObject CreateStammdatenBeruflicheNutzungRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Anteil der beruflichen Nutzung", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[2].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Text = "%";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 0].SpanCols = 7;
            rt.Cells[1, 1].Style.Borders.Left = lineDef;
            rt.Cells[2, 0].Text = karte.BeruflicheNutzung.ToString("N2");
            rt.Cells[2, 0].Style.Borders.Left = lineDef;
            rt.Cells[2, 0].SpanCols = 7;
            rt.Cells[1, 7].Style.Borders.Right = lineDef;
            rt.Cells[2, 7].Style.Borders.Right = lineDef;
            SetOffset(rt);

            return rt;
        }

        /// <summary>
        /// Builds the remark section: a title and one framed row merged over seven columns. A null
        /// or empty remark is printed as a single space. This table does not use SetOffset. Padding
        /// is applied through column 0's cell style only.
        /// </summary>
        private RenderObject CreateStammdatenBemerkungRenderObject(AfaInventarkarte karte)
        {
            rt = new RenderTable();
            rt.Style.Font = font;
            rt.Style.Padding = new Offsets("1mm", "3mm", "1mm", "0mm");

            // Überschrift quer über alle Spalten
            rt.Cells[0, 0].RenderObject = new RenderText("Bemerkung", underlinedFont);
            rt.Cells[0, 0].SpanCols = 7;
            rt.Cells[0, 0].Style.WordWrap = true;

            rt.Rows[1].Style.Borders.Top = lineDef;
            rt.Rows[1].Style.Borders.Bottom = lineDef;

            rt.Cols[0].Width = colUnitStammdaten;
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 7].Style.Borders.Right = lineDef;
            rt.Cells[1, 0].SpanCols = 7;
            if (!string.IsNullOrEmpty(karte.Bemerkung))
                rt.Cells[1, 0].Text = karte.Bemerkung;
            else
                rt.Cells[1, 0].Text = " ";
            rt.Cells[1, 0].Style.Borders.Left = lineDef;
            rt.Cells[1, 7].Style.Borders.Right = lineDef;
            rt.Cells[1, 0].SpanCols = 7;
            rt.Cols[0].CellStyle.Padding = cellOffset;

            return rt;
        }

        /// <summary>
        /// Builds the page header as an area holding two tables. The first table shows the Stichtag
        /// title with the Handelsrecht or Steuerrecht label and the currency note. The second,
        /// framed table shows mandant, page counter, licensee and creation date. The Handelsrecht
        /// label appears only for BetrachtungBilanz.Handelsbilanz. Every other value prints
        /// Steuerrecht.
        /// </summary>
        private RenderObject CreateDocumentHeader(C1PrintDocument doc)
        {
            RenderArea area = new RenderArea();

            rt = new RenderTable();
            
            rt.Style.Font = boldFont;
            rt.Style.Padding = new Offsets("1mm", "5mm", "1mm", "0mm");

            rt.Rows[0].Style.Font = boldFont;
            rt.Cells[0, 0].Text = string.Format("Inventarkarte zum {0}", stichtag.ToShortDateString());

            // The title column is sized automatically so the Betrachtung label follows directly
            // after the date text.
            rt.Cols[0].SizingMode = TableSizingModeEnum.Auto;
            rt.Cols[0].Style.TextAlignVert = AlignVertEnum.Center;

            rt.Cells[0, 1].RenderObject = new RenderText(string.Format("{0}", betrachtung == BetrachtungBilanz.Handelsbilanz ? " - Handelsrecht -" : " - Steuerrecht -"), boldFont, AlignHorzEnum.Left);
            rt.Cols[1].Style.TextAlignVert = AlignVertEnum.Center;
            rt.Cells[1, 0].RenderObject = new RenderText("Auswertung in Euro", font, AlignHorzEnum.Left);
            area.Children.Add(rt);

            rt = new RenderTable();

            rt.Rows[0].Style.Borders.Top = new LineDef(Color.Black);
            rt.Rows[1].Style.Borders.Bottom = new LineDef(Color.Black);

            rt.Style.Padding = new Offsets("1mm", "5mm", "1mm", "0mm");
            rt.Style.Font = font;

            rt.Cells[0, 0].Text = "Mandant:";
            rt.Cols[0].Width = new Unit(700, UnitTypeEnum.Twip);
            rt.Cells[0, 1].Text = string.Format("{0} {1}", mandant.Nummer, mandant.Bezeichnung);
            rt.Cols[2].Width = new Unit(400, UnitTypeEnum.Twip);
            rt.Cells[0, 2].Text = "Seite:";
            rt.Cols[3].Width = new Unit(400, UnitTypeEnum.Twip);
            // The bracketed text is a C1 script expression evaluated at render time. It gives the
            // current page number and the total page count on every page.
            rt.Cells[0, 3].RenderObject = new RenderText("[PageNo & \" von \" & PageCount]");
            rt.Cols[3].Style.TextAlignHorz = AlignHorzEnum.Right;
            rt.Cells[1, 0].Text = "Erstellt durch:";
            // The licensee name is resolved from the drive given to the constructor and the
            // mandant.
            rt.Cells[1, 1].Text = PrintHelper.GetLizenznehmer(laufwerk, mandant);
            rt.Cells[1, 2].Text = "Datum:";
            // The creation date is the current system date when the document is built, not the
            // Stichtag.
            rt.Cells[1, 3].Text = DateTime.Now.ToShortDateString();

            area.Children.Add(rt);
            return area;
        }
        
        /// <summary>
        /// Row 0 holds the section title, so it is excluded and the title floats above the framed
        /// grid.
        /// </summary>
        private void SetLeftBorder(RenderTable rt)
        {
            // setze linken Rand
            foreach (TableCell c in rt.Cells)
            {
                if (c.Row > 0)
                    c.Style.Borders.Left = lineDef;
            }
        }

        /// <summary>
        /// Overwrites the padding of every cell, including the title cell, with the shared
        /// cellOffset.
        /// </summary>
        private void SetOffset(RenderTable rt)
        {
            // setze den Leerraum zwischen den Spalten
            foreach (TableCell c in rt.Cells)
                c.CellStyle.Padding = cellOffset;
        }

        /// <summary>
        /// Marks only cells in the last column that the table has at the time of the call, so it
        /// must run after all cells have been filled.
        /// </summary>
        private void SetRightBorder(RenderTable rt)
        {
            // setze ganz rechten Rand
            foreach (TableCell c in rt.Cells)
            {
                if (c.Col == rt.Cols.Count - 1)
                    c.Style.Borders.Right = lineDef;
            }
        }
    }
}
