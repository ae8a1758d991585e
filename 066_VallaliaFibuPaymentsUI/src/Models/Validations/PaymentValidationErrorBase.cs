/*
 * Shared base for payment validation entries shown in a UI, holding the checked item, the current
 * error text with change notification, and two commands. HasError calls the subclass's
 * RefreshMessage on every read, so reading it can change Message and raise PropertyChanged.
 * EditCommand runs EditAction only when one is set and the item still has an error. RefreshCommand
 * passes this entry to the revalidation callback given at construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    internal abstract class PaymentValidationErrorBase<T> : IPaymentValidationError, INotifyPropertyChanged where T : class
    {
        private string _message;

        protected PaymentValidationErrorBase(Action<IPaymentValidationError> revalidateAction)
        {
            // A null callback leaves RefreshCommand disabled for good, because CanRefresh is set
            // only here.
            CanRefresh = revalidateAction != null;
            EditCommand = new DelegateCommand(o =>
            {
                if (EditAction == null)
                    return;

                // Reading HasError here runs validation again, so an error fixed in the meantime
                // cancels the edit.
                if (!HasError)
                    return;

                EditAction();

            }, o => CanEdit);
            RefreshCommand = new DelegateCommand(o =>
            {
                revalidateAction?.Invoke(this);
            }, o => CanRefresh);
        }

        public T DataItem { get; set; }

        public object Item => DataItem;

        public string ItemName { get; set; }

        public string Message
        {
            get => _message;
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged();
                }
            }
        }

        public ICommand EditCommand { get; }

        public ICommand RefreshCommand { get; }

        public virtual bool HasError
        {
            get
            {
                // The message is rebuilt before it is tested, so the answer always reflects the
                // item's current state.
                RefreshMessage();
                return !string.IsNullOrWhiteSpace(Message);

            }
        }
        public Action EditAction { get; set; }

        public bool CanEdit => EditAction != null;

        public bool CanRefresh { get; }

        public abstract string TypeName { get; }

        public abstract void RefreshMessage();

        /// <summary>
        /// Each call adds the separator and a space before the new text once the message is
        /// non-null, so with the default comma, adding "A" and then "B" gives "A, B". A blank text
        /// added after a non-null message still leaves the trailing separator.
        /// </summary>
        protected void AddMessage(ref string message, string text, string separator = ",")
        {
            if (message != null)
            {
                message = $"{message}{separator} ";
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                message = $"{message}{text}";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
