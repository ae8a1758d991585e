using System;
using DrariRia;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    /// <summary>
    /// Error of the SEPA mandate a direct debit is collected under: it needs a reference and a
    /// signature date that is not in the future.
    /// </summary>
    internal sealed class SepaMandatValidationError : PaymentValidationErrorBase<SepaMandat>
    {
        private readonly SepaPaymentType _paymentType;

        public SepaMandatValidationError(Action<IPaymentValidationError> revalidateAction, SepaPaymentType paymentType)
            : base(revalidateAction)
        {
            _paymentType = paymentType;
        }

        public override string TypeName => "Sepamandat";

        public override void RefreshMessage()
        {
            string errorMessage = null;

            if (string.IsNullOrWhiteSpace(DataItem.MandatsReferenz))
                AddMessage(ref errorMessage, "Keine Mandatsreferenz vorhanden");

            if (DataItem.DatumSignatur == default(DateTime))
                AddMessage(ref errorMessage, "Kein Datum der Unterschrift vorhanden");
            else if (DataItem.DatumSignatur.Date > DateTime.Today)
                AddMessage(ref errorMessage, "Das Datum der Unterschrift liegt in der Zukunft");

            Message = errorMessage;
        }
    }
}
