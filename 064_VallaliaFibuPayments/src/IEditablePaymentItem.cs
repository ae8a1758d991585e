/*
 * Editable view of a payment item: paying and target accounts, mandate, gross amount, discount as
 * amount or percentage, note and execution date can be set.
 */
namespace Vallalia.Fibu.Payments
{
    using Vallalia.Fibu.Payments.Sepa;

    public interface IEditablePaymentItem
    {
        IPaymentMandantTransferAccount PayingBankAccount { get; set; }

        IPaymentTransferAccount TargetTransferAccount { get; set; }
        
        ISepaMandat SepaMandat { get; set; }

        decimal? BruttoPaymentAmount { get; set; }

        decimal? DiscountAmount { get; set; }

        decimal? DiscountPercentage { get; set; }

        /// <summary>
        /// Unlike the other amounts this has no setter, so implementations derive it rather than
        /// take it from the editor.
        /// </summary>
        decimal? NettoPaymentAmount { get; }

        string CustomNoteToPayee { get; set; }

        System.DateTime? CustomExecutionDate { get; set; }
                
        bool IsAssigned { get; }
    }
}
