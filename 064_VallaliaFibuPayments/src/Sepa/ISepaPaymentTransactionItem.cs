/*
 * One SEPA transaction that gathers payment items through Add and returns them through
 * GetDataItems, exposing the account, mandate, owner, amounts, note and execution date it pays
 * with.
 */
namespace Vallalia.Fibu.Payments.Sepa
{
    using System.Collections.Generic;

    public interface ISepaPaymentTransactionItem
    {
        IPaymentItem ReferenceItem { get; }

        IPaymentTransferBankAccount Bankverbindung { get; }

        ISepaMandat SepaMandat { get;}

        string AccountOwner { get;}

        decimal NettoPaymentAmount { get; }

        decimal BruttoPaymentAmount { get; }

        decimal DiscountAmount { get; }

        string NoteToPayee { get;}

        System.DateTime? CustomExecutionDate { get;}

        IEnumerable<IPaymentItem> GetDataItems();

        void Add(IPaymentItem item);

        /// <summary>
        /// Lets a caller test whether a further item fits this transaction before calling Add,
        /// instead of starting a new one.
        /// </summary>
        bool CanAddFurtherItem(IPaymentItem item);
    }
}
