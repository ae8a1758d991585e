using OfficeOpenXml;

namespace Vallalia.Rechnungswesen.Kontenblatt.Data.Properties
{
    /// <summary>
    /// The account sheet's print templates (FlowDocument XAML with the ValueParser's %name% values, the
    /// booking row between the dataloop/endloop markers; the Hoch variants for portrait pages) and its
    /// Excel template. Not in the first commit (no .resx); written from 068 KontoblattDataModel
    /// (GetPrintTemplate, GetXslxTemplate), whose print caller is KontoBlattPaginator, in their plainest form.
    /// </summary>
    internal static class Resources
    {
        private const string Doc = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" PagePadding=\"0\" FontFamily=\"Arial\" FontSize=\"10\">";

        // guess: the columns of the printed sheet (entry, date, voucher, counter account, text, debit, credit, balance)
        private static string Columns(int textWidth) =>
            "<Table.Columns><TableColumn Width=\"50\"/><TableColumn Width=\"65\"/><TableColumn Width=\"70\"/><TableColumn Width=\"60\"/>" +
            $"<TableColumn Width=\"{textWidth}\"/><TableColumn Width=\"75\"/><TableColumn Width=\"75\"/><TableColumn Width=\"80\"/></Table.Columns>";

        private static string PageHeaderOf() =>
            Doc + "<Paragraph FontSize=\"14\" FontWeight=\"Bold\">Kontenblatt %KontoNummer% %KontoName%</Paragraph>" +
            "<Paragraph>Mandant %MandantNummer% %MandantName%, %DisplayType%, %AnzeigeStart% bis %AnzeigeEnde%</Paragraph></FlowDocument>";

        private static string TableHeaderOf(int textWidth) =>
            Doc + "<Table CellSpacing=\"0\">" + Columns(textWidth) + "<TableRowGroup FontWeight=\"Bold\"><TableRow>" +
            "<TableCell><Paragraph>Erf.-Nr.</Paragraph></TableCell><TableCell><Paragraph>Datum</Paragraph></TableCell>" +
            "<TableCell><Paragraph>Beleg</Paragraph></TableCell><TableCell><Paragraph>Gegenkto.</Paragraph></TableCell>" +
            "<TableCell><Paragraph>Text</Paragraph></TableCell><TableCell><Paragraph TextAlignment=\"Right\">Soll</Paragraph></TableCell>" +
            "<TableCell><Paragraph TextAlignment=\"Right\">Haben</Paragraph></TableCell><TableCell><Paragraph TextAlignment=\"Right\">Saldo</Paragraph></TableCell>" +
            "</TableRow><TableRow><TableCell ColumnSpan=\"8\"><Paragraph>Saldo alt: %saldoalt%</Paragraph></TableCell></TableRow></TableRowGroup></Table></FlowDocument>";

        private static string TableOf(int textWidth) =>
            Doc + "<Table CellSpacing=\"0\">" + Columns(textWidth) + "<TableRowGroup>" +
            "<!-- %dataloop% --><TableRow xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
            "<TableCell><Paragraph>%erfnr%</Paragraph></TableCell><TableCell><Paragraph>%datum%</Paragraph></TableCell>" +
            "<TableCell><Paragraph>%belegnr%</Paragraph></TableCell><TableCell><Paragraph>%gkonto%</Paragraph></TableCell>" +
            "<TableCell><Paragraph>%erftext%</Paragraph></TableCell><TableCell><Paragraph TextAlignment=\"Right\">%soll%</Paragraph></TableCell>" +
            "<TableCell><Paragraph TextAlignment=\"Right\">%haben%</Paragraph></TableCell><TableCell><Paragraph TextAlignment=\"Right\">%saldo%</Paragraph></TableCell>" +
            "</TableRow><!-- %endloop% --></TableRowGroup></Table></FlowDocument>";

        private static string TableFooterOf() =>
            Doc + "<Paragraph FontWeight=\"Bold\">Summe Soll %EndBetragSoll%, Summe Haben %EndBetragHaben%, Saldo neu %SaldoNeu%</Paragraph></FlowDocument>";

        private static string PageFooterOf() =>
            Doc + "<Paragraph>Seite %Seite% von %Seiten%, gedruckt am %druckdatum%</Paragraph></FlowDocument>";

        internal static string PageHeader => PageHeaderOf();
        internal static string PageHeaderHoch => PageHeaderOf();
        internal static string TableHeader => TableHeaderOf(300);
        internal static string TableHeaderHoch => TableHeaderOf(150);
        internal static string Table => TableOf(300);
        internal static string TableHoch => TableOf(150);
        internal static string TableFooter => TableFooterOf();
        internal static string TableFooterHoch => TableFooterOf();
        internal static string PageFooter => PageFooterOf();
        internal static string PageFooterHoch => PageFooterOf();

        /// <summary>An empty workbook with one sheet for the account sheet's export.</summary>
        internal static byte[] ExcelTemplate
        {
            get
            {
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Kontenblatt");
                    return package.GetAsByteArray();
                }
            }
        }
    }
}
