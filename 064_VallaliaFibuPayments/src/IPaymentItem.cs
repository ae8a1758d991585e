/*
 * Read-only description of one payment: the mandant's account, the target and its account, a SEPA
 * mandate, the payment plan and document it comes from, amounts, and execution date and note
 * overrides.
 */
namespace Vallalia.Fibu.Payments
{
    using Vallalia.Fibu.Payments.Sepa;

    public interface IPaymentItem
    {
        IPaymentMandantTransferAccount MandantTransferAccount { get; }

        IPaymentTarget Target { get; }

        IPaymentTransferAccount TargetTransferAccount { get; }

        ISepaMandat SepaMandat { get; }

        long OposZahlungsplanId { get; }

        string BelegNumber { get; }

        LastschriftArten Lastschriftart { get; }

        decimal NettoPaymentAmount { get; }

        decimal BruttoPaymentAmount { get; }

        System.DateTime? CustomExecutionDate { get; }

        string CustomNoteToPayee { get; }
    }
}
