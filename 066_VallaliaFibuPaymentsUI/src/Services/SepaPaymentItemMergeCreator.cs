/*
 * Merges payment preview items into SEPA transaction items, one group per OPOS account and bank
 * key. CreatePaymentItem starts a transaction with the group's largest amount. It then alternates
 * between absorbing credit notes through CanAddMoreAfterTryToAssignCreditNotes and adding the next
 * largest positive item. Both helpers remove what they take from the shared group list, which is
 * what ends the draining loop in Generate.
 */
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.UI.Models;
using DrariRia;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Payments.UI.Services
{
    class SepaPaymentItemMergeCreator : ISepaPaymentItemCreator
    {
        public IList<SepaPaymentTransactionItem> Generate(IList<PaymentPreviewDataItem> items, bool requireSepaMandat, bool negateAmount)
        {
            // Negated amounts are rejected before any grouping, so every merged transaction is
            // built with negateAmount false.
            if (negateAmount)
            {
                throw new SepaPaymentException("Das gesammelte Überweisen von Gutschriften wird nicht unterstützt.");
            }

            // GroupBy keeps source order, so each group stays sorted ascending by amount, with
            // null counted as zero; CreatePaymentItem takes its largest item from the end.
            var orderedList = items
                .OrderBy(item => item.NettoPaymentAmount.GetValueOrDefault())
                .GroupBy(item =>
                    new { 
                        OposKonto = item.OposKonto,
                        BankverbindungGroupingKey = GetBankverbindungGroupingKey(item.SelectedBankverbindung, item.SelectedSepaMandat, requireSepaMandat)
                    })
                .OrderBy(grouped => grouped.Key.OposKonto.SortableNumber)
                .Select(grouped => grouped.ToList());

            var toReturn = new List<SepaPaymentTransactionItem>();

            foreach (var sortedItems in orderedList)
            {
                // Each CreatePaymentItem call removes at least its first item, so this loop ends
                // once the group is empty.
                while (sortedItems.Count > 0)
                {
                    toReturn.Add(CreatePaymentItem(sortedItems, requireSepaMandat, false));
                }
            }

            return toReturn;
        }

        /// <summary>
        /// With a mandate required, items that share an IBAN but differ in mandate reference fall
        /// into separate groups; case and surrounding spaces are ignored in both parts.
        /// </summary>
        private string GetBankverbindungGroupingKey(Bankverbindung bv, SepaMandat mandat, bool requireSepaMandat)
        {
            if (!requireSepaMandat)
            {
                return bv.IBAN?.ToUpperInvariant().Trim();
            }
            else
            {
                return bv.IBAN?.ToUpperInvariant().Trim() + "_" + mandat.MandatsReferenz?.ToLowerInvariant().Trim();
            }
        }

        private static SepaPaymentTransactionItem CreatePaymentItem(IList<PaymentPreviewDataItem> items, bool requireSepaMandat, bool negateAmount)
        {
            // The last item has the group's largest amount, given the ascending order set up in
            // Generate.
            var paymentTransaction = new SepaPaymentTransactionItem(GetItemFromListAndRemoveIt(items, true), requireSepaMandat, negateAmount);

            var negativeItems = items.Where(x => x.NettoPaymentAmount <= 0.00M).ToList();
            var positiveItems = items.Where(x => x.NettoPaymentAmount > 0.00M).ToList();

            if (!CanAddMoreAfterTryToAssignCreditNotes(paymentTransaction, items, negativeItems))
            {
                return paymentTransaction;
            }

            // Positive items are walked from largest to smallest; the first one the transaction
            // refuses ends it, and credit notes are retried after each addition.
            for (int i = positiveItems.Count - 1; i >= 0; i--)
            {
                if (!CanAddMoreAfterTryToAssignCreditNotes(paymentTransaction, items, negativeItems))
                {
                    return paymentTransaction;
                }

                var item = positiveItems[i];
                if (!paymentTransaction.CanAddFurtherItem(item))
                {
                    return paymentTransaction;
                }

                paymentTransaction.Add(item);
                items.Remove(item);
                positiveItems.RemoveAt(i);

                if (!CanAddMoreAfterTryToAssignCreditNotes(paymentTransaction, items, negativeItems))
                {
                    return paymentTransaction;
                }
            }

            return paymentTransaction;
        }

        /// <summary>
        /// Makes repeated passes over the credit notes, closest to zero first, taking each one that
        /// keeps the transaction amount above zero. Example: with amount 100 and notes stored as
        /// -80, -30, it checks -30 first (70 &gt; 0, taken), then -80 against the updated amount.
        /// Returns false once the transaction refuses an item. When a pass takes nothing, it
        /// returns whether notes were held back.
        /// </summary>
        private static bool CanAddMoreAfterTryToAssignCreditNotes(SepaPaymentTransactionItem paymentTransactionItem, IList<PaymentPreviewDataItem> items, IList<PaymentPreviewDataItem> negative)
        {
            while (negative.Count > 0)
            {
                var countBeforeIteration = negative.Count;

                var existsCheaperItem = false;
                for (int i = negative.Count - 1; i >= 0; i--)
                {
                    var item = negative[i];
                    if (paymentTransactionItem.NettoPaymentAmount + item.NettoPaymentAmount.GetValueOrDefault() <= 0.00M)
                    {
                        existsCheaperItem = true;
                        continue;
                    }

                    if (!paymentTransactionItem.CanAddFurtherItem(item))
                    {
                        return false;
                    }

                    paymentTransactionItem.Add(item);
                    items.Remove(item);
                    negative.RemoveAt(i);
                }

                if (countBeforeIteration == negative.Count)
                {
                    return existsCheaperItem;
                }
            }

            return true;
        }

        /// <summary>
        /// Throws on an empty list; callers only reach it with at least one item present.
        /// </summary>
        private static PaymentPreviewDataItem GetItemFromListAndRemoveIt(IList<PaymentPreviewDataItem> items, bool lastOne)
        {
            int indexToDelete = lastOne ? items.Count - 1 : 0;
            var toReturn = items[indexToDelete];
            items.RemoveAt(indexToDelete);
            return toReturn;
        }
    }
}
