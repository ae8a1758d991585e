using System;
using DrariRia;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    /// <summary>
    /// Error of the Bankverbindung a payment goes to: it needs a valid IBAN.
    /// </summary>
    internal sealed class BankverbindungValidationError : PaymentValidationErrorBase<Bankverbindung>
    {
        public BankverbindungValidationError(Action<IPaymentValidationError> revalidateAction)
            : base(revalidateAction)
        {
        }

        public override string TypeName => "Bankverbindung";

        public override void RefreshMessage()
        {
            string errorMessage = null;

            if (string.IsNullOrWhiteSpace(DataItem.IBAN))
                AddMessage(ref errorMessage, "Keine IBAN vorhanden");
            else if (!DataItem.IBAN.IsIban())
                AddMessage(ref errorMessage, "Die IBAN ist ungültig");

            Message = errorMessage;
        }
    }
}
