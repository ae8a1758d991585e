/*
 * Builds the interest log for one account, renders it to A4 and writes it as a PDF into the temp
 * folder, returning the file path. Two table sections are filled from the interest calculator
 * model, first the applied rates and then the log lines. Client, account and counter-account
 * values reach the templates through a key/value parse provider registered on the report.
 */
using System;
using System.Linq;

using Vallalia.Common.Reporting;
using System.IO;
using System.Reflection;
using System.Windows.Documents;
using Vallalia.Common.Reporting.Processing;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken
{
    /// <summary>
    /// Erstellt ein Zingsprotokoll
    /// </summary>
    internal static class ZinsProtokollGenerator
    {
        #region public static methods
        
        /// <summary>
        /// Erstellt ein Zinsprotokoll
        /// </summary>
        internal static string CreateZinsprotokoll(ZinsRechnerModel zinsRechnerModel, KontoblattModel kontoblatt)
        {
            // All templates are embedded resources of the data assembly. The rate table uses the
            // ZinsPageHeader template as its section template.
            var assembly = Assembly.Load("Vallalia.Kontenblatt.Data");
            const string resourceName = "Vallalia.Rechnungswesen.Kontenblatt.Data.Resources";
            
            // ReportName also forms the base of the file name, which is sanitised later.
            var report = new XamlReport()
            {
                ReportName = "Zinsprotokoll_Kto_" + zinsRechnerModel.Konto.DisplayNummer + "_" + zinsRechnerModel.Konto.Name,
                SbName = kontoblatt.DataModel.LoggedInSbName,
                SbNumber = kontoblatt.DataModel.LoggedInSbNummer,
                CreatorName = null,
                AllowEmptyCreation = true
            };

            report.PageFooter = new XamlPageFooter(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, resourceName, "ZinsPageFooter")
            };

            // Daten
            if (zinsRechnerModel != null)
            {
                // One row per rate, with the date in short date form and the period type as its
                // enum name.
                var zinsSatze = zinsRechnerModel.GuteZinsSaetze.Select(x => new ZinssatzReportItemModel
                {
                    GueltigAb = x.GueltigAb.ToShortDateString(),
                    Zinssatz = x.Satz,
                    Zinsperiode = x.ZinsPeriodenTyp.ToString()
                }).ToList();

                var sectionSaetze = new XamlTableReportSection<ZinssatzReportItemModel>(report)
                {
                    EmptyDataText = "Keine Daten vorhanden",
                    XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, resourceName, "ZinsPageHeader"),
                    PageBreakAfter = false,
                    DataItems = zinsSatze
                };
                report.Sections.Add(sectionSaetze);

                // Nullable values stay null instead of becoming 0.00. N2 follows the current
                // culture, so 1234.5 gives 1,234.50 under English settings. Kontostand is always
                // formatted.
                var protokoll = zinsRechnerModel.Protokoll.Select(x => new ZinsPositionReportItemModel
                {
                    Datum = x.Datum.ToShortDateString(),
                    Betrag = x.Betrag?.ToString("N2"),
                    Vorgang = x.Vorgang,
                    Tage = x.Tage != null ? x.Tage.ToString() : null,
                    Zinsen = x.Zinsen?.ToString("N2"),
                    KumulierteZinsen = x.ZinsenKumuliert?.ToString("N2"),
                    ZinsGutschriften = x.ZinsGutschrift?.ToString("N2"),
                    Kontostand = x.Kontostand.ToString("N2"),
                }).ToList();

                // A page break is requested after the log table.
                var sectionProtokoll = new XamlTableReportSection<ZinsPositionReportItemModel>(report)
                {
                    EmptyDataText = "Keine Daten vorhanden",
                    XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, resourceName, "ZinsTable"),
                    PageBreakAfter = true,
                    DataItems = protokoll
                };
                report.Sections.Add(sectionProtokoll);
            }

            var parseProvider = new DataKeyValueParseProvider();
            parseProvider.SetValue("MandantName", kontoblatt.DataModel.MandantName);
            parseProvider.SetValue("MandantNummer", kontoblatt.DataModel.MandantNummer);
            parseProvider.SetValue("KontoNummer", kontoblatt.CurrentKonto.DisplayNummer);
            parseProvider.SetValue("KontoName", kontoblatt.CurrentKonto.Name);
            parseProvider.SetValue("GegenkontoNr", zinsRechnerModel.GegenKonto.Number);
            parseProvider.SetValue("GegenkontoName", zinsRechnerModel.GegenKonto.Name);
            parseProvider.SetValue("ExecutionDate", DateTime.Now);
            report.RegisterValueParseProvider(parseProvider);


            // Rendering happens here, after every section and provider has been registered.
            FixedDocumentSequence fixedDocumentSequence = report.CreateReport(PageSize.A4, false).GetFixedDocumentSequence();

            // The name is the date as yyyyMMdd, then the seconds since midnight padded to five
            // digits, then the report name with invalid file name characters turned into '_'. For
            // example, at 09:30:15 the middle part is 34215.
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("{0:yyyyMMdd}-{1:D5}_{2}.pdf", DateTime.Today, (int)DateTime.Now.TimeOfDay.TotalSeconds, string.Concat(report.ReportName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c))));

            PdfReportExporter exporter = new PdfReportExporter();
            // The PDF author is the clerk number and name joined by a hyphen.
            exporter.Author = string.Format("{0}-{1}",kontoblatt.DataModel.LoggedInSbNummer,kontoblatt.DataModel.LoggedInSbName);
            exporter.Export(fixedDocumentSequence.DocumentPaginator, fileName);

            // The file stays in the temp folder, and the caller gets its path.
            return fileName;
        }

        #endregion // public static methods
    }

    /// <summary>
    /// Row of the rate table. Unlike the log rows, the rate stays a decimal.
    /// </summary>
    internal sealed class ZinssatzReportItemModel
    {
        public string GueltigAb { get; set; }
        public decimal Zinssatz { get; set; }
        public string Zinsperiode { get; set; }

    }
}
