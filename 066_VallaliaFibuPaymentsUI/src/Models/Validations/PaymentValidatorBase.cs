/*
 * Collects validation errors for a batch of payment preview items and reports which items are free
 * of them. A derived validator clears ValidationErrors and calls the Create*Validation helpers.
 * Each helper builds an error object and keeps it only when it reports HasError. When a matching
 * edit callback was supplied, the helper also gives the error an EditAction. That action runs the
 * callback through StartEditing, which drops the error once an edit is confirmed and the fault is
 * gone. GetValidItems then filters DataItems against whatever errors remain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Sepa;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal abstract class PaymentValidatorBase : IPaymentValidator
    {
        /// <summary>
        /// The year, the payment type and the Solmerex flag are only forwarded to the error objects
        /// that need them, and a null year makes CreateDataItemValidation throw.
        /// </summary>
        private readonly Wirtschaftsjahr _wj;
        private readonly SepaPaymentType _paymentType;
        private readonly bool _isSolmerexRequired;

        protected PaymentValidatorBase(IList<PaymentPreviewDataItem> dataItems, Wirtschaftsjahr wj,
            SepaPaymentType paymentType, bool isSolmerexRequired, Func<IPaymentMandantTransferAccount, bool> editBankAccountFunc,
            Func<PreviewOposKonto, bool> editOposFunc, Func<PaymentPreviewDataItem, bool> editDataItemFunc,
            Func<Bankverbindung,bool> editBankverbindungFunc, Func<SepaMandat,bool> editSepaMandatFunc)
        {
            // DataItems must not be null. Any edit callback may be null, and the errors of that
            // kind then get no EditAction.
            DataItems = dataItems ?? throw new ArgumentNullException(nameof(dataItems));
            _wj = wj;
            _paymentType = paymentType;
            _isSolmerexRequired = isSolmerexRequired;
            EditBankAccountFunc = editBankAccountFunc;
            EditOposFunc = editOposFunc;
            EditDataItemFunc = editDataItemFunc;
            EditBankverbindungFunc = editBankverbindungFunc;
            EditSepaMandatFunc = editSepaMandatFunc;
            ValidationErrors = new ObservableCollection<IPaymentValidationError>();
        }

        protected IList<PaymentPreviewDataItem> DataItems { get; set; }

        public Func<IPaymentMandantTransferAccount, bool> EditBankAccountFunc { get; set; }

        public Func<PreviewOposKonto, bool> EditOposFunc { get; set; }

        public Func<PaymentPreviewDataItem, bool> EditDataItemFunc { get; set; }

        public Func<Bankverbindung, bool> EditBankverbindungFunc { get; set; }

        public Func<SepaMandat, bool> EditSepaMandatFunc { get; set; }

        /// <summary>
        /// The backing ObservableCollection raises change notifications as the Create helpers add
        /// errors and as edits remove them.
        /// </summary>
        public IList<IPaymentValidationError> ValidationErrors { get; }

        /// <summary>
        /// Two items without a mandate count as equal only when they share both a positive
        /// Bankverbindung id and the same Opos id; without a positive Bankverbindung id they are
        /// never equal to anything. An item with a mandate equals only items with the same mandate.
        /// </summary>
        protected sealed class SepaMandatEqualityComparer : IEqualityComparer<PaymentPreviewDataItem>
        {
            public bool Equals(PaymentPreviewDataItem x, PaymentPreviewDataItem y)
            {
                if (x == null || y == null)
                {
                    return false;
                }

                if ((x.SelectedSepaMandat?.Id ?? 0) == 0 && (y.SelectedSepaMandat?.Id ?? 0) == 0)
                {
                    // ReSharper disable once InvertIf
                    if (x.SelectedBankverbindung?.Id > 0)
                    {
                        return x.SelectedBankverbindung?.Id == y.SelectedBankverbindung?.Id && x.OposId == y.OposId;
                    }

                    return false;
                }

                return x.SelectedSepaMandat?.Id == y.SelectedSepaMandat?.Id;
            }

            /// <summary>
            /// Every item without a mandate hashes to 0, so all such items share one bucket and
            /// Equals decides. For example, Bankverbindung 7 with Opos 3 and Bankverbindung 7 with
            /// Opos 3 merge, while Bankverbindung 7 with Opos 3 and Bankverbindung 8 with Opos 3
            /// stay apart.
            /// </summary>
            public int GetHashCode(PaymentPreviewDataItem obj)
            {
                return (int)(obj?.SelectedSepaMandat?.Id ?? 0);
            }
        }

        /// <summary>
        /// Items count as equal when their selected Bankverbindung ids match, and two null
        /// selections also match. The callers shown filter out null selections before using this
        /// comparer.
        /// </summary>
        protected sealed class BankverbindungEqualityComparer : IEqualityComparer<PaymentPreviewDataItem>
        {
            public bool Equals(PaymentPreviewDataItem x, PaymentPreviewDataItem y)
            {
                return x?.SelectedBankverbindung?.Id == y?.SelectedBankverbindung?.Id;
            }

            public int GetHashCode(PaymentPreviewDataItem obj)
            {
                return (int)(obj?.SelectedBankverbindung?.Id ?? 0);
            }
        }

        /// <summary>
        /// True while at least one error is listed, and false for an empty list.
        /// </summary>
        public bool HasErrors => ValidationErrors?.Count > 0;

        /// <summary>
        /// Runs the edit callback and removes the error only when the callback returns true and the
        /// error then reports no fault. A cancelled edit, or one that leaves the fault in place,
        /// keeps the error listed.
        /// </summary>
        protected void StartEditing(IPaymentValidationError error, Func<bool> editFunc)
        {
            if (error == null || editFunc == null)
            {
                return;
            }

            // ReSharper disable once InvertIf
            if (editFunc())
            {
                if (!error.HasError)
                {
                    ValidationErrors.Remove(error);
                }
            }
        }

        /// <summary>
        /// Passed to each error's constructor as a callback. It removes the error once it no longer
        /// reports a fault and otherwise leaves the list untouched.
        /// </summary>
        protected void RevalidateError(IPaymentValidationError error)
        {
            if (error == null)
            {
                return;
            }

            if (!error.HasError)
            {
                ValidationErrors.Remove(error);
            }
        }

        /// <summary>
        /// Accounts with KontoId 0 are skipped. The lambda captures this account, so a later
        /// EditAction always edits the same one.
        /// </summary>
        protected void CreateBankAccountKontoValidation(IPaymentMandantTransferAccount item)
        {
            if (item.KontoId == 0)
            {
                return;
            }

            var error = new BankAccountValidationError(_paymentType, RevalidateError)
            {
                DataItem = item,
                ItemName = item.DisplayName
            };

            // Only failing checks are listed, and an error object whose check passes is simply
            // discarded.
            if (!error.HasError)
            {
                return;
            }

            if (EditBankAccountFunc != null)
            {
                error.EditAction = () => StartEditing(error, () => EditBankAccountFunc(item));
            }

            // ReSharper disable once RedundantCast
            ValidationErrors.Add((IPaymentValidationError)error);
        }

        protected void CreateOposValidation(PreviewOposKonto item)
        {
        }

        protected void CreateBankverbindungValidation(PaymentPreviewDataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Items without a selected Bankverbindung produce no error here.
            if (item.SelectedBankverbindung == null)
            {
                return;
            }

            var error = new BankverbindungValidationError(RevalidateError)
            {
                DataItem = item.SelectedBankverbindung,
                ItemName = item.OposFullName + ": " + item.SelectedBankverbindung.BankName
            };

            if (!error.HasError)
            {
                return;
            }

            if (EditBankverbindungFunc != null)
            {
                // The closure reads item.SelectedBankverbindung when the action runs, so it edits
                // whatever is selected at that moment.
                error.EditAction = () => StartEditing(error, () => EditBankverbindungFunc(item.SelectedBankverbindung));
            }

            // ReSharper disable once RedundantCast
            ValidationErrors.Add((IPaymentValidationError)error);
        }

        protected void CreateDataItemValidation(PaymentPreviewDataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The year is required for data item checks. SepaKontoValidator passes null here but
            // never calls this method, because its item list is empty.
            if (_wj == null)
            {
                throw new System.IO.IOException("Das Wirtschaftsjahr darf nicht null sein");
            }

            var error = new DataItemValidationError(RevalidateError, _wj, _paymentType, _isSolmerexRequired)
            {
                DataItem = item,
                ItemName = item.OposFullName + ": " + item.BelegNumber
            };

            if (!error.HasError)
            {
                return;
            }

            if (EditDataItemFunc != null)
            {
                error.EditAction = () => StartEditing(error, () => EditDataItemFunc(item));
            }

            // ReSharper disable once RedundantCast
            ValidationErrors.Add((IPaymentValidationError)error);
        }

        protected void CreateSepaMandatValidation(PaymentPreviewDataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // No error is built while an alternative mandate still has to be loaded, or when no
            // mandate is selected.
            if (item.IsLoadingAlternativeSepaMandatRequired || item.SelectedSepaMandat == null)
            {
                return;
            }

            // ItemName uses the mandate's own Bankverbindung and falls back to the item's selected
            // one when the mandate has none.
            var error = new SepaMandatValidationError(RevalidateError, _paymentType)
            {
                DataItem = item.SelectedSepaMandat,
                ItemName = item.OposFullName + ": " + (item.SelectedSepaMandat.Bankverbindung ?? item.SelectedBankverbindung).BankName
            };

            if (!error.HasError)
            {
                return;
            }

            if (EditSepaMandatFunc != null)
            {
                error.EditAction = () => StartEditing(error, () => EditSepaMandatFunc(item.SelectedSepaMandat));
            }

            // ReSharper disable once RedundantCast
            ValidationErrors.Add((IPaymentValidationError)error);
        }

        protected abstract void CreateValidationErrors();

        /// <summary>
        /// Lazily yields the items that no remaining error refers to. Each error's Item is compared
        /// by reference against the item itself, its OposKonto, its paying account, its
        /// Bankverbindung and its mandate. One failing shared paying account therefore excludes
        /// every item paid from it. Because the filter runs during enumeration, it reflects errors
        /// that were removed after edits.
        /// </summary>
        public IEnumerable<IPaymentItem> GetValidItems()
        {
            foreach (var item in DataItems)
            {
                if (!ValidationErrors.Any(x => x.Item == (object)item) &&
                    !ValidationErrors.Any(x => x.Item == item.OposKonto) &&
                    !ValidationErrors.Any(x => x.Item == item.PayingBankAccount) &&
                    !ValidationErrors.Any(x => x.Item == item.SelectedBankverbindung) &&
                    !ValidationErrors.Any(x => x.Item == item.SelectedSepaMandat))
                {
                    yield return item;
                }
            }
        }
    }
}
