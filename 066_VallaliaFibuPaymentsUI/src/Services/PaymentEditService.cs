/*
 * Loads booking summaries from the repository for payment preview items that have none yet, all in
 * one query per call. It then optionally resets their payment details, restoring the tax key where
 * a single detail remains.
 */
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Payments.UI.Services
{
    internal class PaymentEditService : ServiceBase
    {
        private readonly long _mandantId;

        public PaymentEditService(long mandantId)
        {
            _mandantId = mandantId;
        }

        public void PrepareForEdit(PaymentPreviewDataItem dataItem, bool resetPayments = true)
        {
            if (dataItem == null) return;
            // An item that already has bookings is left as it is.
            if (dataItem.OposBelegBuchungen.Count > 0) return;

            this.PrepareForEdit(new List<PaymentPreviewDataItem> { dataItem }, resetPayments);
        }

        public void PrepareForEdit(IEnumerable<PaymentPreviewDataItem> dataItems, bool resetPayments = true)
        {
            // Only items without bookings are loaded, so repeated calls neither reload nor reset
            // prepared items.
            List<PaymentPreviewDataItem> dataItemsToLoad = dataItems
                .Where(x => x.OposBelegBuchungen.Count == 0)
                .ToList();

            if (dataItemsToLoad.Count == 0) return;

            IDictionary<long, IList<OposBelegBuchungSummaryModel>> data;
            using (IOposBelegRepository repo = ResolveRepository<IOposBelegRepository>())
            {
                data = repo.GetOposBelegBookingSummary(_mandantId, dataItemsToLoad.Select(x => x.OposBelegId));
            }

            foreach (PaymentPreviewDataItem item in dataItemsToLoad)
            {
                // Items missing from the result stay unloaded and unchanged.
                if (data.ContainsKey(item.OposBelegId))
                {
                    item.OposBelegBuchungen.Clear();
                    item.OposBelegBuchungen.AddRange(data[item.OposBelegId]);

                    // Details are rebuilt when a reset is requested, or when the item has no
                    // custom layout.
                    if (resetPayments || !item.UseCustomPaymentLayout)
                    {
                        long? steuerschluesselId = item.SteuerschluesselId;

                        item.ResetPaymentDetails();

                        // The tax key captured before the reset is put back only without a forced
                        // reset and with exactly one detail.
                        if (!resetPayments && item.DetailedPaymentItems.Count == 1 && steuerschluesselId.HasValue)
                        {
                            item.SteuerschluesselId = steuerschluesselId;
                            item.DetailedPaymentItems.ForEach(x => x.SteuerschluesselId = item.SteuerschluesselId);
                        }
                    }
                }
            }
        }
    }
}
