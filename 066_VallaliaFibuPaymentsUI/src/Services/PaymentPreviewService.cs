/*
 * Loads preview data for SEPA payments and fills in alternative bank details and mandates on
 * preview items. LoadPaymentPreview loads the preview XML and picks the node for the payment type.
 * It then maps that node onto the items and hands unbooked matches to PaymentEditService.
 * LoadRequiredDataForPayment resolves alternative bank connection and mandate ids in batches
 * through one bank repository. It reports whether any item still flags data as missing. Both use
 * repositories through ServiceBase and dispose them when they are done.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments.UI.Model;
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Fibu.Payments.UI.Utils;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Services
{
    internal sealed class PaymentPreviewService : ServiceBase
    {
        private readonly long _mandantId;

        public PaymentPreviewService(long mandantId)
        {
            this._mandantId = mandantId;
        }

        public void LoadPaymentPreview(SepaPaymentType type,
            IList<PaymentPreviewDataItem> items,
            IList<IPaymentMandantTransferAccount> bankAccounts)
        {
            System.Xml.Linq.XDocument xml;
            using (var repo = ResolveRepository<ISepaPaymentRepository>())
            {
                // The repository is disposed right after the XML is loaded, and all later steps
                // work only on the in-memory document.
                xml = repo.LoadPaymentPreviewXml(_mandantId, type, items);
            }

            var node = xml != null
                ? PaymentPreviewSynchronizeItems.GetNodeByPaymentType(xml, type, false)
                : null;

            // Without XML or a node for this type, the items are returned untouched and no edit
            // preparation happens.
            if (node == null)
            {
                return;
            }

            var previewExportItems = PaymentPreviewExportItem.LoadFromXml(node, _mandantId, type);
            PaymentPreviewExportItem.AssignToDataItems(items, previewExportItems, bankAccounts);

            // This inner join keeps only items that have a parsed export item with the same
            // OposBelegId, and only those without postings. An item matched by two export items
            // appears twice. The query is deferred and runs when PrepareForEdit enumerates it.
            var modelItems = items
                .Join(previewExportItems, item => item.OposBelegId, import => import.OposBelegId, 
                    (item, import) => new { item, import })
                .Where(a => a.item.OposBelegBuchungen.Count == 0)
                .Select(a => a.item);

            var service = new PaymentEditService(_mandantId);
            service.PrepareForEdit(modelItems, false);
        }

        /// <summary>
        /// Wraps a single item in a list so that it takes the same batch path.
        /// </summary>
        public static bool LoadRequiredDataForPayment(SepaPaymentType type, PaymentPreviewDataItem item)
        {
            return LoadRequiredDataForPayment(type, new List<PaymentPreviewDataItem> { item});
        }

        /// <summary>
        /// Returns true only if, after loading, no item still reports a required bank connection.
        /// For direct debit types, no item may still report a required mandate either.
        /// </summary>
        public static bool LoadRequiredDataForPayment(SepaPaymentType type, IList<PaymentPreviewDataItem> items)
        {
            //Lade die eventuellen alternativen Bankverbindungen
            using (var repo = ResolveRepository<IBankRepository>())
            {
                // A null id compares as not greater than 0 and is filtered out, so .Value cannot
                // throw here.
                List<long> bankverbindungIds = items
                    .Where(x => x.IsLoadingAlternativeBankverbindungRequired &&
                                x.AlternativeBankverbindungId > 0)
                    .Select(x => x.AlternativeBankverbindungId.Value)
                    .ToList();

                if (bankverbindungIds.Count > 0)
                {
                    // The lookup is keyed by id. Ids that come back missing are only traced, and
                    // SelectedBankverbindung keeps its previous value.
                    var result = repo.GetBankverbindungen(bankverbindungIds);

                    foreach (var item in items.Where(x => x.IsLoadingAlternativeBankverbindungRequired))
                    {
                        long bankverbindungId = item.AlternativeBankverbindungId.GetValueOrDefault();

                        if (bankverbindungId > 0)
                        {
                            if (result.ContainsKey(bankverbindungId))
                            {
                                item.SelectedBankverbindung = result[bankverbindungId];
                            }
                            else
                            {
                                Trace.TraceInformation("{0}.{1}: Alternative Bankverbindung mit der Id {2} konnte nicht geladen werden.",
                                    nameof(PaymentPreviewService),
                                    nameof(LoadRequiredDataForPayment),
                                    bankverbindungId);
                            }
                        }
                    }
                }

                //Load the alternative sepa mandates if required
                bool loadSepaMandat = false;
                // Only the two direct debit types use mandates. Every other type takes the else
                // branch.
                if (type == SepaPaymentType.DirectDebitEbicsCore || type == SepaPaymentType.DirectDebitEbicsB2b)
                {
                    loadSepaMandat = true;

                    List<long> sepaMandateIds= items
                        .Where(x => x.IsLoadingAlternativeSepaMandatRequired && x.AlternativeSepaMandatId > 0)
                        .Select(x => x.AlternativeSepaMandatId.Value)
                        .ToList();

                    if (sepaMandateIds.Count != 0)
                    {
                        // Missing mandates are handled the same way as missing bank connections:
                        // they are traced and the selection is left unchanged.
                        var result = repo.GetSepaMandate(sepaMandateIds);

                        foreach (var item in items.Where(x => x.IsLoadingAlternativeSepaMandatRequired))
                        {
                            long sepaMandatId = item.AlternativeSepaMandatId.GetValueOrDefault();
                            if (sepaMandatId > 0)
                            {
                                if (result.ContainsKey(sepaMandatId))
                                {
                                    item.SelectedSepaMandat = result[sepaMandatId];
                                }
                                else
                                {
                                    Trace.TraceInformation("{0}.{1}: Alternatives Sepa-Mandat mit der Id {2} konnte nicht geladen werden.",
                                        nameof(PaymentPreviewService),
                                        nameof(LoadRequiredDataForPayment),
                                        sepaMandatId);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Remove all loaded sepa mandates from payments that are not collecting or prenotification payments
                    foreach (var item in items.Where(x => x.AlternativeSepaMandatId != null))
                    {
                        // For example, a credit transfer item with a mandate id ends up with null,
                        // so its stale mandate cannot be carried into the payment.
                        item.AlternativeSepaMandatId = null;
                    }
                }

                // For non direct debit types, loadSepaMandat stays false and the mandate flags do
                // not affect the result.
                return items.All(x => !x.IsLoadingAlternativeBankverbindungRequired) &&
                       (!loadSepaMandat ||
                        items.All(x => !x.IsLoadingAlternativeSepaMandatRequired));
            }
        }
    }
}
