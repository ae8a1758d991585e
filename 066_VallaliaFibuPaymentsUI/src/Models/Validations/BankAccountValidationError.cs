using System;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    /// <summary>
    /// Error of a paying account for one payment type; the account itself tells what is missing.
    /// </summary>
    internal sealed class BankAccountValidationError : PaymentValidationErrorBase<IPaymentMandantTransferAccount>
    {
        private readonly SepaPaymentType _paymentType;

        public BankAccountValidationError(SepaPaymentType paymentType, Action<IPaymentValidationError> revalidateAction)
            : base(revalidateAction)
        {
            _paymentType = paymentType;
        }

        public override string TypeName => "Bankkonto";

        public override void RefreshMessage()
        {
            Message = DataItem.GetErrorMessage(_paymentType);
        }
    }
}
