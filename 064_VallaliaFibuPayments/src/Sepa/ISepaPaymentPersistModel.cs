/*
 * Collects the records a SEPA run saves: open-item bookings, clearing bookings and SEPA mandates,
 * each as a settable list.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System.Collections.Generic;

    using Vallalia.Rechnungswesen;
    using DrariRia;

    public interface ISepaPaymentPersistModel
    {
        List<OposBuchung> OposBuchungen { get; set; }

        IList<ClearingBuchung> ClearingBuchungen { get; set; }

        List<SepaMandat> SepaMandats { get; set; }
    }
}
