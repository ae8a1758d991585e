/*
 * Plain settable implementation of IPaymentItem with no logic of its own.
 */
namespace Vallalia.Fibu.Payments
{
    using Vallalia.Fibu.Payments.Sepa;

    public sealed class PaymentItem : IPaymentItem
    {
        public IPaymentMandantTransferAccount MandantTransferAccount { get; set; }

        public IPaymentTarget Target { get; set; }

        public IPaymentTransferAccount TargetTransferAccount { get; set; }

        /// <summary>
        /// Nothing here requires a mandate, so it can stay null.
        /// </summary>
        public ISepaMandat SepaMandat { get; set; }

        public long OposZahlungsplanId { get; set; }

        public string BelegNumber { get; set; }

        public LastschriftArten Lastschriftart { get; set; }

        /// <summary>
        /// Net and gross amounts are set separately; nothing in this class relates them, so callers
        /// keep them consistent.
        /// </summary>
        public decimal NettoPaymentAmount { get; set; }

        public decimal BruttoPaymentAmount { get; set; }
        
        /// <summary>
        /// Stays null when no custom execution date is given.
        /// </summary>
        public System.DateTime? CustomExecutionDate { get; set; }

        public string CustomNoteToPayee { get; set; }
    }
}
