/*
 * Builds the validation message for a previewed personal account, flagging when it has no bank
 * details or none chosen as default.
 */
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    class PreviewOposKontoValidationError : PaymentValidationErrorBase<PreviewOposKonto>
    {
        public PreviewOposKontoValidationError(System.Action<IPaymentValidationError> revalidateAction) : base(revalidateAction)
        {

        }

        public override string TypeName
        {
            get
            {
                return "Personenkonto";
            }
        }

        public override void RefreshMessage()
        {
            string s = null;
            // Only one message is ever added: a missing default is reported only when at least one
            // bank detail exists.
            if (DataItem.Bankverbindungen.Count == 0)
            {
                AddMessage(ref s, "Es sind keine Bankverbindungen vorhanden", ",");
            }
            else if (DataItem.DefaultBankverbindung == null)
            {
                AddMessage(ref s, "Keine Bankverbindung ausgewählt", ",");
            }
            // With both checks passed, s stays null, so Message is cleared.
            Message = s;
        }
    }
}
