/*
 * Checks one PaymentPreviewDataItem before payment and builds one comma-joined error text from
 * every rule it breaks, stored in Message through the base class. RefreshMessage starts from null
 * and calls AddMessage once for each failed rule, so an item that passes every check ends with a
 * null Message. The checks cover the paying bank account, the Bankverbindung and, for the two
 * direct-debit types, the SepaMandat. They then cover the account owner, the execution date
 * window, the split of the discount across DetailedPaymentItems, the tax-key and discount-account
 * rules, cost-object requirements, percentage ranges, amount totals and the Lastschriftart. The
 * Wirtschaftsjahr, payment type and _isSolmerexRequired flag are fixed at construction, and
 * DataItem must be set before RefreshMessage runs.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Models;
using DrariRia;
using PaymentPreviewDetailsItem = Vallalia.Data.Rechnungswesen.Models.PaymentPreviewDetailsItem;
using PaymentPreviewDataItem = Vallalia.Data.Rechnungswesen.Models.PaymentPreviewDataItem;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments.UI.Helpers;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal sealed class DataItemValidationError : PaymentValidationErrorBase<PaymentPreviewDataItem>
    {
        /// <summary>
        /// Supplies Versteuerungsart, VersteuerungAb, Kostenstellen and Kostentraeger, which decide
        /// which rules apply below.
        /// </summary>
        private readonly Stammdaten.Wirtschaftsjahr _wj;
        private readonly SepaPaymentType _paymentType;
        /// <summary>
        /// Enables the per-position Kostenstelle and Kostentraeger checks, but only together with
        /// the matching switch on _wj.
        /// </summary>
        private readonly bool _isSolmerexRequired;

        public DataItemValidationError(
            Action<IPaymentValidationError> revalidateAction,
            Stammdaten.Wirtschaftsjahr wj,
            SepaPaymentType paymentType,
            bool isSolmerexRequired) : base(revalidateAction)
        {
            // The Wirtschaftsjahr is read by several rules and by RequireSteuerschluessel, so a
            // null value is refused here and not left to fail later inside RefreshMessage.
            _wj = wj ?? throw new ArgumentNullException(nameof(wj));
            _paymentType = paymentType;
            _isSolmerexRequired = isSolmerexRequired;
        }

        public override string TypeName => "Beleg";

        /// <summary>
        /// This is true only when the OposKonto is a Sachkonto and the year uses Ist taxation, or
        /// uses SollIst taxation and today has reached VersteuerungAb. For example, under SollIst
        /// it is false on the day before VersteuerungAb and true from that day on. It reads
        /// DateTime.Today on each access, so its result can change between runs.
        /// </summary>
        private bool RequireSteuerschluessel => DataItem.OposKonto.KontoTyp ==KontenTypen.Sachkonto &&
                                                (_wj.Versteuerungsart == Versteuerungsart.Ist
                                                 || (_wj.Versteuerungsart == Versteuerungsart.SollIst
                                                     && DateTime.Today >= _wj.VersteuerungAb.Date));

        public override void RefreshMessage()
        {
            // This is the inclusive upper bound for both the header and the position discount
            // percentages.
            const int MAX_PERCENT = 100;

            // Null means no error so far, and AddMessage adds a separator only once this value is
            // non-null.
            string errorMessage = null;

            if (DataItem.PayingBankAccount == null)
                AddMessage(ref errorMessage, "Kein Bankkonto ausgewählt");

            // A pending load of the alternative bank connection is reported first, and a missing
            // SelectedBankverbindung counts only when no such load is pending.
            if (DataItem.IsLoadingAlternativeBankverbindungRequired)
                AddMessage(ref errorMessage, "FEHLER: Die alternative Bankverbindung muss vorab geladen werden");
            else if (DataItem.SelectedBankverbindung == null)
                AddMessage(ref errorMessage, "Es ist keine Bankverbindung für die Zahlung hinterlegt");

            // A SEPA mandate is required only for the two direct-debit types, and all other
            // payment types skip this block.
            switch (_paymentType)
            {
                case SepaPaymentType.DirectDebitEbicsCore:
                case SepaPaymentType.DirectDebitEbicsB2b:
                    if (DataItem.IsLoadingAlternativeSepaMandatRequired)
                        AddMessage(ref errorMessage, "FEHLER: Das alternative Sepamandat muss vorab geladen werden");
                    else if (DataItem.SelectedSepaMandat == null)
                        AddMessage(ref errorMessage, "Es ist kein SepaMandat für die Zahlung hinterlegt");
                    break;
            }

            if (string.IsNullOrWhiteSpace(DataItem.AccountOwner))
                AddMessage(ref errorMessage,
                    "Kein Kontoinhaber vorhanden: Weder das Oposkonto hat einen Namen noch die Bankverbindung einen Kontoinhaber");

            // The allowed window runs from today to today plus 60 days, with both ends included.
            // For example, if today is March 1, then March 1 and April 30 pass, February 28 fails,
            // and May 1 fails.
            if (DataItem.CustomExecutionDate < DateTime.Today)
                AddMessage(ref errorMessage, "Das individuelle Ausführdatum darf nicht in der Vergangenheit liegen");
            else if (DataItem.CustomExecutionDate > DateTime.Today.AddDays(60))
                AddMessage(ref errorMessage,
                    "Das individuelle Ausführdatum darf nicht mehr als 60 Tage in der Zukunft liegen");

            // The header discount must equal the sum of the position discounts, with nulls counted
            // as 0. For example, a header of 10 with positions of 6 and 3 fails, while positions
            // of 6 and 4 pass.
            if ((DataItem.DiscountAmount ?? 0) != DataItem.DetailedPaymentItems.Sum(x => x.DiscountAmount ?? 0))
                AddMessage(ref errorMessage, "FEHLER: Der Skontobetrag wurde nicht korrekt auf die Positionen aufgeteilt");

            // In the standard layout with exactly one position, the header tax key must first
            // match that position's key, with null counted as 0. Only then do the header-level
            // tax-key rules below run.
            if (!DataItem.UseCustomPaymentLayout && DataItem.DetailedPaymentItems.Count == 1)
            {
                if ((DataItem.SteuerschluesselId ?? 0) != (DataItem.DetailedPaymentItems.First().SteuerschluesselId ?? 0))
                {
                    AddMessage(ref errorMessage,
                        "FEHLER: Der angegebene Steuerschlüssel wurde nicht auf die Detailposition gesetzt");
                }
                else
                {
                    // When a key is mandatory, three cases give an error: no key, the
                    // SteuerbefreitId key, or a SondermeldungIds key together with a non-zero
                    // discount. They are tested in that order, so only the first match is
                    // reported.
                    if (RequireSteuerschluessel)
                    {
                        if ((DataItem.SteuerschluesselId ?? 0) == 0)
                        {
                            AddMessage(ref errorMessage, "Kein Steuerschlüssel ausgewählt");
                        }
                        else if (DataItem.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId)
                        {
                            AddMessage(ref errorMessage, "Steuersperre (99) ist kein zulässiger Steuerschlüssel");
                        }
                        else if ((DataItem.DiscountAmount ?? 0) != 0
                                 && SteuerschluesselHelper.SondermeldungIds.Contains(DataItem.SteuerschluesselId
                                 ?? 0))
                        {
                            AddMessage(ref errorMessage,
                                "Der Skonto kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.");
                        }
                    }
                    else if ((DataItem.DiscountAmount ?? 0) != 0.0m)
                    {
                        // When no key is mandatory, a non-zero discount with a SkontoKontoId above
                        // 0 passes. Otherwise the tax key must be set, must not be SteuerbefreitId
                        // and must not be in SondermeldungIds.
                        if ((DataItem.SkontoKontoId ?? 0) <= 0L)
                        {
                            if ((DataItem.SteuerschluesselId ?? 0) == 0L)
                            {
                                AddMessage(ref errorMessage, "Kein Steuerschlüssel oder Skontokonto ausgewählt");
                            }
                            else if (DataItem.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId)
                            {
                                AddMessage(ref errorMessage,
                                    "Es muss ein von 99 abweichender Steuerschlüssel oder ein Skontokonto angegeben werden");
                            }
                            else if ((DataItem.DiscountAmount ?? 0) != 0
                                     && SteuerschluesselHelper.SondermeldungIds.Contains(DataItem.SteuerschluesselId
                                     ?? 0))
                            {
                                AddMessage(ref errorMessage,
                                    "Der Skonto kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.");
                            }
                        }
                    }
                }
            }
            else if (DataItem.DetailedPaymentItems.Count > 1)
            {
                // This branch is reached for custom layouts or for position counts other than one,
                // and only counts above one are checked. Each position is tested on its own, and
                // the first failing rule across all positions gives a single message.
                if (RequireSteuerschluessel)
                {
                    if (DataItem.DetailedPaymentItems.Any(x => (x.SteuerschluesselId ?? 0) == 0))
                        AddMessage(ref errorMessage, "Kein Steuerschlüssel in der Aufteilung ausgewählt");
                    else if (DataItem.DetailedPaymentItems.Any(x => x.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId))
                        AddMessage(ref errorMessage, "Steuersperre (99) ist kein zulässiger Steuerschlüssel in der Aufteilung");
                    else if (DataItem.DetailedPaymentItems.Any(x => (x.DiscountAmount ?? 0) != 0 && SteuerschluesselHelper.SondermeldungIds.Contains(x.SteuerschluesselId ?? 0)))
                        AddMessage(ref errorMessage, "Der Skonto in der Aufteilung kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.");
                }
                else if (DataItem.DetailedPaymentItems.Any(x => (x.DiscountAmount ?? 0) != 0.0m && x.SkontoKontoId == 0L))
                {
                    // Only positions that carry a discount and have SkontoKontoId equal to 0 are
                    // examined, and the checks use the same order as for the header: no key, then
                    // SteuerbefreitId, then SondermeldungIds.
                    if (DataItem.DetailedPaymentItems.Any(x => (x.DiscountAmount ?? 0) != 0.0m && x.SkontoKontoId == 0L && (x.SteuerschluesselId ?? 0) == 0))
                        AddMessage(ref errorMessage, "Kein Steuerschlüssel oder Skontokonto in der Aufteilung ausgewählt");
                    else if (DataItem.DetailedPaymentItems.Any(x => (x.DiscountAmount ?? 0) != 0.0m && x.SkontoKontoId == 0L && x.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId))
                        AddMessage(ref errorMessage, "Es muss ein von 99 abweichender Steuerschlüssel oder ein Skontokonto in der Aufteilung angegeben werden");
                    else if (DataItem.DetailedPaymentItems.Any(x => (x.DiscountAmount ?? 0) != 0 && x.SkontoKontoId == 0L &&
                                                                    SteuerschluesselHelper.SondermeldungIds.Contains(x.SteuerschluesselId ?? 0)))
                        AddMessage(ref errorMessage, "Der Skonto in der Aufteilung kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.");
                }
            }

            // Positions without a discount pass even when KostenstelleId is 0 or below. Only
            // discounted positions need a cost centre.
            if (_wj.Kostenstellen && _isSolmerexRequired)
            {
                if (DataItem.DetailedPaymentItems.Any(x => x.KostenstelleId <= 0 && (x.DiscountAmount ?? 0) != 0))
                    AddMessage(ref errorMessage, "Bei Skontierung muss zwingend eine Kostenstelle hinterlegt werden");
            }

            if (_wj.Kostentraeger && _isSolmerexRequired)
            {
                if (DataItem.DetailedPaymentItems.Any(x => x.KostentraegerId <= 0 && (x.DiscountAmount ?? 0) != 0))
                    AddMessage(ref errorMessage, "Bei Skontierung muss zwingend ein Kostenträger hinterlegt werden");
            }

            // The discount percentage is checked on the header in the standard layout and on each
            // position in the custom layout. Null is allowed, and the bounds are inclusive, so 0
            // and 100 pass while -1 and 101 fail.
            if (!DataItem.UseCustomPaymentLayout)
            {
                if (DataItem.DiscountPercentage != null
                    && (DataItem.DiscountPercentage < 0 || DataItem.DiscountPercentage > MAX_PERCENT))
                {
                    AddMessage(ref errorMessage,
                        "Der Prozentsatz für Skonto muss zwischen 0 und 100 liegen");
                }
            }

            if (DataItem.UseCustomPaymentLayout && DataItem.DetailedPaymentItems.Any(x =>
                x.DiscountPercentage != null && (x.DiscountPercentage < 0 || x.DiscountPercentage > MAX_PERCENT)))
            {
                AddMessage(ref errorMessage,
                    "Der Prozentsatz für Skonto in der Aufteilung muss zwischen 0 und 100 liegen");
            }


            // A zero or missing gross amount is reported by itself. Otherwise the gross amount
            // must exactly equal the sum of the position Betrag values, so 119.00 against
            // positions of 100.00 and 19.00 passes.
            if ((DataItem.BruttoPaymentAmount ?? 0) == 0)
                AddMessage(ref errorMessage, "Es muss zwingend ein Betrag für die Zahlung angegeben sein");
            else if (DataItem.BruttoPaymentAmount != DataItem.DetailedPaymentItems.Sum(x => x.Betrag))
                AddMessage(ref errorMessage, "Summe der Aufteilung für die Zahlung ist fehlerhaft");

            // A core direct debit must carry the core type, a business direct debit the B2B type.
            // Other payment types are not checked here.
            switch (_paymentType)
            {
                case SepaPaymentType.DirectDebitEbicsCore:
                    if (DataItem.Lastschriftart != LastschriftArten.CORe)
                        AddMessage(ref errorMessage,
                            "Es ist eine falsche Lastschriftart am Oposkonto bzw. -beleg geschlüsselt.");
                    break;
                case SepaPaymentType.DirectDebitEbicsB2b:
                    if (DataItem.Lastschriftart != LastschriftArten.B2B)
                        AddMessage(ref errorMessage,
                            "Es ist eine falsche Lastschriftart am Oposkonto bzw. -beleg geschlüsselt.");
                    break;
            }

            // Assigning through the Message setter raises PropertyChanged only when the text
            // differs from the previous value.
            Message = errorMessage;
        }
    }
}
