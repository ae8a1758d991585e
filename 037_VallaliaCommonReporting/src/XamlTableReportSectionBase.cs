using Vallalia.Common.Reporting.Helpers;
using System;
using System.Collections.Generic;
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
    public abstract class XamlTableReportSectionBase<T> : XamlReportSectionBase where T : class
    {

        /// <summary>
        /// Initialisiert einen <see cref="XamlTableReportSectionBase{T}"/>
        /// </summary>
        protected XamlTableReportSectionBase(XamlReport report) : base(report)
        {

        }

        /// <summary>
        /// Liste der Datensätze
        /// </summary>
        public List<T> DataItems { get; set; }

        /// <summary>
        /// Text bei leerer Liste
        /// </summary>
        public string EmptyDataText { get; set; }

        /// <summary>
        /// Anzahl der durchgeführten Platzprüfungen
        /// </summary>
        protected int FitContentCounter { get; set; }

        #region create

        /// <summary>
        /// Testet den Grid, ob der Platz auf der Seite noch reicht
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="grid"></param>
        /// <param name="reserveExtraSpace"></param>
        /// <returns></returns>
        protected virtual bool FitContent(PageCreator creator, Grid grid, int reserveExtraSpace = 0)
        {
            // A full layout pass is made before DesiredSize is read. The counter only counts how
            // often this runs.
            FitContentCounter++;
            grid.InvalidateArrange();
            grid.UpdateLayout();

            // The check is strict: a grid that exactly fills the remaining height counts as not
            // fitting.
            return creator.RemainingHeight - grid.DesiredSize.Height - reserveExtraSpace > 0;
        }


        /// <summary>
        /// Berechnet den ignoreMessureIndex um die restliche Rechenzeit zu verkürzen
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="grid"></param>
        /// <param name="pageStartIndex"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected virtual int CalculateIgnoreIndex(PageCreator creator, Grid grid, int pageStartIndex, int index)
        {
            //Zeilen
            double rowPageHeight = grid.RowDefinitions[1].ActualHeight;

            // An empty content row gives no height for the average, so the current index is
            // returned and the next row is measured again.
            if (rowPageHeight == 0)
            {
                return index;
            }

            // Average row height on this page. Example: 200 units over rows 0 to 4 give 40 per
            // row. With 260 units left after the grid, 20 are kept free, so (260-200-20)/40 = 1
            // more row is skipped.
            int indexCount = (index - pageStartIndex) + 1;
            double avgRowHeight = rowPageHeight / indexCount;

            double count = (creator.RemainingHeight - grid.DesiredSize.Height - 20) / avgRowHeight;

            // A negative estimate is clamped to 0, so the index never goes below the current one.
            return index + (int)Math.Max(0, Math.Floor(count));
        }

        /// <summary>
        /// Erstellt die Tabelle aus dem Template und fügt sie in den Inhaltsbereich des Grids ein
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected virtual Table CreateTable(Grid grid, string template)
        {
            // The template must be a FlowDocument that holds a Table; WpfHelper.GetLogicalChild
            // looks that table up.
            FlowDocument fDoc = XamlReader.Parse(template) as FlowDocument;

            Table table = WpfHelper.GetLogicalChild<Table>(fDoc);

            FlowDocumentScrollViewer ex = new FlowDocumentScrollViewer()
            {
                Document = fDoc,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Disabled
            };

            grid.Children.Add(ex);

            // The table always goes in the content row, row 1, which is the row
            // CalculateIgnoreIndex reads.
            Grid.SetRow(ex, 1);

            return table;
        }

        /// <summary>
        /// Fügt eine Zeile mit einem Text ein, falls keine Daten vorhanden sind
        /// </summary>
        /// <param name="grid"></param>
        protected virtual void AddEmptyDataText(Grid grid)
        {
            // The text is only added when there are no data items and EmptyDataText is not blank.
            if (DataItems?.Count > 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(EmptyDataText))
            {
                return;
            }


            TextBlock tb = new TextBlock() { Text = EmptyDataText, TextAlignment = TextAlignment.Center };

            grid.Children.Add(tb);

            Grid.SetRow(tb, 2);
        }

        /// <summary>
        /// Erstellt eine Tabellenzeile, je nach Template.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        protected IList<TableRow> CreateTableRows(string template)
        {
            // Row snippets are not valid XAML on their own, so they are wrapped in a Table with
            // the WPF namespace to parse them.
            template = "<Table xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><TableRowGroup>" + template + "</TableRowGroup></Table>";

            Table tbl = XamlReader.Parse(template) as Table;

            var retValue = tbl?.RowGroups[0]?.Rows.ToList() ?? new List<TableRow>();

            //Erstellt eine Kopie der Liste
            List<TableRow> tblrlst = retValue.ToList();

            //Entfernt die Zeilen, weil sie ihre Rechte geltend machen wollen.
            foreach (TableRow tr in tblrlst)
            {
                // A TableRow can only have one parent, so rows are taken out of the temporary
                // table before they go into the section table.
                tbl?.RowGroups[0].Rows.Remove(tr);
            }

            return tblrlst;
        }


        /// <summary>
        /// Berechnet den Tabellenfuß
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="template"></param>
        /// <param name="footerTemplate"></param>
        /// <param name="parser"></param>
        /// <param name="grid"></param>
        /// <param name="table"></param>
        protected virtual void CreateTableFooter(PageCreator creator, string template, string footerTemplate, ValueParser parser, ref Grid grid, ref Table table)
        {
            if (string.IsNullOrWhiteSpace(footerTemplate))
            {
                return;
            }

            // With null DataItems no footer is made. An empty list still gets one.
            if (DataItems == null)
            {
                return;
            }

            //Erstellt die Fußzeile
            TableRow itemRow = XamlReader.Parse(parser.Parse(footerTemplate, -1, new DataListParseProvider<T>(DataItems))) as TableRow;

            if (itemRow == null)
            {
                throw new ReportingException("Ungültiges Fußzeilentemplate der Tabelle in " + nameof(XamlTableReportSectionBase<T>) + ": " + Name);
            }

            //Lade die Fußzeile in die Section
            table.RowGroups[0].Rows.Add(itemRow);

            //Zu wenig Platz?
            if (FitContent(creator, grid))
            {
                return;
            }

            // With KeepTogether, moving the grid whole to a new page is tried before the table is
            // split.
            if (KeepTogether && creator.HasContent)
            {
                creator.RequestNewPage();
            }

            if (FitContent(creator, grid))
            {
                return;
            }

            //TableRow aus der Section entfernen
            table.RowGroups[0].Rows.Remove(itemRow);

            creator.AddContent(grid);
            creator.RequestNewPage();

            //neue Seite erstellen
            grid = CreateSectionGrid(creator, false);

            //TableFlowDocument der Section erneuern
            table = CreateTable(grid, parser.Parse(template, -1));

            //Neu einfügen
            table.RowGroups[0].Rows.Add(itemRow);

            if (!FitContent(creator, grid))
            {
                throw new ReportingException("Zu wenig druckbarer Platz in " + nameof(XamlTableReportSectionBase<T>) + ": " + Name);
            }
        }

        /// <summary>
        /// Testet den Grid ob der Platz reicht und gibt <c>true</c> wenn der Platz immer noch ausreicht, oder <c>false</c>
        /// </summary>
        /// <param name="creator"></param>
        /// <param name="grid"></param>
        /// <param name="currentIndex"></param>
        /// <param name="pageStartIndex"></param>
        /// <param name="ignoreMessureIndex"></param>
        /// <param name="reserveExtraSpace"></param>
        /// <returns></returns>
        protected virtual bool IsEnoughSpaceForRow(PageCreator creator, Grid grid, int currentIndex, int pageStartIndex, ref int ignoreMessureIndex, int reserveExtraSpace = 0)
        {
            // The earlier estimate says this index still fits, so the layout pass is skipped.
            if (ignoreMessureIndex > currentIndex)
            {
                //Im Vorfeld berechneter Optimierungswert
                return true;
            }

            if (FitContent(creator, grid))
            {
                //Platz in der eigenen Seite noch ausreichend

                ignoreMessureIndex = CalculateIgnoreIndex(creator, grid, pageStartIndex, currentIndex);
                return true;
            }

            // The section is moved whole only when the page already holds earlier content; on an
            // empty page a new page would not help.
            if (KeepTogether && creator.HasContent)
            {
                //Neue Seite erstellen
                creator.RequestNewPage();

                //Überlauf
                if (FitContent(creator, grid))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

    }

}
