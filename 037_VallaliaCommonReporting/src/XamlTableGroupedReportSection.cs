/*
 * Renders a grouped table. Each entry of DataItems yields a group row from the group template,
 * then one or more TableRows for each item in its Items list, then an optional group footer row,
 * all added to one Table inside a section grid. IsEnoughSpaceForRow checks the space after each of
 * these logical rows. On overflow, the filled grid goes to the PageCreator, a new page is
 * requested, and a fresh grid and table are built that carry the row over. The table footer and
 * the section footer come after the data, and the last grid is added to the creator.
 */
using Vallalia.Common.Reporting.Helpers;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Vallalia.Common.Reporting
{

    /// <summary>
    /// Tabellen-Gruppen-Section-Klasse
    /// </summary>
    public class XamlTableGroupedReportSection<TGroup, TItem> : XamlTableReportSectionBase<TGroup> where TGroup : class, ITableGroupModel<TItem> where TItem : class
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlTableGroupedReportSection{TGroup, TItem}"/>
        /// </summary>
        public XamlTableGroupedReportSection(XamlReport report) : base(report)
        {

        }

        /// <summary>
        /// Rendered die Section
        /// </summary>
        /// <param name="creator"></param>        
        public override void Render(PageCreator creator)
        {
            if(creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }
            
            // Without a template there is nothing to split into group, item and footer parts, so
            // rendering stops here.
            if(string.IsNullOrWhiteSpace(XamlContentTemplate))
            {
                throw new ReportingException("Es muss zwingend ein Template in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + " definiert werden: " + Name);
            }

            // With PageBreakBefore the section opens on a new page; otherwise it goes on with
            // RequestCurrentPage.
            if (PageBreakBefore)
            {
                creator.RequestNewPage();
            }
            else
            {
                creator.RequestCurrentPage();
            }

            // Reset on each render; FitContent increments it on every space check, so it counts
            // this section's checks only.
            FitContentCounter = 0;

            //Parsing des Haupttemplats
            string template = XamlContentTemplate;

            string groupTemplate = ValueParser.ParseDataGroup(ref template); //Gruppentemplate muss vor dem Zeilentemplate zuerst extrahiert werden
            string groupFooterTemplate = ValueParser.ParseDataGroupFooter(ref template); //Gruppentemplate muss vor dem Zeilentemplate zuerst extrahiert werden
            string rowTemplate = ValueParser.ParseDataLoop(ref template);
            // Each extractor takes template by ref. What it holds afterwards is the outer table
            // document, which is parsed again for every new page.
            string footerTemplate = ValueParser.ParseTableFooter(ref template);

            if (string.IsNullOrWhiteSpace(template))
            {
                throw new ReportingException("Ungültiges Template in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
            }
            // The group footer and table footer templates may be empty; the outer document, the
            // row template and the group template may not.
            if (string.IsNullOrEmpty(rowTemplate))
            {
                throw new ReportingException("Ungültiges Zeilentemplate in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
            }
            if (string.IsNullOrEmpty(groupTemplate))
            {
                throw new ReportingException("Ungültiges Gruppentemplate in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
            }

            //Datenverarbeitung vorbereiten
            ValueParser parser = new ValueParser(creator.GetValueParseProviders().ToArray());

            //--- Erstellt eine Tabellenzeile mit dem angegebenen Gruppentemplate
            TableRow CreateGroupTableRow(int index)
            {
                // The group template is filled from the group model at index, and the result's
                // root must parse to a TableRow.
                TableRow tr = XamlReader.Parse(parser.Parse(groupTemplate, index, new DataModelParseProvider<TGroup>(DataItems[index]))) as TableRow;

                if (tr == null)
                {
                    throw new ReportingException("Gruppentemplate konnte nicht eingelesen werden in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
                }

                return tr;
            }

            //--- Erstellt eine Tabellenzeile mit dem angegebenen Zeilentemplate
            System.Collections.Generic.IList<TableRow> CreateItemTableRows(System.Collections.Generic.IList<TItem> dataItems, int index)
            {
                if (index < 0 || index > dataItems.Count - 1)
                {
                    throw new IndexOutOfRangeException(string.Format("Der Index muss zwischen 0 und {0} liegen. Aktuell: {1}", dataItems.Count, index));
                }

                //Zeilentemplate mit IndexParameter versehen
                string xaml = parser.Parse(rowTemplate, index, new DataModelParseProvider<TItem>(dataItems[index]));

                // One item can expand to several TableRows, and the caller adds and removes them
                // as a unit.
                var zeilen = CreateTableRows(xaml);

                if (zeilen.Count == 0)
                {
                    throw new ReportingException("Zeilentemplate konnte nicht eingelesen werden in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
                }

                return zeilen;
            }
            // This runs after the local functions are declared but before either is called, so
            // every parse below sees the creator's providers and the section's own.
            parser.RegisterValueProvider(ValueParseProviders.ToArray());

            //Erstellt eine neue Seite
            Grid currentSectionPage = CreateSectionGrid(creator, true);


            Table tbl = CreateTable(currentSectionPage, parser.Parse(template, -1));

            if (DataItems != null && DataItems.Count > 0)
            {
                // ignoreMessureIndex is the logical index up to which measuring is skipped.
                // pageStartIndex is the logical index of the first row on the current grid.
                // curPageRowIndex counts group rows, items and group footers over the whole
                // section and is never reset on a page change.
                int ignoreMessureIndex = 0;
                int pageStartIndex = 0;
                int curPageRowIndex = 0;

                for (int i = 0; i < DataItems.Count; i++)
                {
                    //Erstellt die Gruppenzeile
                    TableRow groupTableRow = CreateGroupTableRow(i);

                    var itm = DataItems[i].Items;

                    //Lade die Gruppenzeile in die Section
                    tbl.RowGroups[0].Rows.Add(groupTableRow);
                    // The count rises before the check, so the first group row has index 1. An
                    // item still counts once even when it expands to several TableRows.
                    curPageRowIndex++;

                    // For a group row, 30 units of height beyond the grid must stay free. While
                    // curPageRowIndex is below ignoreMessureIndex, the check returns true
                    // unmeasured and this reserve is not applied.
                    if (!IsEnoughSpaceForRow(creator, currentSectionPage, curPageRowIndex, pageStartIndex, ref ignoreMessureIndex, 30))
                    {
                        //Zu wenig Platz für die nächste Zeile

                        if (!creator.HasContent && tbl.RowGroups[0].Rows.Count < 2)
                        {
                            // This fails when the creator has no content yet and this group row is
                            // the table's only row, so the row alone does not fit.
                            throw new ReportingException("Zu wenig druckbarer Platz in " +
                nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
                        }

                        // The group row is taken out before the grid is handed over. It then opens
                        // the new page, and its index becomes pageStartIndex.
                        tbl.RowGroups[0].Rows.Remove(groupTableRow);
                        CreateNewPageAndAddCurrentRow(creator, template, parser, new TableRow[] { groupTableRow }, curPageRowIndex, ref currentSectionPage, out tbl, out ignoreMessureIndex, out pageStartIndex);

                    }

                    TableRow itemRow;
                    for (int ii = 0; ii < itm.Count; ii++)
                    {
                        var tableRows = CreateItemTableRows(itm, ii);

                        foreach (TableRow tr in tableRows)
                        {
                            tbl.RowGroups[0].Rows.Add(tr);
                        }

                        curPageRowIndex++;

                        //Zu wenig Platz für die nächste Zeile
                        if (!IsEnoughSpaceForRow(creator, currentSectionPage, curPageRowIndex, pageStartIndex, ref ignoreMessureIndex))
                        {
                            // This fails only when nothing is on the page yet and the table holds
                            // just this item's rows.
                            if (!creator.HasContent && tbl.RowGroups[0].Rows.Count <= tableRows.Count)
                            {
                                throw new ReportingException("Zu wenig druckbarer Platz in " +
                nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
                            }

                            //TableRow aus der Section entfernen
                            foreach (TableRow tr in tableRows)
                            {
                                tbl.RowGroups[0].Rows.Remove(tr);
                            }

                            // Undoing the count and stepping ii back makes the loop's ii++ retry
                            // this same item on the new page.
                            curPageRowIndex--;
                            ii--;

                            // Skipped measurements can leave the grid over-full, so earlier items
                            // are dropped from the end, each by the current item's row count. ii
                            // stops at 0, so item 0 and the group row stay. Example: item 5
                            // overflows and ii becomes 4; if item 4 is also dropped, ii becomes 3,
                            // and items 4 and 5 are rendered again on the new page.
                            for (; !FitContent(creator, currentSectionPage) && ii > 0; ii--)
                            {
                                foreach (TableRow tr in tbl.RowGroups[0].Rows.Reverse().Take(tableRows.Count))
                                {
                                    tbl.RowGroups[0].Rows.Remove(tr);
                                }
                                curPageRowIndex--;
                            }
                            // Nothing is carried over and the group row is not repeated.
                            // pageRowIndex is curPageRowIndex + 1 because the retried item raises
                            // the count to exactly that value, which makes it the first measured
                            // row of the new page.
                            CreateNewPageAndAddCurrentRow(creator, template, parser, new TableRow[0], curPageRowIndex + 1, ref currentSectionPage, out tbl, out ignoreMessureIndex, out pageStartIndex);
                        }
                    }

                    // The group footer is filled from the whole item list of the group. A result
                    // that is not a TableRow is skipped rather than rejected.
                    if (!string.IsNullOrWhiteSpace(groupFooterTemplate))
                    {
                        //Erstellt die Gruppenfußzeile
                        itemRow = XamlReader.Parse(parser.Parse(groupFooterTemplate, -1, new DataListParseProvider<TItem>(itm))) as TableRow;

                        if (itemRow != null)
                        {
                            //Lade die Gruppenfußzeile in die Section
                            tbl.RowGroups[0].Rows.Add(itemRow);
                            curPageRowIndex++;

                            // There is no empty-page check of its own here; the called method
                            // throws if the footer row cannot fit on the new page.
                            if (!IsEnoughSpaceForRow(creator, currentSectionPage, curPageRowIndex, pageStartIndex, ref ignoreMessureIndex))
                            {
                                //TableRow aus der Section entfernen
                                tbl.RowGroups[0].Rows.Remove(itemRow);

                                CreateNewPageAndAddCurrentRow(creator, template, parser, new TableRow[] { itemRow }, curPageRowIndex, ref currentSectionPage, out tbl, out ignoreMessureIndex, out pageStartIndex);
                            }
                        }
                    }

                }
            }
            else
            {
                AddEmptyDataText(currentSectionPage);
            }

            // This may hand over the grid and start a new page itself, so grid and table are
            // passed by ref.
            CreateTableFooter(creator, template, footerTemplate, parser, ref currentSectionPage, ref tbl);

            // The section footer goes into row 2 of whichever grid is current after the table
            // footer.
            UIElement footer = AddFooter(creator, currentSectionPage);

            //Einfügen des Fußes
            if (!FitContent(creator, currentSectionPage))
            {
                // With KeepTogether and content already placed, the whole grid is moved to a new
                // page.
                if (KeepTogether && creator.HasContent)
                {
                    //Neue Seite erstellen
                    creator.RequestNewPage();
                }

                // If it still does not fit, the rows stay on this page without the footer, and the
                // footer alone goes onto a new grid that has no section header.
                if (!FitContent(creator, currentSectionPage))
                {
                    //Passt immer noch nicht
                    currentSectionPage.Children.Remove(footer);
                    creator.AddContent(currentSectionPage);

                    creator.RequestNewPage();
                    currentSectionPage = CreateSectionGrid(creator, false);
                    AddFooter(creator, currentSectionPage);

                    if (!FitContent(creator, currentSectionPage))
                    {
                        //Reicht nicht, Exception auslösen
                        throw new ReportingException("Zu wenig druckbarer Platz für die Fußzeile in " +
                    nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
                    }
                }

            }

            // Grids from earlier page breaks were already handed over; this adds the last one.
            creator.AddContent(currentSectionPage);

            if (PageBreakAfter)
            {
                creator.RequestNewPage();
            }
        }

        /// <summary>
        /// Macht eine neue Seite auf und fügt die letzte Zeile, die nicht mehr passte, auf die neue Seite
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="template"></param>
        /// <param name="parser"></param>
        /// <param name="tableRows"></param>
        /// <param name="pageRowIndex"></param>
        /// <param name="grid"></param>
        /// <param name="table"></param>
        /// <param name="ignoreMessureIndex"></param>
        /// <param name="pageStartIndex"></param>
        void CreateNewPageAndAddCurrentRow(PageCreator creator, string template, ValueParser parser, TableRow[] tableRows, int pageRowIndex, ref Grid grid, out Table table, out int ignoreMessureIndex, out int pageStartIndex)
        {
            // The filled grid is handed over before the new page is requested. The by-ref grid is
            // then replaced, so the caller goes on with the new one.
            creator.AddContent(grid);
            creator.RequestNewPage();

            // Both indices start at pageRowIndex, so the first row on the new page is measured,
            // and CalculateIgnoreIndex averages from there.
            pageStartIndex = pageRowIndex;
            ignoreMessureIndex = pageRowIndex;

            // Continuation grids repeat no section header.
            grid = CreateSectionGrid(creator, false);

            //TableFlowDocument der Section erneuern
            table = CreateTable(grid, parser.Parse(template, -1));

            // The caller has already removed these rows from the old table.
            foreach (TableRow tr in tableRows)
            {
                table.RowGroups[0].Rows.Add(tr);
            }

            // If a new page cannot hold the carried rows, rendering ends with an exception.
            if (!FitContent(creator, grid))
            {
                throw new ReportingException("Zu wenig druckbarer Platz in " + nameof(XamlTableGroupedReportSection<TGroup, TItem>) + ": " + Name);
            }
        }
    }
}
