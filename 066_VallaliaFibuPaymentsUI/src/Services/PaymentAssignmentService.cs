/*
 * Assigns a paying bank account, the gross payment amount, discount (Skonto) data and, depending
 * on the configured behavior, a custom execution date to payment preview items, and removes
 * assignments that break selected rules. Each public list method first loads booking summaries
 * through PaymentEditService.PrepareForEdit and then runs a per-item check. AssignIfPayable picks
 * items that would be late if they waited for the next run, AssignIfDiscountable picks items whose
 * discount would be lost by waiting, and AssignPaymentInformation assigns every item. All of these
 * paths end in the protected AssignPaymentInformation, which skips items that are already
 * assigned. The static RemoveInvalidPaymentAssignments works on a list of its own and returns
 * counts of removed items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Math;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Linq;

namespace Vallalia.Fibu.Payments.UI.Services
{
    public class PaymentAssignmentService
    {
        /// <summary>
        /// Settings fixed for the lifetime of the service; every assignment call uses the same
        /// account, run dates, behavior and discount grace days.
        /// </summary>
        private readonly IPaymentMandantTransferAccount _bankAccount;
        private readonly DateTime _executionDate;
        private readonly DateTime? _nextExecutionDate;
        private readonly PaymentAssignmentExecutionDateBehavior _executionDateBehavior;
        private readonly int _extendedDiscountPeriodInDays;

        private readonly PaymentEditService _editService;

        public PaymentAssignmentService(long mandantId,
            IPaymentMandantTransferAccount bankAccount,
            DateTime executionDate,
            DateTime? nextExecutionDate,
            PaymentAssignmentExecutionDateBehavior executionDateBehavior,
            int extendedDiscountPeriodInDays)
        {
            // Only the date part is compared, so today is accepted whatever the time of day.
            if (executionDate.Date < DateTime.Today)
                throw new ArgumentException("Das Ausführdatum darf nicht in der Vergangenheit liegen.", nameof(executionDate));

            if (nextExecutionDate.HasValue)
            {
                // An equal next date passes; only an earlier one is rejected.
                if (nextExecutionDate < executionDate)
                    throw new ArgumentException("Das folgende Ausführungsdatum muss nach dem aktuellen Ausführungsdatum liegen.", nameof(nextExecutionDate));
            }

            if (executionDateBehavior == PaymentAssignmentExecutionDateBehavior.None)
                throw new ArgumentException("Das Verhalten für das Setzen des Ausführdatums muss definiert sein", nameof(executionDateBehavior));

            _bankAccount = bankAccount ?? throw new ArgumentNullException(nameof(bankAccount));
            _executionDate = executionDate;
            _nextExecutionDate = nextExecutionDate;
            _executionDateBehavior = executionDateBehavior;
            _extendedDiscountPeriodInDays = extendedDiscountPeriodInDays;

            // The edit service is bound to the same mandant for all loads.
            _editService = new PaymentEditService(mandantId);
        }

        public void AssignPaymentInformation(IList<PaymentPreviewDataItem> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            // An empty list returns without querying the repository.
            if (items.Count == 0) return;

            // Booking summaries are loaded for all items in one batch before any item is assigned.
            _editService.PrepareForEdit(items);
            foreach (var item in items)
                AssignPaymentInformation(item);
        }

        protected void AssignPaymentInformation(PaymentPreviewDataItem item)
        {
            // Already assigned items keep their values, so repeated runs do not overwrite manual
            // edits.
            if (item.IsAssigned) return;

            item.PayingBankAccount = _bankAccount;
            // Payment starts at the full open amount; the discount is recorded separately below.
            item.BruttoPaymentAmount = item.RemainingAmount;

            // This must run before the date logic, because hasDiscountPercentage reads the
            // DiscountPercentage that SetSkontoInformations may set.
            this.SetSkontoInformations(item);
            if (_executionDateBehavior == PaymentAssignmentExecutionDateBehavior.None || _executionDateBehavior == PaymentAssignmentExecutionDateBehavior.Ueberweisung)
                return;

            // A null percentage makes the lifted comparison false. Example: 2 gives true; null or
            // 0 gives false. An amount-only discount (SkontoMaxBetrag) counts as no discount here.
            bool hasDiscountPercentage = item.DiscountPercentage > 0 && item.DiscountPercentage != null;

            // For example, with a run on the 10th and a paying date of the 15th, an item without a
            // percentage discount is postponed to the 15th.
            if (!hasDiscountPercentage && item.PayingDate > _executionDate)
                item.CustomExecutionDate = item.PayingDate;

            switch (_executionDateBehavior)
            {
                case PaymentAssignmentExecutionDateBehavior.Lastschrift:
                    break;

                case PaymentAssignmentExecutionDateBehavior.UeberweisungLiquidityOptimized:
                    {
                        // A payment plan date takes precedence over the date derived from the
                        // item's discount terms.
                        var discountDate = item.Zahlplandatum ?? item.GetDiscountDate(_executionDate);
                        // Pays as late as the discount still allows. Example: run on the 10th and
                        // discount date the 14th gives an execution date of the 14th.
                        if (hasDiscountPercentage && discountDate > _executionDate)
                            item.CustomExecutionDate = discountDate;

                        break;
                    }
            }
        }

        private void SetSkontoInformations(PaymentPreviewDataItem item)
        {
            // With IgnoreSkonto nothing is set, and the existing discount is not spread to the
            // details either.
            if (item.OposBeleg.IgnoreSkonto)
                return;

            if (item.DiscountDate.HasValue)
            {
                // Grace days extend the discount date. Example: discount date the 10th with 3
                // grace days accepts runs up to the 13th, but not the 14th.
                if (_executionDate <= item.DiscountDate.Value.AddDays(_extendedDiscountPeriodInDays))
                {
                    // A fixed maximum amount wins over a percentage; the percentage is used only
                    // when no amount is set.
                    if (item.OposBeleg.SkontoMaxBetrag != decimal.Zero)
                    {
                        // by explicit SkontoMaxBetrag Skonto should be calculated as amount in any case
                        item.DiscountAmount = Math.Round(item.OposBeleg.SkontoMaxBetrag, 2);
                    }
                    else if (item.OposBeleg.SkontoInProzent != decimal.Zero)
                    {
                        item.DiscountPercentage = item.OposBeleg.SkontoInProzent;
                    }
                }
            }

            if (!item.DiscountDate.HasValue)
            {
                if (item.DiscountPercentage.GetValueOrDefault() == decimal.Zero)
                {
                    // Without an explicit discount date, the percentage comes from the item's own
                    // terms for the run date moved back by the grace days, and only if no
                    // percentage is set yet.
                    item.DiscountPercentage = item.GetDiscountPercentage(_executionDate.AddDays(-_extendedDiscountPeriodInDays));
                }
            }

            this.SettingSkontoToDetails(item);
        }

        private void SettingSkontoToDetails(PaymentPreviewDataItem item)
        {
            // A missing discount amount is distributed as 0, clearing the detail amounts.
            decimal discountAmount = item.DiscountAmount.GetValueOrDefault();
            // A single detail takes the whole amount directly, without splitting or rounding.
            if (item.DetailedPaymentItems.Count == 1)
            {
                item.DetailedPaymentItems[0].DiscountAmount = discountAmount;
                return;
            }

            // Each detail registers its Betrag together with a callback that writes back its
            // share; CalcAndSetValues then divides the total, passing 2 as the rounding argument.
            ValueSplitter calculator = new ValueSplitter();
            item.DetailedPaymentItems.ForEach(x =>
            {
                calculator.AddPartialValue(x.Betrag, y =>
                {
                    x.DiscountAmount = y;
                });
            });

            calculator.CalcAndSetValues(discountAmount, 2);
        }

        public void AssignIfDiscountable(IList<PaymentPreviewDataItem> items)
        {
            if (items.Count == 0) return;

            _editService.PrepareForEdit(items);
            foreach (var item in items)
                AssignIfDiscountable(item);
        }

        protected void AssignIfDiscountable(PaymentPreviewDataItem item)
        {
            if (item.IsAssigned) return;
            // Items that ignore Skonto are never assigned by this check.
            if (item.OposBeleg.IgnoreSkonto) return;

            //Example: Date= 21.09.2018, Due = 21.09.2018 => belegDate >= executionDate => continue
            if (item.BelegDate >= _executionDate)
                return; //if item is possible to pay like this, no need to check discounts. 

            // A payment plan date on or after the next run (or this run, if there is no next run)
            // means the item can wait.
            if (item.Zahlplandatum != null && item.Zahlplandatum >= (_nextExecutionDate ?? _executionDate))
                return;

            // The discount is still valid at this run once grace days are added.
            if (item.DiscountDate != null && item.DiscountDate.Value.AddDays(_extendedDiscountPeriodInDays) >= _executionDate)
            {
                // Assigns only if a discount exists and waiting for the next run would pass the
                // discount date.
                if ((item.OposBeleg.SkontoInProzent > 0M || item.OposBeleg.SkontoMaxBetrag != 0M)
                    && (_nextExecutionDate == null || item.DiscountDate < _nextExecutionDate))
                {
                    this.AssignPaymentInformation(item);
                    return;
                }
            }

            // Items with an explicit discount date that did not qualify above are not checked
            // against the percentage terms.
            if (item.DiscountDate != null)
                return;

            decimal discountPercentage = item.GetDiscountPercentage(_executionDate.AddDays(-_extendedDiscountPeriodInDays));
            if (_nextExecutionDate != null)
            {
                decimal nextDiscountPercentage = item.GetDiscountPercentage(_nextExecutionDate.Value);
                // Assigns only if the discount is positive now and shrinks by the next run.
                // Example: 3% now and 2% later assigns; 3% both times waits.
                if (discountPercentage > 0M && nextDiscountPercentage < discountPercentage)
                {
                    this.AssignPaymentInformation(item);
                    return;
                }
            }
            else
            {
                if (discountPercentage > 0)
                    this.AssignPaymentInformation(item);
            }
        }

        public void AssignIfPayable(IList<PaymentPreviewDataItem> items, bool includeDiscountable = false)
        {
            if (items.Count == 0) return;

            _editService.PrepareForEdit(items);
            foreach (var item in items)
                AssignIfPayable(item, includeDiscountable);
        }

        protected void AssignIfPayable(PaymentPreviewDataItem item, bool includeDiscountable = false)
        {
            // The discount check runs first; if it assigns the item, the IsAssigned check below
            // stops further processing.
            if (includeDiscountable)
                this.AssignIfDiscountable(item);

            if (item.IsAssigned) return;

            if (item.BelegDate >= _executionDate)
                return;

            if (item.Zahlplandatum != null && item.Zahlplandatum >= (_nextExecutionDate ?? _executionDate))
                return;

            if (_nextExecutionDate != null)
            {
                // With a next run, the item is assigned if its paying date is strictly before that
                // run. Example: paying date the 12th and next run the 15th assigns. Without a next
                // run, the item must be due by this run.
                if (_nextExecutionDate > item.PayingDate)
                    this.AssignPaymentInformation(item);
            }
            else if (_executionDate >= item.PayingDate)
                this.AssignPaymentInformation(item);
        }

        /// <summary>
        /// Rule flags are applied in order: NoOffsetting, then OnlyPositiveValue, then
        /// OnlyPositiveKontoSaldo, and each step sees only items still assigned. Item1 counts
        /// removed items with a negative open amount and Item2 those with a positive one; removed
        /// items with a zero amount are not counted.
        /// </summary>
        public static Tuple<int, int> RemoveInvalidPaymentAssignments(SepaPaymentType type, InvalidPaymentRules rules, IList<PaymentPreviewDataItem> payableItems)
        {
            int countCn = 0;
            int countPy = 0;

            // CreditNote + remaining amount < 0 -> remove assignment
            if ((rules & InvalidPaymentRules.NoOffsetting) != InvalidPaymentRules.None)
            {
                // das RemovePaymentInformation sollte eigentlich nicht mehr notwendig sein, da sobald die
                // noOffsetting Funktion greift, durch das die Assignment der bestehenden gar nicht zustande kommen sollte

                // Wennt tragdem es Eine Assignment gibt wo der Offene Betrag < 0 ist, greift die Funktion.
                payableItems.ForEach(
                    x =>
                    {
                        // Only assigned items with a negative open amount are removed here, so
                        // every removal counts as a credit note.
                        if (x.RemainingAmount >= 0M || !x.IsAssigned) return;

                        x.RemovePaymentInformation();
                        countCn++;
                    });
            }

            // Ueberweisung + Assigned Sum <= 0 -> alle positiven Assignments entfernen
            // Lastschrift + Assigned Sum >= 0 -> alle negativen Assignments entferne
            if ((rules & InvalidPaymentRules.OnlyPositiveValue) != InvalidPaymentRules.None)
            {
                // Items are grouped by OposId, and each group's sum covers only the
                // NettoPaymentAmount of its assigned items, with null taken as 0.
                var groupedUp =
                        payableItems.GroupBy(x => x.OposId,
                            (index, y) =>
                                new
                                {
                                    AssignedSum = y.Where(z => z.IsAssigned).Sum(z => z.NettoPaymentAmount.GetValueOrDefault()),
                                    Items = y.ToList()
                                });

                // For CreditTransferEbicsSct, groups with a sum of zero or more are selected; for
                // other types, groups with zero or less. Every assigned item in a selected group
                // is then removed.
                groupedUp = type == SepaPaymentType.CreditTransferEbicsSct
                        ? groupedUp.Where(x => x.AssignedSum >= 0M)
                        : groupedUp.Where(x => x.AssignedSum <= 0M);

                groupedUp.ForEach(x =>
                {
                    x.Items.Where(y => y.IsAssigned).ForEach(y =>
                    {
                        y.RemovePaymentInformation();

                        var remaining = y.RemainingAmount;
                        if (remaining < 0M) { countCn++; return; }
                        if (0M < remaining) { countPy++; return; }
                    });
                });
            }

            // Alle negativ konten saldos und alle gutschriften entfernen bei Überweisung
            // Alle positiv saldos werden entfernt bei Lastschriften
            // OffenePos. Daten und Ein OffenePos Konto Datensatz sind pro Mandant/Person oder Fremd_Person_Debitor_Kreditor gleich
            // Es braucht nur filtern nach AccountSaldo aber keine Werte addieren

            if ((rules & InvalidPaymentRules.OnlyPositiveKontoSaldo) != InvalidPaymentRules.None)
                payableItems.ForEach(x =>
                {
                    // For CreditTransferEbicsSct, assigned items whose account saldo is positive
                    // are removed; for other types, those whose saldo is negative. A saldo of 0
                    // always keeps the item.
                    if (!x.IsAssigned) return;
                    if (type == SepaPaymentType.CreditTransferEbicsSct && x.OposKonto.OposSaldo <= 0) return;
                    if (type != SepaPaymentType.CreditTransferEbicsSct && x.OposKonto.OposSaldo >= 0) return;

                    x.RemovePaymentInformation();

                    var remaining = x.RemainingAmount;
                    if (remaining < 0M) { countCn++; return; }
                    if (0M < remaining) { countPy++; return; }
                });

            return new Tuple<int, int>(countCn, countPy);
        }
    }
}
