/*
 * Builds the SEPA transaction protocol from embedded XAML templates. Each export result becomes
 * its own table section, holding one row per transaction item. Each section carries its own named
 * values for bank and file path, and a page break follows it. The provider calls this with a
 * single result, but any number of results yields that many sections.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Vallalia.Common.Reporting;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.UI.Reportings.SepaTransactions
{
    internal static class SepaTransactionReport
    {
        public static XamlReport CreateReport(string mandantName, SepaPaymentType paymentType, List<ISepaPaymentProcessResult> results)
        {
            var assembly = Assembly.GetExecutingAssembly();
            string templateNamespace = $"{assembly.GetName().Name}.Reportings.SepaTransactions.Templates";

            var report = new XamlReport
            {
                ReportName = "Protokoll der Sepa-Transaktionen",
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

            // Each result adds one section, so an empty list produces a report with only header
            // and footer.
            foreach (var result in results)
            {
                var reportItems = new List<ReportItemModel>();

                foreach (var item in result.TransactionFile.TransactionItems)
                {
                    reportItems.Add(new ReportItemModel
                    {
                        OposNumber = item.ReferenceItem.Target.Number,
                        OposName = item.ReferenceItem.Target.Name,
                        Iban = item.Bankverbindung.InternationalBankAccountNumber,
                        Bic = item.Bankverbindung.BankIdentifierCode,
                        Amount = item.NettoPaymentAmount,
                        DiscountedAmount = item.DiscountAmount == decimal.Zero ? null : (decimal?) item.DiscountAmount,
                        NoteToPayee = item.NoteToPayee
                    });
                }

                var tableSection = new XamlTableReportSection<ReportItemModel>(report)
                {
                    EmptyDataText = "Keine Daten vorhanden",
                    XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templateNamespace, "TableSection"),
                    PageBreakAfter = true,
                    DataItems = reportItems, 
                };

                // A new parser per section lets each section show its own bank and file path,
                // unlike the report-level values in the summary report.
                var parser = new DataKeyValueParseProvider();
                parser.SetValue("MandantName", mandantName);
                // As in the summary report, a null BankName becomes "KontoNumber - KontoName".
                // Here the transaction file's BankAccount is read without null checks.
                var bankName = result.TransactionFile.BankAccount.BankName?.Trim() ?? $"{result.TransactionFile.BankAccount.KontoNumber} - {result.TransactionFile.BankAccount.KontoName?.Trim()}";
                parser.SetValue("BankName", $"{bankName}, IBAN: {result.TransactionFile.BankAccount.InternationalBankAccountNumber}");

                parser.SetValue("PaymentTypeName", Sepa.SepaPaymentTypeExtension.ToText(paymentType));
                // The path comes from the result's SepaExportPath, not from the transaction file's
                // XmlFileExportPath.
                parser.SetValue("FilePath", result.SepaExportPath);

                tableSection.RegisterValueParseProvider(parser);

                report.Sections.Add(tableSection);
            }

            return report;
        }
    }
}
