/*
 * Builds the SEPA summary report, with one table row per export result, from embedded XAML
 * templates. Header, footer and table templates are loaded from the assembly's
 * SepaSummary.Templates resource namespace. One section lists every result. Mandant name and
 * payment type text are attached to the whole report as named values for the templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vallalia.Common.Reporting;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.UI.Reportings.SepaSummary
{
    internal static class SepaSummaryReport
    {
        public static XamlReport CreateReport(string mandantName, SepaPaymentType paymentType, List<ISepaPaymentProcessResult> results)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Embedded resources are named after the assembly, so the prefix is built from it and
            // not fixed as a string.
            string templateNamespace = $"{assembly.GetName().Name}.Reportings.SepaSummary.Templates";

            var report = new XamlReport
            {
                ReportName = "Zusammenfassung der Sepa-Transaktionen",
                CreatorName = null,
                AllowEmptyCreation = true
            };

            report.PageHeader = new XamlPageHeader(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templateNamespace, "PageHeader")
            };

            report.PageFooter = new XamlPageFooter(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templateNamespace, "PageFooter")
            };

            // A null BankName falls back to "number - name", for example "1200 - Hausbank". A
            // missing bank account yields " - " and a null IBAN. A blank but non-null BankName
            // trims to an empty string and is kept.
            var reportItems = results.Select(x => new ReportItemModel
            {
                BankName = x.MandantBankAccount?.BankName?.Trim() ??
                           $"{x.MandantBankAccount?.KontoNumber} - {x.MandantBankAccount?.KontoName?.Trim()}",
                Iban = x.MandantBankAccount?.InternationalBankAccountNumber,
                Amount = x.TransactionFile.TransactionItems.Sum(y => y.NettoPaymentAmount),
                Transactions = x.TransactionFile.TransactionItems.Count,
                FilePath = x.TransactionFile.XmlFileExportPath,
            }).ToList();

            var tableSection = new XamlTableReportSection<ReportItemModel>(report)
            {
                EmptyDataText = "Keine Daten vorhanden",
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templateNamespace, "TableSection"),
                PageBreakAfter = true,
                DataItems = reportItems
            };

            report.Sections.Add(tableSection);

            var parser = new DataKeyValueParseProvider();

            parser.SetValue("MandantName", mandantName);
            parser.SetValue("PaymentTypeName", Sepa.SepaPaymentTypeExtension.ToText(paymentType));

            // These values are registered on the report itself, so every page and section sees the
            // same mandant and payment type.
            report.RegisterValueParseProvider(parser);

            return report;
        }
    }
}
