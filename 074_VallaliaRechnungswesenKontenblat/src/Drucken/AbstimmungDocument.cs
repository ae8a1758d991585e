/*
 * Renders a landscape A4 reconciliation report with QuestPDF, adding one page section for each
 * account model it is given. Each section has a header line naming the client and account, a
 * content area and a footer. The content area has a label row above a table with one nested
 * 13-column block per Abstimmkreis, then an overall total row. Column widths and header labels are
 * looked up by field name in the model's ReportColumnsAbstimmung list, so the three tables line up
 * only while they read the same entries. An Abstimmkreis number above zero limits the output to
 * that one Abstimmkreis.
 */
using Vallalia;
using Vallalia.Rechnungswesen.Kontenblatt.Data.Reporting;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using QuestPDF.Drawing;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Built once with the models and print options, then handed to QuestPDF, which calls
    /// GetMetadata and Compose; all later drawing reads only the readonly fields set here.
    /// </summary>
    internal class AbstimmungDocument : IDocument
    {
        /// <summary>
        /// Each entry becomes its own page section with its own header, content and footer.
        /// </summary>
        private readonly IList<KontoDisplayModel> _kontoDisplayModels;
        /// <summary>
        /// Values above zero limit ComposeContentTable to the Abstimmkreis with that Nummer; zero
        /// or a negative value prints every Abstimmkreis.
        /// </summary>
        private readonly int _abstimmkreisToPrint;
        /// <summary>
        /// Printed with the name below in the right part of every footer.
        /// </summary>
        private readonly int _loggedInSbNr;
        private readonly string _loggedInSbName;

        internal AbstimmungDocument(IList<KontoDisplayModel> kontoDisplayModels, int abstimmkreisToPrint, int loggedInSbnr, string loggedInSbName)
        {
            _kontoDisplayModels = kontoDisplayModels;
            _loggedInSbNr= loggedInSbnr;
            _loggedInSbName= loggedInSbName;
            _abstimmkreisToPrint = abstimmkreisToPrint;
        }

        /// <summary>
        /// Pages are added in list order, and the lambda captures the loop variable so each page
        /// section uses its own account model; an empty list adds no page sections.
        /// </summary>
        public void Compose(IDocumentContainer container)
        {
            foreach (var kontoDisplayModel in _kontoDisplayModels)
            {
                container.Page(page =>
                {
                    page.DefaultTextStyle(x => x.FontFamily("Arial"));
                    page.Size(PageSizes.A4.Landscape());
                    page.Margin(30);
                    // Header and content take the current account model, while the footer needs
                    // only the fields and so is passed as a method group.
                    page.Header().Element(c => ComposeHeader(c, kontoDisplayModel));
                    page.Content().Element(c => ComposeContent(c, kontoDisplayModel));
                    page.Footer().Element(ComposeFooter);
                });
            }
        }

        /// <summary>
        /// Starts from the library's default metadata and changes only the layout exception
        /// threshold.
        /// </summary>
        public DocumentMetadata GetMetadata()
        {
            DocumentMetadata _metaData = DocumentMetadata.Default;
            // Raises the threshold QuestPDF checks before it stops layout with an exception.
            _metaData.DocumentLayoutExceptionThreshold = 100000;
            return _metaData;
        }

        /// <summary>
        /// Builds one line of client number, client name, account number, account name and end
        /// date, followed by the bold "Abstimmung" title below it.
        /// </summary>
        void ComposeHeader(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            var titleStyle = TextStyle.Default.FontSize(11).SemiBold();
            // For client 12 named Muster and account 4711 named Kasse this reads "12 Muster: Konto
            // 4711 Kasse per " followed by DisplayEnde as a short date in the current culture.
            string topText = $"{kontoDisplayModel.Kontoblatt.DataModel.MandantNummer} {kontoDisplayModel.Kontoblatt.MandantName}:"
                                       + $" Konto {kontoDisplayModel.DisplayNummer} {kontoDisplayModel.KontoNode.Name} per {kontoDisplayModel.DisplayEnde:d}";

            container.Row(row =>
            {
                row.RelativeItem().Column(stack =>
                {
                    stack.Item().Column(c => { ReportUtilities.PageHeaderContentCellStyle(c.Item())
                                         .Text(topText);
                    });

                    stack.Item().DefaultTextStyle(titleStyle)
                                .Text("Abstimmung");
                });
            });
        }

        /// <summary>
        /// The label row is its own table placed above the data table, not a table header, and its
        /// 13 column widths match the nested Abstimmkreis tables so the labels stay over their
        /// columns.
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
        /// The date comes from the clock at composition time; the page number sits in the centre
        /// and the clerk in the right-hand cell.
        /// </summary>
        void ComposeFooter(IContainer container)
        {
            var footerStyle = TextStyle.Default.FontSize(6);

            container.Decoration(decoration =>
            {
                // Before places the bordered row above the footer slot, giving a thin rule over
                // the three cells.
                decoration.Before().DefaultTextStyle(footerStyle).BorderTop(0.3f).Padding(2).Row(row =>
                {
                    row.RelativeItem()
                         .Text($"Gedruckt am {DateTime.Now:d}");

                    row.RelativeItem().AlignCenter()
                        .Text(text =>
                        {
                            // CurrentPageNumber and TotalPages are filled in by QuestPDF during
                            // layout, so the text reads for example "2/5".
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
        /// Uses the same 13 field names in the same order as ComposeContentAbstimmkreisTable, so
        /// any column added or moved there must also change here. First throws
        /// InvalidOperationException when no entry has the field name.
        /// </summary>
        void ComposeTableHeader(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Abk").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfNr").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Soll").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Haben").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Saldo").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "StS").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "GKonto").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Belegnr").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Datum").Breite);
                    // ErfText is the only relative column, so its Breite acts as a weight and it
                    // takes whatever width the 12 fixed columns leave.
                    columns.RelativeColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfText").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Sachbearbeiter").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Bereich").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Zeitraum").Breite);
                });

                table.Header(header =>
                {
                    // The seven number-like columns up to GKonto are right-aligned and the rest
                    // left-aligned, matching the alignment of the data cells.
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Abk").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfNr").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Soll").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Haben").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Saldo").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "StS").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "GKonto").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Belegnr").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Datum").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfText").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Sachbearbeiter").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Bereich").Anzeige);
                    header.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignLeft().Text(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Zeitraum").Anzeige);
                });
            });
        }

        /// <summary>
        /// The outer table has the first five fixed widths plus one relative filler, so its final
        /// total row puts its sums under the Soll, Haben and Saldo columns of the nested blocks
        /// above it.
        /// </summary>
        void ComposeContentTable(IContainer container, KontoDisplayModel kontoDisplayModel)
        {
            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Abk").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfNr").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Soll").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Haben").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Saldo").Breite);
                    // The filler takes the rest of the width; each Abstimmkreis cell spans all 6
                    // columns, so the nested table gets the full page width.
                    columns.RelativeColumn();
                });

                // Running totals over all printed Abstimmkreise, added to inside the Element
                // callbacks below.
                var gesamtsummen = (Summen: 0.0M, SummeHaben: 0.0M, Saldo: 0.0M);

                // The null-forgiving operator assumes AbstimmModel is set; if it is null this
                // throws NullReferenceException.
                foreach (var abstimmkreis in kontoDisplayModel.AbstimmModel!.AbstimmKreise)
                {
                    // With _abstimmkreisToPrint 3, only the Abstimmkreis with Nummer 3 is drawn
                    // and counted in the totals; with 0, all are.
                    if (_abstimmkreisToPrint > 0 && abstimmkreis.Nummer != _abstimmkreisToPrint) continue;

                    // The sums come back from the nested table builder, so these totals are filled
                    // during composition rather than taken from the model.
                    table.Cell().ColumnSpan(6).Element(c =>
                    {
                        var summen = ComposeContentAbstimmkreisTable(c, kontoDisplayModel, abstimmkreis);
                        gesamtsummen.Summen += summen.Soll;
                        gesamtsummen.SummeHaben += summen.Haben;
                        gesamtsummen.Saldo += summen.Saldo;
                    });

                }

                // This row comes after the loop so it reads totals that are already complete;
                // "Summe" spans the Abk and ErfNr columns so the three amounts fall under Soll,
                // Haben and Saldo.
                table.Cell().ColumnSpan(2).Element(c => ReportUtilities.AbstimmungSummenCellStyle(c)).AlignRight().Text("Summe");
                table.Cell().Element(c => ReportUtilities.AbstimmungSummenCellStyle(c)).AlignRight().Text($"{gesamtsummen.Summen:N2}");
                table.Cell().Element(c => ReportUtilities.AbstimmungSummenCellStyle(c)).AlignRight().Text($"{gesamtsummen.SummeHaben:N2}");
                // The Saldo shown is total Soll minus total Haben; for Soll 100.00 and Haben 40.00
                // it prints 60.00 in N2 format with current culture separators.
                table.Cell().Element(c => ReportUtilities.AbstimmungSummenCellStyle(c)).AlignRight().Text($"{gesamtsummen.Summen - gesamtsummen.SummeHaben:N2}");
                // Empty last cell completes the 6-column row and carries the top border across the
                // filler column.
                table.Cell().BorderTop(0.3f).Text("");
            });
        }

        /// <summary>
        /// Draws one Abstimmkreis as a nested table with a title header, one row per Buchung and a
        /// sum row, and returns the Soll total, the Haben total and their difference for the
        /// caller's grand totals.
        /// </summary>
        private (decimal Soll, decimal Haben, decimal Saldo) ComposeContentAbstimmkreisTable(IContainer container, KontoDisplayModel kontoDisplayModel, AbstimmKreisModel abstimmkreis)
        {
            var ret = (Soll: 0.0M, Haben: 0.0M, Saldo: 0.0M);

            // Locals captured by the Table lambda; they are read after container.Table returns, so
            // the sums must be complete by then.
            decimal summeSoll = 0;
            decimal summeHaben = 0;

            container.Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Abk").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfNr").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Soll").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Haben").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Saldo").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "StS").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "GKonto").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Belegnr").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Datum").Breite);
                    columns.RelativeColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "ErfText").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Sachbearbeiter").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Bereich").Breite);
                    columns.ConstantColumn(kontoDisplayModel.ReportColumnsAbstimmung.First(x => x.Feldname == "Zeitraum").Breite);
                });

                // The title spans all 13 columns and, as a table header, repeats when the block
                // continues on the next page.
                table.Header(header =>
                {
                    header.Cell().ColumnSpan(13).Element(c => ReportUtilities.TableHeaderCellStyle(c)).AlignLeft().Text($"Abstimmkreis {abstimmkreis.Nummer}");
                });

                // OfType keeps only Buchung entries, so other entries and nulls in Buchungen
                // produce no row and add nothing to the sums.
                foreach (var buchung in abstimmkreis.Buchungen.OfType<Buchung>().ToList())
                {
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text(buchung.AbstimmKennzeichen);
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text(buchung.ErfassungsNummer);
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text($"{buchung.BetragSoll:N2}");
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text($"{buchung.BetragHaben:N2}");
                    // The per-row Saldo column shows the stored AltSaldo, not a running balance;
                    // the sum row below computes its own difference.
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text($"{buchung.AltSaldo:N2}");
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text(buchung.SteuerSchluesselNummer);
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignRight().Text(buchung.GegenKontoNummer);
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text(buchung.BelegNummer);
                    // Short date in the current culture.
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text($"{buchung.Datum:d}");
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text(buchung.ErfassungsText);
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text(buchung.AbstimmSb);
                    // Maps the area enum to a short label; unknown or null values show as an empty
                    // cell.
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text(ConvertAbstimmBereich(buchung.AbstimmBereich));
                    table.Cell().Element(c => ReportUtilities.ContentCellStyle(c)).AlignLeft().Text(buchung.WirtschaftsJahr.ShortName);

                    // Missing amounts count as zero, so a row with only Haben 25.00 adds 0 to Soll
                    // and 25.00 to Haben.
                    summeSoll += buchung.BetragSoll.HasValue? buchung.BetragSoll.Value : 0;
                    summeHaben += buchung.BetragHaben.HasValue? buchung.BetragHaben.Value : 0;
                }

                // Spanning three columns places the Soll total right-aligned under the Soll
                // column; Haben and the difference follow, and the remaining 8 columns of the row
                // stay empty.
                table.Cell().ColumnSpan(3).Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text($"{summeSoll:N2}");
                table.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text($"{summeHaben:N2}");
                table.Cell().Element(c => ReportUtilities.HeaderCellStyle(c)).AlignRight().Text($"{summeSoll - summeHaben:N2}");
            });

            // ret starts at zero, so this returns the plain sums; with Soll 100 and Haben 40 the
            // result is (100, 40, 60).
            ret.Soll += summeSoll;
            ret.Haben += summeHaben;
            ret.Saldo += summeSoll - summeHaben;

            return ret;
        }

        /// <summary>
        /// The three known areas map to "Fibu", "HR" and "SR"; null and every other value give an
        /// empty string.
        /// </summary>
        private string ConvertAbstimmBereich(BuchungBilanzTypen? abstimmBereich)
        {
            if (abstimmBereich == BuchungBilanzTypen.Finanzbuchhaltung) return "Fibu";
            if (abstimmBereich == BuchungBilanzTypen.Hr) return "HR";
            if (abstimmBereich == BuchungBilanzTypen.Sr) return "SR";

            return string.Empty;
        }

        /// <summary>
        /// Yields groups named "Abstimmkreis n" holding the flat item models of each Abstimmkreis,
        /// using the same filter rule as ComposeContentTable; as an iterator it runs only when
        /// enumerated.
        /// </summary>
        private IEnumerable<AbstimmungGroupModel> GetDataGroupedItems(KontoDisplayModel kontoDisplayModel, int abstimmkreisToPrint)
        {
            // Accounts with no Abstimmkennzeichen entries yield no groups, and the loop below is
            // not reached.
            if (kontoDisplayModel.Abstimmkennzeichen.Count == 0) yield break;

            foreach (var kreisModel in kontoDisplayModel.AbstimmModel!.AbstimmKreise)
            {
                // Same selection as the printed tables: a positive number keeps only the matching
                // Abstimmkreis.
                if (abstimmkreisToPrint > 0 && kreisModel.Nummer != abstimmkreisToPrint) continue;

                var model = new AbstimmungGroupModel { GroupName = $"Abstimmkreis {kreisModel.Nummer}" };
                var totalItems = kreisModel.Buchungen.OfType<Buchung>().ToList().Count;
                var count = 0;

                foreach (var item in GetDataItems(kreisModel))
                {
                    if (++count > totalItems)
                    {
                        yield return model;

                        model = new AbstimmungGroupModel { GroupName = $"Abstimmkreis {kreisModel.Nummer}" };
                        totalItems = kreisModel.Buchungen.OfType<Buchung>().ToList().Count;
                        count = 0;
                    }

                    model.Items.Add(item);
                }

                // The last group of each Abstimmkreis is yielded even when it holds no items, so
                // an Abstimmkreis without Buchung entries still gives one empty group.
                yield return model;
            }
        }

        /// <summary>
        /// Converts each Buchung of an Abstimmkreis into a string-friendly item model in list
        /// order, skipping entries that are not Buchung.
        /// </summary>
        private List<AbstimmungItemModel> GetDataItems(AbstimmKreisModel abstimmKreis)
        {
            var ret = new List<AbstimmungItemModel>();
            foreach (var buchung in abstimmKreis.Buchungen.OfType<Buchung>().ToList())
            {
                // BuchungsSaldo treats missing amounts as zero, so Soll null and Haben 25 give
                // -25. Datum uses the current culture's short date, and Bereich uses the same
                // labels as the printed table.
                var model = new AbstimmungItemModel
                {
                    Abstimmkennzeichen = buchung.AbstimmKennzeichen.ToString(),
                    Erfassungsnummer = buchung.ErfassungsNummer.ToString(),
                    Soll = buchung.BetragSoll,
                    Haben = buchung.BetragHaben,
                    BuchungsSaldo = (buchung.BetragSoll ?? 0) - (buchung.BetragHaben ?? 0),
                    Saldo = buchung.AltSaldo,
                    Steuerschluessel = buchung.SteuerSchluesselNummer.ToString(),
                    Gegenkonto = buchung.GegenKontoNummer,
                    Belegnummer = buchung.BelegNummer,
                    Datum = buchung.Datum.ToShortDateString(),
                    Erfassungstext = buchung.ErfassungsText,
                    Bereich = ConvertAbstimmBereich(buchung.AbstimmBereich),
                    Sb = buchung.AbstimmSb,
                    Zeitraum = buchung.WirtschaftsJahr.ShortName,
                };

                ret.Add(model);
            }

            return ret;
        }

    }
}
