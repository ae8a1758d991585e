/*
 * Bundles payment items into SEPA transaction items so that a payee's credit notes are netted
 * against their invoices. Items are sorted by amount and grouped per target number, target and
 * IBAN (plus the mandate reference when one is required). Each group is drained by repeated calls
 * to CreatePaymentItem. Each call picks a seed item, then alternately absorbs credit notes while
 * the running amount stays above zero and adds invoices from the largest down, until the
 * transaction item refuses more or the group is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Payments.Sepa
{
    internal sealed class SepaPaymentItemMergeCreator : ISepaPaymentItemCreator
    {
        public IList<SepaPaymentTransactionItem> Generate(IList<IPaymentItem> items, bool requireSepaMandat = true, bool negateAmount = false)
        {
            // The amount sort runs before grouping, and GroupBy keeps source order inside a group,
            // so each group list is ascending by NettoPaymentAmount; the seed choice relies on
            // this. Target numbers are upper-cased and left-padded to 20 with '0', so "a12" and
            // "A12" share a group.
            var orderedGroups = items.OrderBy(item => item.NettoPaymentAmount).GroupBy(item => new
            {
                Target = item.Target.Number.ToUpper().PadLeft(20, '0'),
                Bankverbindung = item.Target,
                MandatsNummer = GetBankverbindungGroupingKey(item.TargetTransferAccount as IPaymentTransferBankAccount, item.SepaMandat, requireSepaMandat)
            }).OrderBy(grouped => grouped.Key.MandatsNummer).Select(grouped => grouped.ToList());

            var result = new List<SepaPaymentTransactionItem>();
            foreach (var targetItemsSameBankverbindung in orderedGroups)
            {
                /*
                 * Solange die Einzeltransaktionen füllen, bis sie komplett aufgebraucht ist.
                 */

                while (targetItemsSameBankverbindung.Count > 0)
                {
                    // Every call removes at least its seed from the group list, so this loop ends
                    // once all items are placed.
                    var paymentItemTransaktions = CreatePaymentItem(targetItemsSameBankverbindung, requireSepaMandat: requireSepaMandat, negateAmount: negateAmount);
                    result.Add(paymentItemTransaktions);
                }
            }
            return result;
        }

        private static string GetBankverbindungGroupingKey(IPaymentTransferBankAccount bv, ISepaMandat mandat, bool requireSepaMandat)
        {
            // Wir erstellen den Gruppierungsschlüssel wie folgt:
            //  - IBAN-Nummer des Zielkontos
            //  - der Mandatsnummer, wenn das Flag RequireSepaMandat gesetzt ist.
            if (!requireSepaMandat)
            {
                return bv.InternationalBankAccountNumber?.ToUpperInvariant().Trim();
            }

            // The IBAN is upper-cased and the mandate reference lower-cased, both trimmed and
            // joined by an underscore, so case or spacing differences do not split a group.
            return $"{bv.InternationalBankAccountNumber?.ToUpperInvariant().Trim()}_{mandat.MandatsReferenz?.ToLowerInvariant().Trim()}";
        }

        private static SepaPaymentTransactionItem CreatePaymentItem(IList<IPaymentItem> items, bool requireSepaMandat, bool negateAmount)
        {
            // Without negation the seed is the last item, which is the largest; with negation it
            // is the first, the most negative. Credit notes are then the items with the other
            // sign: at or below zero for debits, at or above zero when negating.
            SepaPaymentTransactionItem paymentItemName = new SepaPaymentTransactionItem(GetItemFromListAndRemoveIt(items, lastOne: !negateAmount), requireSepaMandat, negateAmount);
            // Wir holen zuerst alle Positionen, die im Falle von Überweisungen nicht negativ und im Falle von Lastschriften nicht größer 0 sind.
            // Diese sortieren wir aufsteigend nach dem Betrag.
            var creditNotes = items.Where(x => negateAmount ? x.NettoPaymentAmount >= 0 : x.NettoPaymentAmount <= 0).OrderBy(x => Math.Abs(x.NettoPaymentAmount)).ToList();
            var invoices = items.Where(x => negateAmount ? x.NettoPaymentAmount < 0 : x.NettoPaymentAmount > 0).OrderBy(x => Math.Abs(x.NettoPaymentAmount)).ToList();

            if (!CanAddMoreAfterTryToAssignCreditNotes(paymentItemName, items, creditNotes, negateAmount))
            {
                return paymentItemName;
            }

            // Walking backwards over the ascending list adds the largest invoice first; credit
            // notes get another try before and after each invoice, since a higher running amount
            // may absorb notes skipped earlier.
            for (var idx = invoices.Count - 1; idx >= 0; idx--)
            {
                if (!CanAddMoreAfterTryToAssignCreditNotes(paymentItemName, items, creditNotes, negateAmount))
                {
                    return paymentItemName;
                }

                var p = invoices[idx];
                if (!paymentItemName.CanAddFurtherItem(p))
                {
                    return paymentItemName;
                }

                paymentItemName.Add(p);
                items.Remove(p);
                invoices.RemoveAt(idx);

                if (!CanAddMoreAfterTryToAssignCreditNotes(paymentItemName, items, creditNotes, negateAmount))
                {
                    return paymentItemName;
                }
            }

            return paymentItemName;
        }

        /// <summary>
        /// Returns false only when CanAddFurtherItem refuses a note; otherwise true, because a pass
        /// that adds nothing must have skipped every remaining note and set the flag.
        /// </summary>
        private static bool CanAddMoreAfterTryToAssignCreditNotes(SepaPaymentTransactionItem paymentTransactionItem, IList<IPaymentItem> items, IList<IPaymentItem> negative, bool negateAmount)
        {

            while (negative.Count > 0)
            {
                /*
                 * Wir brauchen den Original-Zähler, da dieser sich bei jedem positiven Lauf ändern muss diesen aber später abfragen müssen.
                 */
                var transactionCountBeforeLoop = negative.Count;

                /*
                 * Mit diesem Flag merken wir uns, ob eine Gutschrift übersprungen wurde, weil die Summe sonst nicht mehr positiv wäre.
                 */
                var mustAssignNegativeItem = false;
                for (var idx = negative.Count - 1; idx >= 0; idx--)
                {
                    var n = negative[idx];

                    /*
                     * Wir müssen sicherstellen, dass die Zwischensumme positiv bleibt.
                     */
                    var nextTotal = paymentTransactionItem.NettoPaymentAmount + (negateAmount ? -n.NettoPaymentAmount : n.NettoPaymentAmount);
                    // Example for a debit: current amount 100 with note -120 gives -20, so the
                    // note is skipped; note -50 gives 50 and is taken.
                    if (nextTotal <= 0)
                    {
                        mustAssignNegativeItem = true;
                        continue;
                    }

                    /*
                     * Wir prüfen, ob die Transaktion weitere Positionen aufnehmen kann.
                     */
                    if (!paymentTransactionItem.CanAddFurtherItem(n))
                    {
                        return false;
                    }

                    paymentTransactionItem.Add(n);
                    items.Remove(n);
                    negative.RemoveAt(idx);
                }

                // Another pass runs only if this one placed a note; an unchanged count means all
                // remaining notes wait for a larger amount.
                if (transactionCountBeforeLoop == negative.Count)
                {
                    return mustAssignNegativeItem;
                }
            }
            return true;
        }

        private static IPaymentItem GetItemFromListAndRemoveIt(IList<IPaymentItem> items, bool lastOne)
        {
            var index = lastOne ? items.Count - 1 : 0;
            IPaymentItem item = items[index];
            items.RemoveAt(index);
            return item;
        }
    }
}
