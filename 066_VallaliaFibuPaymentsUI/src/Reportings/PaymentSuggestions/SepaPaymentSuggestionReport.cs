/*
 * Builds the printable payment suggestion list. Its header, footer and grouped table section are
 * loaded from XAML print templates in this assembly. It registers the mandant name, payment type
 * text and execution date as lookup values for the report. Payment preview items are grouped by
 * their sortable OPOS number, and each group runs its own Sort. The groups are ordered by that
 * key. Each row carries a tax key text resolved from the given Steuerschluessel list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Reporting;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.Reportings.PaymentSuggestions
{
    internal class SepaPaymentSuggestionReport
    {
        public static XamlReport CreateReport(string mandantName, SepaPaymentType paymentType, DateTime executionDate,
            IList<PaymentPreviewDataItem> items, IList<Steuerschluessel> stss)
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Templates are looked up under the assembly's own name plus this suffix. An assembly
            // named A therefore needs a resource namespace of
            // A.Reportings.PaymentSuggestions.Templates.
            var templatesNamespace = assembly.GetName().Name + ".Reportings.PaymentSuggestions.Templates";

            var report = new XamlReport
            {
                ReportName = "Zahlungsvorschlagsliste",
                CreatorName = null,
                AllowEmptyCreation = true,
            };

            // Header
            var header = new XamlPageHeader(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templatesNamespace, "PageHeader"),
            };
            report.PageHeader = header;

            // Footer
            var footer = new XamlPageFooter(report)
            {
                XamlContentTemplate = XamlTemplateLoader.GetXamlPrintTemplate(assembly, templatesNamespace, "PageFooter"),
            };
            report.PageFooter = footer;

            // Table Section
            var tableSection = new XamlTableGroupedReportSection<ReportGroupModel, ReportItemModel>(report)
            {
                EmptyDataText = "Keine Daten vorhanden",
                XamlContentTemplate =
                    XamlTemplateLoader.GetXamlPrintTemplate(assembly, templatesNamespace, "TableSection"),
                PageBreakAfter = true,
                DataItems = GetDataItems(items, stss),
            };

            // Register lexicon.
            var valueParseProvider = new DataKeyValueParseProvider();
            valueParseProvider.SetValue("MandantName", mandantName);
            valueParseProvider.SetValue("PaymentTypeName", paymentType.ToText());
            valueParseProvider.SetValue("ExecutionDate", executionDate);

            // The provider is filled before registration, so the report receives all three values
            // at once.
            report.RegisterValueParseProvider(valueParseProvider);

            // Compose report.
            report.Sections.Add(tableSection);
            return report;
        }

        private static List<ReportGroupModel> GetDataItems(IEnumerable<PaymentPreviewDataItem> items, IList<Steuerschluessel> stss)
        {
            var groups = new Dictionary<string, ReportGroupModel>();
            foreach (var paymentItem in items)
            {
                // TryGetValue leaves group null for an unseen key. The first item with that
                // sortable number creates the group and fixes its OposNumber and OposName. Later
                // items with the same key join it unchanged.
                groups.TryGetValue(paymentItem.OposSortableNumber, out var group);
                if (group == null)
                {
                    groups.Add(paymentItem.OposSortableNumber, group = new ReportGroupModel
                    {
                        OposNumber = paymentItem.OposNumber,
                        OposName = paymentItem.OposName,
                    });
                }

                group.Items.Add(new ReportItemModel
                {
                    Belegnummer = paymentItem.BelegNumber,
                    Rechnungsdatum = paymentItem.BelegDate,
                    Faelligkeitsdatum = paymentItem.PayingDate,
                    Betrag = paymentItem.BruttoPaymentAmount.GetValueOrDefault(),
                    BetragSkonto = paymentItem.DiscountAmount.GetValueOrDefault(),
                    BetragZahlung = paymentItem.NettoPaymentAmount.GetValueOrDefault(),
                    Steuerschluessel = GetSteuerschluessel(paymentItem, stss)
                });
            }

            // Sort runs only after every item has been added, so it sees each complete group.
            groups.Values.ForEach(x => x.Sort());

            // Groups are ordered by the sortable number string, not by OposNumber. For example,
            // key "10" comes before "9".
            return groups.OrderBy(x => x.Key).Select(x => x.Value).ToList();
        }

        private static string GetSteuerschluessel(PaymentPreviewDataItem item, IEnumerable<Steuerschluessel> stss)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            // If the detailed items use more than one tax key id, the row shows "*" instead of a
            // number.
            var distinctCount = item.DetailedPaymentItems.Select(x => x.SteuerschluesselId).Distinct().Count();
            if (distinctCount > 1)
            {
                return "*";
            }

            // With a single id, the matching Steuerschluessel number is formatted without
            // decimals, so 5 becomes "5". No match yields null, and two matches make
            // SingleOrDefault throw.
            return stss.Where(x => x.Id == item.DetailedPaymentItems[0].SteuerschluesselId)
                .Select(x => x.Nummer.ToString("F0"))
                .SingleOrDefault();
        }
    }
}
