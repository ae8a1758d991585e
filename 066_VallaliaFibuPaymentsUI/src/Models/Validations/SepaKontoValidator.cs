/*
 * Validates a single transfer account on its own. It hands the base an empty item list and no
 * year, so only the bank account check runs and GetValidItems yields nothing.
 */
using System;
using System.Collections.Generic;
using Vallalia.Fibu.Payments.Sepa;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal sealed class SepaKontoValidator : PaymentValidatorBase
    {
        private readonly IPaymentMandantTransferAccount _konto;

        public SepaKontoValidator(IPaymentMandantTransferAccount konto, SepaPaymentType type, Func<IPaymentMandantTransferAccount, bool> editBankAccountFunc) 
            : base(new List<Data.Rechnungswesen.Models.PaymentPreviewDataItem>(), null, type, false, editBankAccountFunc, null, null, null, null)
        {
            _konto = konto ?? throw new ArgumentNullException(nameof(konto));
            Initialize();
        }

        private void Initialize()
        {
            CreateValidationErrors();
        }

        protected override void CreateValidationErrors()
        {
            ValidationErrors.Clear();
            // The check runs once, from the constructor. An account with KontoId 0 leaves the list
            // empty.
            CreateBankAccountKontoValidation(_konto);
        }
    }
}
