/*
 * Builds the error list for credit transfers right after construction. It follows the direct debit
 * validator's order without the mandate step, and passes no mandate edit callback to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Sepa;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal class SepaUeberweisungValidator : PaymentValidatorBase
    {
        public SepaUeberweisungValidator(IList<Data.Rechnungswesen.Models.PaymentPreviewDataItem> dataItems, Wirtschaftsjahr wj, SepaPaymentType paymentType, bool isSolmerexRequired
            , Func<IPaymentMandantTransferAccount, bool> editBankAccountFunc, Func<PreviewOposKonto, bool> editOposFunc, Func<Data.Rechnungswesen.Models.PaymentPreviewDataItem, bool> editDataItemFunc, Func<Bankverbindung, bool> editBankverbindungFunc) 
            : base(dataItems, wj, paymentType, isSolmerexRequired, editBankAccountFunc, editOposFunc, editDataItemFunc, editBankverbindungFunc, null)
        {
            Initialize();
        }

        private void Initialize()
        {
            CreateValidationErrors();
        }

        protected override void CreateValidationErrors()
        {
            ValidationErrors.Clear();
            // Clearing first avoids duplicate errors on a rebuild. Each distinct paying account is
            // checked once, so several items paid from one account share a single error.
            foreach (var item in DataItems.Select(x => x.PayingBankAccount).Distinct())
            {
                CreateBankAccountKontoValidation(item);
            }

            foreach (var item in DataItems.Select(x => x.OposKonto).Distinct())
            {
                CreateOposValidation(item);
            }

            // Two items selecting Bankverbindung id 12 produce at most one error, which is named
            // after the first of them.
            foreach (var item in DataItems.Where(x => x.SelectedBankverbindung != null).Distinct(new BankverbindungEqualityComparer()))
            {
                CreateBankverbindungValidation(item);
            }

            foreach (var item in DataItems)
            {
                // Every item is checked individually. This step throws when the validator was
                // built without a Wirtschaftsjahr.
                CreateDataItemValidation(item);
            }
        }
    }
}
