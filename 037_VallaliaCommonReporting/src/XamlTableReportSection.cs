/*
 * Renders a flat table in which each DataItems entry becomes one or more TableRows through the row
 * template, added to a Table inside a section grid. The space is checked after each item. On
 * overflow, the item's rows are taken back and earlier items are removed until the grid fits. The
 * grid then goes to the PageCreator, and the loop goes on with a fresh grid and table on a new
 * page, rendering the removed items again. The table footer and section footer follow with the
 * same move-to-new-page handling, and the last grid is added to the creator.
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
    /// Tabellen-Section-Klasse
    /// </summary>
    public class XamlTableReportSection<T> : XamlTableReportSectionBase<T> where T : class
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlTableReportSection{T}"/>
        /// </summary>
        public XamlTableReportSection(XamlReport report) : base(report)
        {

        }

        #region XamlReportSection Override

        /// <summary>
        /// Rendered die Section
        /// </summary>
        /// <param name="creator"></param>
        public override void Render(PageCreator creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException(nameof(creator));
            }

            if (string.IsNullOrWhiteSpace(XamlContentTemplate))
            {
                throw new ReportingException("Es muss zwingend ein Template in " + nameof(XamlTableReportSection<T>) + " definiert werden: " + Name);
            }

            if (PageBreakBefore)
            {
                creator.RequestNewPage();
            }
            else
            {
                creator.RequestCurrentPage();
            }

            FitContentCounter = 0;

            //Parsing des Haupttemplats
            string template = XamlContentTemplate;
            // Row template and table footer are extracted from template by ref; what remains is
            // the outer document, parsed again for each page.
            string rowTemplate = ValueParser.ParseDataLoop(ref template);
            string footerTemplate = ValueParser.ParseTableFooter(ref template);

            if (string.IsNullOrWhiteSpace(template))
            {
                throw new ReportingException("Ungültiges Template in " + nameof(XamlTableReportSection<T>) + ": " + Name);
            }
            if (string.IsNullOrEmpty(rowTemplate))
            {
                throw new ReportingException("Ungültiges Zeilentemplate in " + nameof(XamlTableReportSection<T>) + ": " + Name);
            }

            //Datenverarbeitung vorbereiten
            ValueParser parser = new ValueParser(creator.GetValueParseProviders().ToArray());

            //--- Erstellt eine Tabellenzeile mit dem angegebenen Zeilentemplate
            System.Collections.Generic.IList<TableRow> CreateTableRow(int index)
            {
                //Zeilentemplate mit IndexParameter versehen
                string xaml = parser.Parse(rowTemplate, index, new DataModelParseProvider<T>(DataItems[index]));

                var zeilen = CreateTableRows(xaml);

                if (zeilen.Count == 0)
                {
                    throw new ReportingException("Zeilentemplate konnte nicht eingelesen werden in " + nameof(XamlTableReportSection<T>) + ": " + Name);
                }

                return zeilen;
            }
            // This is registered after CreateTableRow is declared but before it first runs, so row
            // parsing also sees the section's providers.
            parser.RegisterValueProvider(ValueParseProviders.ToArray());

            //Erstellt eine neue Seite
            Grid currentSectionPage = CreateSectionGrid(creator, true);

            Table tbl = CreateTable(currentSectionPage, parser.Parse(template, -1));

            if (DataItems != null && DataItems.Count > 0)
            {
                //Optimierung, bis wohin die Messeinheit gemessen werden muss
                int ignoreMessureIndex = 0;
                // This is the DataItems index of the first item on the current grid. Item indices
                // serve directly as row indices for the space checks.
                int curPageStartIndex = 0;

                //Fügt die Tabellen-Reihen in um Daten hinzu
                for (int i = 0; i < DataItems.Count; i++)
                {
                    //Erstellt die Tabellenzeilen
                    System.Collections.Generic.IList<TableRow> tableRows = CreateTableRow(i);

                    //Lade die Tabellenzeilen in die Section
                    foreach (TableRow tbr in tableRows)
                    {
                        tbl.RowGroups[0].Rows.Add(tbr);
                    }

                    //Zu wenig Platz für die nächste Zeile
                    if (!IsEnoughSpaceForRow(creator, currentSectionPage, i, curPageStartIndex, ref ignoreMessureIndex))
                    {
                        // If the whole grid fits on the newly requested page, the loop simply goes
                        // on with the next item.
                        if (KeepTogether && creator.HasContent)
                        {
                            creator.RequestNewPage();

                            //Passt wieder auf die neue Seite?
                            if (FitContent(creator, currentSectionPage))
                            {
                                continue;
                            }
                        }

                        //TableRow aus der Section entfernen
                        foreach (TableRow tbr in tableRows)
                        {
                            tbl.RowGroups[0].Rows.Remove(tbr);
                        }

                        // When the item is first on its page and the creator holds nothing, the
                        // item alone is too high.
                        if (i == curPageStartIndex && !creator.HasContent)
                        {
                            throw new ReportingException("Zu wenig druckbarer Platz in " +
                                nameof(XamlTableReportSection<T>) + ": " + Name);
                        }

                        // i now points at the last item kept, so the loop's i++ later retries the
                        // overflowing item.
                        i--;

                        //Überprüfung, bei zu vielen Zeilen reicht die Abbruchbedinung i >= 0 nicht aus
                        while (!FitContent(creator, currentSectionPage))
                        {
                            // Skipped measurements can leave the grid over-full, so items are
                            // removed from the end, each by the current item's row count, and i
                            // moves back each time.
                            foreach (TableRow tbr in tbl.RowGroups[0].Rows.Reverse().Take(tableRows.Count))
                            {
                                tbl.RowGroups[0].Rows.Remove(tbr);
                            }

                            i--;
                        }

                        creator.AddContent(currentSectionPage);

                        creator.RequestNewPage();

                        // Example: item 7 overflows and nothing more is removed, so i is 6. The
                        // new page starts at 7, and because ignoreMessureIndex equals 7, item 7 is
                        // measured when retried.
                        curPageStartIndex = i + 1;
                        ignoreMessureIndex = i + 1;

                        //neue Seite erstellen
                        currentSectionPage = CreateSectionGrid(creator, false);

                        //TableFlowDocument der Section erneuern
                        tbl = CreateTable(currentSectionPage, parser.Parse(template, -1));

                        //Neu einfügen
                        if (!FitContent(creator, currentSectionPage))
                        {
                            // Even the empty table on a fresh grid has to fit.
                            throw new ReportingException("Zu wenig druckbarer Platz in " +
                                nameof(XamlTableReportSection<T>) + ": " + Name);
                        }
                    }
                }
            }
            else
            {
                AddEmptyDataText(currentSectionPage);
            }

            // This may start a new page itself, and grid and table come back by ref.
            CreateTableFooter(creator, template, footerTemplate, parser, ref currentSectionPage, ref tbl);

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

                // If it still does not fit, the rows stay here and the footer alone goes onto a
                // new grid without section header.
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
                        nameof(XamlTableReportSection<T>) + ": " + Name);
                    }
                }

            }

            creator.AddContent(currentSectionPage);

            if (PageBreakAfter)
            {
                creator.RequestNewPage();
            }
        }
        #endregion

    }
}
