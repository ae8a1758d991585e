/*
 * A generic WPF editing control base that keeps the bound EditItem dependency property in step
 * with CurrentItem, the item whose values the control shows. Each change of EditItem runs
 * RefreshEditItem through the property callback. That refresh first applies pending edits to the
 * previous item, then enables or disables the content container, sets IsNew, lets the subclass
 * load values through SetEditItemValues, and clears validation errors. If the control is not
 * loaded yet, the refresh waits for the Loaded handler. Saving calls the subclass's
 * ApplyingChanges only when the control and content are enabled and no validation errors are
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Vallalia;

namespace DrariRia.UI.Controls {
    public abstract class EditUserControlBase<T> : EditUserControlBase, INotifyPropertyChanged, IDataErrorInfo 
    where T : class {

        #region DependencyProperties
        /// <summary>
        /// The callback means every new value assigned to EditItem, from a binding or from code,
        /// starts a refresh.
        /// </summary>
        public static readonly DependencyProperty EditItemProperty = DependencyProperty.Register(
            nameof(EditItem), typeof(T), typeof(EditUserControlBase<T>),
            new PropertyMetadata(new PropertyChangedCallback(EditItemChanged)));
        #endregion

        #region fields
        private FrameworkElement _content;
        /// <summary>
        /// Set when a refresh is requested before the control is loaded; the Loaded handler runs
        /// the deferred refresh once and then resets the flag.
        /// </summary>
        private bool _doRefreshOnLoaded;
        private bool _isNew;
        #endregion

        #region ctor

        protected EditUserControlBase() {
            Loaded += (sender, args) => {
                if (!_doRefreshOnLoaded) { return; }
                RefreshEditItem(false);
                _doRefreshOnLoaded = false;
            };
        }
        #endregion

        #region public, protected & intern properties
        public T EditItem {
            get => (T) GetValue(EditItemProperty);
            set => SetValue(EditItemProperty, value);
        }

        /// <summary>
        /// Stays on the previous item until a refresh finishes, so it lags EditItem between the
        /// change and the refresh.
        /// </summary>
        protected T CurrentItem { get; private set; }

        protected BaseObject BaseObject => GetBaseObject(EditItem);
        #endregion

        #region abstracte Methoden
        protected virtual BaseObject GetBaseObject(T item) {
            return item as BaseObject;
        }
        protected abstract bool ApplyingChanges(T item);
        protected abstract void SetEditItemValues();
        #endregion

        #region virtuelle Methoden
        /// <summary>
        /// A null content container counts as enabled, so these depend only on IsEnabled until
        /// SetContentContainer is called.
        /// </summary>
        public bool CanCancelChanges => IsEnabled && (_content?.IsEnabled ?? true);
        public bool CanApplyChanges => IsEnabled && (_content?.IsEnabled ?? true) && ValidationErrors.Count == 0;

        public void CancelChanges() {
            RefreshEditItem(true);
        }
        #endregion

        public bool IsNew
        {
            get => _isNew;
            set {
                if(_isNew == value) { return; }

                _isNew = value;
                OnPropertyChanged(nameof(IsNew));
            }
        }

        #region protected methods

        protected void SetContentContainer(FrameworkElement contentContainer) {
            _content = contentContainer;
            OnPropertyChanged(nameof(CanApplyChanges));
            OnPropertyChanged(nameof(CanCancelChanges));
        }

        public bool ApplyChanges() {
            // Runs the save on the application dispatcher's thread, so the control and its content
            // are read there and the result is returned to the caller.
            return Application.Current.Dispatcher.Invoke(() => {
                return ApplyChanges(CurrentItem);
            });
        }

        protected bool ApplyChanges(T item) {
            // Returns true when there is nothing to save (disabled, no item, or Geloescht is
            // true), so these cases count as success.
            if (!IsEnabled || _content?.IsEnabled == false) { return true; }

            if (item == null || GetBaseObject(item)?.Geloescht == true) { return true; }

            try {
                return CanApplyChanges && ApplyingChanges(item);
            }
            finally {
                // A null property name notifies every property of the item; the finally block does
                // this even if ApplyingChanges throws or returns false.
                GetBaseObject(item)?.RaisePropertyChanged(null);
            }
        }


        #endregion
        #region private methods
        private void RefreshEditItem(bool isCanceling) {

            if (!IsLoaded) {
                _doRefreshOnLoaded = true;
                return;
            }

            // Canceling passes true so even the same item is reloaded, which discards unsaved
            // edits; otherwise an unchanged item skips the refresh.
            if (!isCanceling && EditItem == CurrentItem) { return; }

            // Es wurde ein ungültiges Objekt per ViewProperty übergeben
            if (EditItem != null && BaseObject == null) {
                throw new InvalidOperationException($"Das Property {nameof(BaseObject)} darf nicht null sein. Gegebenenfalls das Property überladen.");
            }

            // Saves the outgoing item before switching; on cancel this step is skipped so its
            // edits are dropped.
            if (!isCanceling) { ApplyChanges(CurrentItem); }

            if (_content != null) { _content.IsEnabled = EditItem != null && BaseObject?.Geloescht != true; }
            // Example: an item with Id 0 gives IsNew true, Id 5 gives false, and no item also
            // gives true.
            IsNew = EditItem == null || BaseObject?.Id == 0;
            SetEditItemValues();

            // Assigned only after SetEditItemValues, so during that call CurrentItem still refers
            // to the previous item.
            CurrentItem = EditItem;

            ValidationErrors.Clear();
            OnPropertyChanged(null);
        }

        protected static void EditItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as EditUserControlBase<T>)?.RefreshEditItem(false);
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDataErrorInfo
        public virtual bool HasValidationErrors => ValidationErrors.Count > 0;

        public abstract string this[string columnName] { get; }

        public virtual string Error => null;

        public IDictionary<string, string> ValidationErrors { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Replaces any existing entry for the column; blank text or onlyRemove leaves it removed.
        /// Example: ("Name", "required") followed by ("Name", "") leaves no entry for Name.
        /// </summary>
        protected void SetValidationError(string columnName, string errorText, bool onlyRemove = false) {

            if (string.IsNullOrWhiteSpace(columnName)) { return; }

            if (ValidationErrors.ContainsKey(columnName)) {
                ValidationErrors.Remove(columnName);
            }
            if (!onlyRemove && !string.IsNullOrWhiteSpace(errorText)) {
                ValidationErrors.Add(columnName, errorText);
            }

            OnPropertyChanged(nameof(HasValidationErrors));
            ValidationErrorsCount = ValidationErrors.Count;
        }
        #endregion
    }
}
