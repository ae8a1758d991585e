/*
 * Builds the error list for direct debit payments right after construction. The checks run in a
 * fixed order, each over a de-duplicated set so that shared objects are checked only once. The
 * order is paying accounts, Opos accounts, Bankverbindungen, SEPA mandates, and then every data
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Sepa;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal sealed class SepaLastschriftValidator : PaymentValidatorBase
    {
        public SepaLastschriftValidator(IList<Data.Rechnungswesen.Models.PaymentPreviewDataItem> dataItems, Wirtschaftsjahr wj, SepaPaymentType paymentType, bool isSolmerexRequired
            , Func<IPaymentMandantTransferAccount, bool> editBankAccountFunc, Func<PreviewOposKonto, bool> editOposFunc, Func<Data.Rechnungswesen.Models.PaymentPreviewDataItem,bool> editDataItemFunc, Func<Bankverbindung, bool> editBankverbindungFunc, Func<SepaMandat, bool> editSepaMandatFunc) 
            : base(dataItems, wj, paymentType, isSolmerexRequired, editBankAccountFunc, editOposFunc, editDataItemFunc, editBankverbindungFunc, editSepaMandatFunc)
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
            // Clearing first lets a rebuild start from an empty list. Paying accounts are
            // de-duplicated by their type's default equality, so one shared account yields at most
            // one error.
            foreach (var item in DataItems.Select(x => x.PayingBankAccount).Distinct())
            {
                CreateBankAccountKontoValidation(item);
            }

            foreach (var item in DataItems.Select(x => x.OposKonto).Distinct())
            {
                CreateOposValidation(item);
            }

            // Bankverbindungen are checked once per id, and the error is named after the first
            // item that selects that id.
            foreach (var item in DataItems.Where(x => x.SelectedBankverbindung != null).Distinct(new BankverbindungEqualityComparer()))
            {
                CreateBankverbindungValidation(item);
            }

            // Items with the same mandate id are checked once, under the first item's name. Only
            // items with a selected Bankverbindung are considered, so a mandate on an item without
            // one is not checked.
            foreach (var item in DataItems.Where(x => x.SelectedBankverbindung != null).Distinct(new SepaMandatEqualityComparer()))
            {
                CreateSepaMandatValidation(item);
            }

            // Every item is checked individually, which needs a non-null Wirtschaftsjahr.
            foreach (var item in DataItems)
            {
                CreateDataItemValidation(item);
            }
        }

    }
}
