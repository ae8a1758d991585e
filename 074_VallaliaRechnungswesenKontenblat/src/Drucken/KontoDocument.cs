/*
 * Builds a QuestPDF document that prints account sheets, one page section for each
 * KontoDisplayModel. Each section has a header naming the client and account, a content area and a
 * footer with print date, page counter and the logged-in Sachbearbeiter. The portrait flag from
 * the constructor picks the page orientation and one of two layout families. The landscape family
 * reads widths and captions from ReportColumns and can show eight optional columns; the portrait
 * family reads ReportColumnsPortrait and uses a fixed nine-column grid. Each layout stacks an
 * opening-values summary above a bookings table whose last row holds the closing totals. The
 * summary and totals tables line up with the bookings grid only because their widths are sums of
 * matching grid column widths.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.DataModel;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using QuestPDF.Drawing;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Linq;


namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Implements QuestPDF's IDocument: the generator calls GetMetadata and Compose. All state
    /// comes from the constructor, so one instance describes one print run with one orientation.
    /// </summary>
    internal class KontoDocument : IDocument
    {
        /// <summary>
        /// Accounts to print, in order. Each entry becomes its own page section, so an empty list
        /// adds no pages at all.
        /// </summary>
        private readonly IList<KontoDisplayModel> _kontoDisplayModels;
        /// <summary>
        /// Printed together with _loggedInSbName at the right of every footer as "Sachbearbeiter
        /// {number} {name}".
        /// </summary>
        private readonly int _loggedInSbNr;
        private readonly string _loggedInSbName;
        /// <summary>
        /// Applies to every account in the document: it sets both the A4 orientation and which
        /// content methods build the page.
        /// </summary>
        private bool _portrait;

        /// <summary>
        /// Keeps the arguments exactly as given and validates nothing. A null list only fails
        /// later, when Compose iterates it.
        /// </summary>
        public KontoDocument(IList<KontoDisplayModel> kontoDisplayModels, int loggedInSbnr, string loggedInSbName, bool portrait)
        {
            _kontoDisplayModels = kontoDisplayModels;
            _loggedInSbNr = loggedInSbnr;
            _loggedInSbName = loggedInSbName;
            _portrait = portrait;
        }

        public void Compose(IDocumentContainer container)
        {
            // A foreach variable is fresh on each iteration, so every page lambda below captures
            // its own account rather than the last one.
            foreach (KontoDisplayModel kontoDisplayModel in _kontoDisplayModels)
            {
                // Each call opens a new page section, so every account starts on a new page. Its
                // bookings then continue over as many pages as they need, with header and footer
                // repeated on each page.
                container.Page(page =>
                {

                    page.DefaultTextStyle(x => x.FontFamily("Arial"));

                    // Both branches use A4 and only the orientation differs. The column widths
                    // read by the matching layout methods have to fit within this page width minus
                    // the margins.
                    page.Size(this._portrait ? PageSizes.A4.Portrait() : PageSizes.A4.Landscape());
                    // Margin in QuestPDF's default unit, points, on all four sides.
                    page.Margin(30);

                    // Repeated on every page of this account's section, so the account stays
                    // identified on continuation pages.
                    page.Header().Element(c => this.ComposeHeader(c, kontoDisplayModel));
                    // Checks the same flag as the page size above, so the content layout always
                    // matches the orientation chosen for the page.
                    if (_portrait)
                    {
                        page.Content().Element((c) => this.ComposeContentPortrait(c, kontoDisplayModel));
                    }
                    else
                    {
                        page.Content().Element((c) => this.ComposeContent(c, kontoDisplayModel));
                    }
                    // The footer has no per-account data, so the same method group serves every
                    // section.
                    page.Footer().Element(ComposeFooter);
                });
            }
        }

        /// <summary>
        /// Called by QuestPDF before composing the document.
        /// </summary>
        public DocumentMetadata GetMetadata()
        {
            // Starts from the library defaults and changes only the layout threshold. QuestPDF
            // aborts with a layout exception once a document grows past
            // DocumentLayoutExceptionThreshold pages. Raising it to one million lets a run with
            // many long account sheets finish instead of being treated as a layout that never
            // ends.
            var metadata = DocumentMetadata.Default;

            // Wert für DocumentLayoutExceptionThreshold überschreiben
            metadata.DocumentLayoutExceptionThreshold = 1000000;

            return metadata;
        }
        /// <summary>
        /// Draws three stacked lines across the full page width in 11-point semibold: client number
        /// and name, the account line, then the display type's print text. Only the first and third
        /// lines also pass through PageHeaderContentCellStyle.
        /// </summary>
        void ComposeHeader(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            var titleStyle = TextStyle.Default.FontSize(11).SemiBold();
            // Produces e.g. "Konto 1000 Kasse" from DisplayNummer and the node name. The next line
            // appends Description after a space, so an empty Description leaves a trailing blank.
            string ktoText = $"Konto {kontoDisplayModel.DisplayNummer} {kontoDisplayModel.KontoNode.Name}";
            ktoText = $"{ktoText} {kontoDisplayModel.Description}";
            container.Row(row =>
           {
               row.RelativeItem()
                   .DefaultTextStyle(titleStyle)
                    .Column(stack =>
               {
                   // The client number is read through Kontoblatt.DataModel, while the client name
                   // comes straight from Kontoblatt.
                   stack.Item()
                   .Element(ReportUtilities.PageHeaderContentCellStyle).Text($"{kontoDisplayModel.Kontoblatt.DataModel.MandantNummer} {kontoDisplayModel.Kontoblatt.MandantName}");
                   stack.Item().Text($"{ktoText}");
                   stack.Item()
                   .Element(ReportUtilities.PageHeaderContentCellStyle).Text(kontoDisplayModel.DisplayType.PrintString);
               });
           });
        }

        /// <summary>
        /// Places a single row in the decoration's Before slot, so the footer is just this 6-point
        /// band under a thin top rule. Its three RelativeItems split the width into equal thirds:
        /// left, centre and right.
        /// </summary>
        void ComposeFooter(IContainer container)
        {
            var footerStyle = TextStyle.Default.FontSize(6);
            container.Decoration(decoration =>
            {
                decoration.Before().DefaultTextStyle(footerStyle).BorderTop(0.3f).Padding(2).Row(row =>
                    {
                        // DateTime.Now is read while the page is composed and printed as the
                        // current culture's short date.
                        row.RelativeItem()
                            .Text($"Gedruckt am {DateTime.Now:d}");

                        row.RelativeItem()
                        .AlignCenter()
                        .Text(text =>
                        {
                            // Page numbers come from QuestPDF and are counted over the whole
                            // document, so a second account sheet does not restart at 1.
                            text.CurrentPageNumber();
                            text.Span("/");
                            text.TotalPages();
                        });

                        row.RelativeItem()
                        .AlignRight()
                        .Text($"Sachbearbeiter {_loggedInSbNr} {_loggedInSbName}");
                    });
            });

        }
        /// <summary>
        /// Landscape content area: 15 points of vertical padding, then the opening summary, then
        /// the bookings table, which itself ends with the closing totals.
        /// </summary>
        void ComposeContent(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            container.PaddingVertical(15).Column(column =>
            {
                column.Item().Element(c => ComposeTableHeader(c, kontoDisplayModel));
                column.Item().Element(c => ComposeContentTable(c, kontoDisplayModel));
            });
        }
        /// <summary>
        /// Draws the opening summary as a five-column table with one caption row and one value row.
        /// Its widths are sums of bookings-grid widths, so each figure sits exactly above its
        /// matching column in the table below.
        /// </summary>
        void ComposeTableHeader(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            // The first summary column covers the first five grid columns: ErfNr, Datum and
            // Belegnr, plus Korrektur and Faellig when visible. For example, widths 40 + 50 + 60
            // with only Korrektur (30) shown give 180. A hidden column adds 0, matching its zero
            // width in the grid.
            var ersteSpalte = kontoDisplayModel.ReportColumns.First(x => x.colType == "ErfNr").width
                    + kontoDisplayModel.ReportColumns.First(x => x.colType == "Datum").width
                    + kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr").width;
            // Because of the conditional, First is only evaluated for Korrektur and Faellig when
            // they are visible, so this method needs those entries only in that case.
            ersteSpalte = ersteSpalte + (kontoDisplayModel.IsKorrekturSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Korrektur").width : 0);
            ersteSpalte = ersteSpalte + (kontoDisplayModel.IsFaelligDatumSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Faellig").width : 0);

            // "EB Wert" sits above the GKonto and StS grid columns, so its width is their sum.
            var ebWertSpalt = kontoDisplayModel.ReportColumns.First(x => x.colType == "GKonto").width + kontoDisplayModel.ReportColumns.First(x => x.colType == "StS").width;

            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {

                    // The order must follow the grid: combined first block, EB Wert block, then
                    // Soll, Haben and Saldo at their own widths.
                    columns.ConstantColumn(ersteSpalte);
                    columns.ConstantColumn(ebWertSpalt);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Saldo").width);
                });
                // The first caption is empty. The Soll and Haben captions come from the column
                // definitions so they match the grid below, while "EB Wert" and "Saldo Alt" are
                // fixed text.
                table.Header(header =>
                {
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("EB Wert");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("Saldo Alt");
                });
                //Obige Beträge
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text("");
                // N2 prints two decimals with the current culture's group separator; e.g. 1234.5
                // becomes 1.234,50 under German settings. Together with the empty cell before it,
                // five cells fill the single value row in column order.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenEbWert));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenBetragSoll));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenBetragHaben));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenSaldoAlt));
            });
        }
        /// <summary>
        /// Builds the landscape bookings grid with exactly 17 columns. Every optional column is
        /// always defined, with width 0 when hidden, and every row emits all 17 cells, with ShowIf
        /// blanking the hidden ones. This keeps each value in its own column whatever the
        /// visibility flags are. The last row holds the totals table spanning the whole grid.
        /// </summary>
        void ComposeContentTable(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            // Counts the header once plus each booking. Header rows are numbered apart from body
            // rows, so after the loop rowCount addresses the first body row after the last
            // booking. With 3 bookings the totals go to row 4; with none, to row 1.
            uint rowCount = 0;
            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "ErfNr").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Datum").width);
                    // A hidden optional column still occupies its slot with width 0, which keeps
                    // the index of every later column stable.
                    columns.ConstantColumn(kontoDisplayModel.IsKorrekturSpalteVisible? kontoDisplayModel.ReportColumns.First(x => x.colType == "Korrektur").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr").width);
                    columns.ConstantColumn(kontoDisplayModel.IsFaelligDatumSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Faellig").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "GKonto").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "StS").width);
                   
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Saldo").width);

                    // Menge depends on IsKostenstelleMengeSpalteVisible and SolmeRex on
                    // IsKostenstelleSpalteVisible. The header and data cells below test the same
                    // flags, so each column definition and its cells stay paired.
                    columns.ConstantColumn(kontoDisplayModel.IsKostenstelleMengeSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Menge").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.IsKostenstelleSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "SolmeRex").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.IsBelegnummer2SpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr2").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.IsOposSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "OPOS").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.IsBankauszugsNrSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Bankauszugsnr").width : 0);
                    columns.ConstantColumn(kontoDisplayModel.IsWirtschaftsgutNrSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "WgNummer").width: 0);
                    // Takes all the width left over after the sixteen constant columns and holds
                    // ErfText, the only column that adapts to the page.
                    columns.RelativeColumn();
                });
                table.Header(header =>
                {
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "ErfNr").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Datum").colCaption);
                    // Every caption, including those of hidden columns, is looked up eagerly:
                    // First runs as an argument before ShowIf has any effect. ReportColumns
                    // therefore needs an entry for every colType used here, or First throws
                    // InvalidOperationException.
                    header.Cell().ShowIf(kontoDisplayModel.IsKorrekturSpalteVisible)
                                        .Element(ReportUtilities.TableHeaderCellStyle)
                                        .AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Korrektur").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsFaelligDatumSpalteVisible)
                        .Element(ReportUtilities.TableHeaderCellStyle).AlignLeft()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Faellig").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "GKonto").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "StS").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Saldo").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsKostenstelleMengeSpalteVisible)
                        .Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Menge").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsKostenstelleSpalteVisible).Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "SolmeRex").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsBelegnummer2SpalteVisible).Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr2").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsOposSpalteVisible).Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "OPOS").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsBankauszugsNrSpalteVisible).Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "Bankauszugsnr").colCaption);
                    header.Cell().ShowIf(kontoDisplayModel.IsWirtschaftsgutNrSpalteVisible).Element(ReportUtilities.TableHeaderCellStyle).AlignRight()
                        .Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "WgNummer").colCaption);
                    // ErfText needs an entry in ReportColumns for its caption, even though its
                    // width is relative and not read from the list.
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "ErfText").colCaption);
                    // The header lambda runs while Header() is composed, so this adds exactly one
                    // to rowCount before the bookings loop starts.
                    rowCount++;
                });
                // Each booking emits exactly 17 cells, in the same order as the column
                // definitions. Adding or dropping a cell here without the same change to the
                // columns and header would shift every following booking by one column.
                foreach (Buchung b in kontoDisplayModel.Buchungen)
                {
                    // For example, ErfassungsNummer 123 with TeilNummer 2 gives "123/2"; without
                    // TeilNummer it gives just "123".
                    string s1 = $"{b.ErfassungsNummer}" + (b.TeilNummer.HasValue ? $"/{b.TeilNummer}" : string.Empty);
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(s1);
                    // Short date in the current culture's format.
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().Text($"{b.Datum:d}");
                    // Cells of hidden columns are still added, so the cell count per row stays at
                    // 17; ShowIf only suppresses their content.
                    table.Cell().ShowIf(kontoDisplayModel.IsKorrekturSpalteVisible)
                        .Element(ReportUtilities.ContentCellStyle).AlignRight()
                        .Text(b.Korrektur);
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().Text(b.BelegNummer);
                    // The due date is formatted even when this column is hidden, because the
                    // argument is evaluated before ShowIf applies.
                    table.Cell().ShowIf(kontoDisplayModel.IsFaelligDatumSpalteVisible)
                        .Element(ReportUtilities.ContentCellStyle).AlignLeft()
                        .Text($"{b.FaelligDatum:d}");
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.GegenKontoNummer);
                    
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.SteuerSchluesselNummer);
                    // Soll, Haben and Saldo use N2, matching the summary and totals tables above
                    // and below.
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.BetragSoll:N2}");
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.BetragHaben:N2}");
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.Saldo:N2}");
                    table.Cell().ShowIf(kontoDisplayModel.IsKostenstelleMengeSpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.KostenstelleMenge);
                    table.Cell().ShowIf(kontoDisplayModel.IsKostenstelleSpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.KostenstellenNr);
                    table.Cell().ShowIf(kontoDisplayModel.IsBelegnummer2SpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.BelegNummer2);
                    table.Cell().ShowIf(kontoDisplayModel.IsOposSpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.Opos);
                    table.Cell().ShowIf(kontoDisplayModel.IsBankauszugsNrSpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.BankauszugsNummer);
                    table.Cell().ShowIf(kontoDisplayModel.IsWirtschaftsgutNrSpalteVisible).Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.WirtschaftsgutNummer);
                    // The text is trimmed before printing, and a null text stays null through the
                    // ?. operator. DebugPointer tags the cell with the raw text and its length, so
                    // a QuestPDF layout error report points at the booking whose text could not be
                    // laid out.
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().DebugPointer($"Erfassungstext: {b.ErfassungsText} Länge: {b.ErfassungsText?.Length}").Text(b.ErfassungsText?.Trim());
                    rowCount++;
                }
                //unsere Beträge
                table.Cell().ColumnSpan(17).Row(rowCount).AlignBottom().Element(c => ComposeTableFooter(c, kontoDisplayModel));
                // A second cell in the same row asks for all remaining vertical space. Together
                // with AlignBottom on the totals cell, this moves the totals to the bottom of the
                // content area.
                table.Cell().Row(rowCount).ExtendVertical();
            });
        }
        /// <summary>
        /// Closing totals for landscape, as a seven-column table aligned to the first ten grid
        /// columns. From left to right: ErfNr, Datum, one block over Belegnr plus any visible
        /// Korrektur and Faellig, one block over GKonto and StS, then Soll, Haben and Saldo.
        /// </summary>
        void ComposeTableFooter(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            var ebWertSpalt = kontoDisplayModel.ReportColumns.First(x => x.colType == "GKonto").width + kontoDisplayModel.ReportColumns.First(x => x.colType == "StS").width;
            // Belegnr, Korrektur and Faellig sit between Datum and GKonto in the grid. Summing
            // them keeps the amount columns aligned; e.g. 60 + 0 + 45 = 105 when only Faellig is
            // shown.
            var belegNrSpalte = kontoDisplayModel.ReportColumns.First(x => x.colType == "Belegnr").width;
            belegNrSpalte = belegNrSpalte + (kontoDisplayModel.IsKorrekturSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Korrektur").width : 0);
            belegNrSpalte = belegNrSpalte + (kontoDisplayModel.IsFaelligDatumSpalteVisible ? kontoDisplayModel.ReportColumns.First(x => x.colType == "Faellig").width : 0);



            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "ErfNr").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Datum").width);
                    // This block's captions are offset from the summary table's: here "Abstimmst."
                    // sits above the Belegnr block and "Gebucht bis" above Datum.
                    columns.ConstantColumn(belegNrSpalte);
                    columns.ConstantColumn(ebWertSpalt);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumns.First(x => x.colType == "Saldo").width);
                });
                // Seven captions in column order, matching the seven value cells added after this
                // header.
                table.Header(header =>
                {
                    //Schon mal die Headers für die Untenwerte
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignLeft().Text("Gebucht bis");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignLeft().Text("Abstimmst.");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("EB Wert");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragSoll").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("Saldo Neu");
                });
                //Obige Beträge
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text("");
                // Short date under "Gebucht bis", in the current culture's format.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignLeft().Text(String.Format("{0:d}", kontoDisplayModel.UntenGebuchtBis));
                // A null StatusPrint prints as empty text. UntenAbstimmStatus itself has to be
                // non-null, since its property is read without a null check.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignLeft().Text(kontoDisplayModel.UntenAbstimmStatus.StatusPrint??"");
                // Same N2 formatting as the summary, so opening and closing figures look alike.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenEbWert));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenBetragSoll));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenBetragHaben));
                // This cell sits under the "Saldo Neu" caption and shows the new balance
                // UntenSaldoNeu.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenSaldoNeu));
            });
        }

        /// <summary>
        /// Portrait counterpart of ComposeContent, with the same padding and stacking but the
        /// portrait summary and grid.
        /// </summary>
        void ComposeContentPortrait(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            container.PaddingVertical(15).Column(column =>
            {
                column.Item().Element(c => ComposeTableHeaderPortrait(c, kontoDisplayModel));
                column.Item().Element(c => ComposeContentTablePortrait(c, kontoDisplayModel));
            });
        }
        /// <summary>
        /// Portrait summary. The first column covers Datum, ErfNr, GKonto and ErfText, which are
        /// the first four portrait grid columns, and "EB Wert" covers Belegnr and StS. This puts
        /// the amounts over the grid's last three columns. Portrait has no optional columns, so no
        /// visibility flags are read.
        /// </summary>
        void ComposeTableHeaderPortrait(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            var ersteSpalte = kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Datum").width
                    + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfNr").width
                    + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "GKonto").width
                    + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfText").width;
            var ebWertSpalt = kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Belegnr").width + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "StS").width;

            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {

                    columns.ConstantColumn(ersteSpalte);
                    columns.ConstantColumn(ebWertSpalt);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragSoll").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragHaben").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Saldo").width);
                });
                table.Header(header =>
                {
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("EB Wert");
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragSoll").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragHaben").colCaption);
                    header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("Saldo Alt");
                });
                //Obige Beträge
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text("");
                // Shows the same Oben values as the landscape summary; only the widths differ.
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenEbWert));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenBetragSoll));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenBetragHaben));
                table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.ObenSaldoAlt));
            });
        }

        /// <summary>
        /// Portrait bookings grid with nine fixed columns and no optional ones. Otherwise it
        /// follows the landscape table: a caption row, one row per booking, then the totals in the
        /// row after the last booking.
        /// </summary>
        void ComposeContentTablePortrait(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            // Ends at bookings + 1 in the same way as the landscape counter, so with 5 bookings
            // the totals land in body row 6.
            uint rowCount = 0;
            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    // The column order differs from landscape: Datum comes first and ErfNr second.
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Datum").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfNr").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "GKonto").width);
                    // ErfText has a constant width here instead of a relative column, so the
                    // grid's total width is just the sum of these nine ReportColumnsPortrait
                    // widths.
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfText").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Belegnr").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "StS").width);

                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragSoll").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragHaben").width);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Saldo").width);
                });

                // All nine captions are read from ReportColumnsPortrait, so that list needs an
                // entry for each of these colTypes.
                table.Header(header =>
                {
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Datum").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfNr").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "GKonto").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfText").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignLeft().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Belegnr").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "StS").colCaption);

                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragSoll").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragHaben").colCaption);
                    header.Cell().Element(ReportUtilities.TableHeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Saldo").colCaption);
                    rowCount++;
                });
                // Each booking emits nine cells in the same order as the column definitions above.
                foreach (Buchung b in kontoDisplayModel.Buchungen)
                {

                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().Text($"{b.Datum:d}");
                    // Unlike landscape, a space follows the number: 123 with TeilNummer 2 gives
                    // "123 /2", and without TeilNummer it gives "123 " with a trailing blank.
                    string s1 = $"{b.ErfassungsNummer} " + (b.TeilNummer.HasValue ? $"/{b.TeilNummer}" : string.Empty);
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(s1);
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.GegenKontoNummer);
                    // Trimmed and tagged for layout diagnostics in the same way as the landscape
                    // text cell.
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().DebugPointer($"Erfassungstext: {b.ErfassungsText} Länge: {b.ErfassungsText?.Length}").Text(b.ErfassungsText?.Trim());
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignLeft().Text(b.BelegNummer);
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text(b.SteuerSchluesselNummer);

                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.BetragSoll:N2}");
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.BetragHaben:N2}");
                    table.Cell().Element(ReportUtilities.ContentCellStyle).AlignRight().Text($"{b.Saldo:N2}");
                    rowCount++;
                }
                //unsere Beträge
                table.Cell().ColumnSpan(9).Row(rowCount).AlignBottom().Element(c => ComposeTableFooterPortrait(c, kontoDisplayModel));
                table.Cell().Row(rowCount).ExtendVertical();
            });
        }

        /// <summary>
        /// Portrait closing totals in six columns: Datum+ErfNr+GKonto, then ErfText, then
        /// Belegnr+StS, then Soll, Haben and Saldo. Every boundary matches a boundary of the
        /// portrait grid. Unlike landscape, there is no Abstimmstatus cell.
        /// </summary>
        void ComposeTableFooterPortrait(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            var ersteSpalte = kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Datum").width
                    + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfNr").width
                    + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "GKonto").width;
            var ebWertSpalt = kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Belegnr").width + kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "StS").width;

            container.Table(table =>
                {
                    table.ColumnsDefinition(columns =>
                        {
                            // The first block is three grid columns wide, so the next column lines
                            // up exactly with ErfText.
                            columns.ConstantColumn(ersteSpalte);
                            columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "ErfText").width);
                            columns.ConstantColumn(ebWertSpalt);
                            columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragSoll").width);
                            columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "BetragHaben").width);
                            columns.ConstantColumn(kontoDisplayModel.ReportColumnsPortrait.First(x => x.colType == "Saldo").width);


                        });
                    table.Header(header =>
                    {
                        //Schon mal die Headers für die Untenwerte
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("");
                        // "Gebucht bis" sits above the ErfText column and "EB Wert" above the
                        // Belegnr and StS block.
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("Gebucht bis");
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("EB Wert");
                        // These two captions are read from ReportColumns rather than
                        // ReportColumnsPortrait, so that list needs BetragSoll and BetragHaben
                        // entries in portrait mode as well.
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType=="BetragSoll").colCaption);
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text(kontoDisplayModel.ReportColumns.First(x => x.colType == "BetragHaben").colCaption);
                        header.Cell().Element(ReportUtilities.HeaderCellStyle).AlignRight().Text("Saldo Neu");
                    });
                    //Obige Beträge
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text("");
                    // Short date of UntenGebuchtBis, right-aligned under its caption.
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:d}", kontoDisplayModel.UntenGebuchtBis));
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenEbWert));
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenBetragSoll));
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenBetragHaben));
                    // New balance under the "Saldo Neu" caption, in the last portrait amount
                    // column.
                    table.Cell().Element(ReportUtilities.HeaderContentCellStyle).AlignRight().Text(String.Format("{0:N2}", kontoDisplayModel.UntenSaldoNeu));
                });
        }
    }

}
