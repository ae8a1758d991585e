/*
 * Abstract base for edit dialogs: wires Apply, Save and Abort commands and implements
 * IDataErrorInfo over a dictionary of per-property error messages. Apply calls the subclass's
 * ApplyingAsync with false and ignores its result. Save calls it with true and closes the dialog
 * only when it returns true. Exceptions from either path are shown in a message box. Subclasses
 * supply the title, the apply logic and the per-property indexer, and keep the error dictionary
 * current through SetValidationError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.Common.OsTools.Diagnostics;

using Vallalia.Common.Ui.Utils;

namespace DrariRia.UI.ViewModels
{
    internal abstract class DialogEditViewModelBase : WindowViewModelBase, IDataErrorInfo
    {
        #region Constructors

        protected DialogEditViewModelBase()
        {
            // Runs in the base constructor, so the commands exist before any derived constructor
            // body executes.
            Initialize();
        }

        private void Initialize()
        {
            // Both async methods catch their own exceptions, so a failing apply ends in a message
            // box rather than only in the returned Task.
            ApplyCommand = new DelegateCommand(o => ApplyAndReportAsync(), o => !HasValidationErrors);
            SaveCommand = new DelegateCommand(o => SavingAsync(), o => !HasValidationErrors);
            AbortCommand = new DelegateCommand(o => Aborting());
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        /// <value>The apply command.</value>
        public ICommand ApplyCommand { get; protected set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public ICommand SaveCommand { get; protected set; }

        /// <summary>
        /// Gets the abort command.
        /// </summary>
        /// <value>The abort command.</value>
        public ICommand AbortCommand { get; protected set; }

        #endregion

        #region Properties

        #region Validation

        /// <summary>
        /// Maps a property name to its single current message; any entry makes HasValidationErrors
        /// true and so disables Apply and Save.
        /// </summary>
        public IDictionary<string, string> ValidationErrors { get; } = new Dictionary<string, string>();

        #endregion

        /// <summary>
        /// Got saved changes?
        /// </summary>
        public bool HasSavedChanges { get; protected set; }

        /// <summary>
        /// IsNew
        /// </summary>
        public bool IsNew { get; protected set; }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Sets the title.
        /// </summary>
        protected abstract void SetTitle();

        /// <summary>
        /// Applying this instance.
        /// </summary>
        protected abstract Task<bool> ApplyingAsync(bool wantsToClose);

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Saving this instance.
        /// </summary>
        protected virtual async Task SavingAsync()
        {
            try
            {
                // Passing true tells the subclass the dialog is about to close, and Aborting runs
                // only on a true result.
                if (await ApplyingAsync(true))
                    Aborting();
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex);
            }
        }

        private async Task ApplyAndReportAsync()
        {
            try
            {
                // The result is ignored, so the dialog stays open whether or not the apply
                // succeeded.
                await ApplyingAsync(false);
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// Aborting this instance.
        /// </summary>
        protected virtual void Aborting()
        {
            // HasSavedChanges is set by subclasses, so the close result reflects whatever they
            // recorded.
            Close(HasSavedChanges);
        }
        #endregion

        #region IDataErrorInfo

        public virtual bool HasValidationErrors
        {
            get { return ValidationErrors.Count > 0; }
        }

        /// <summary>
        /// Always null, so no object-level error is reported and all errors come through the
        /// indexer.
        /// </summary>
        public virtual string Error { get; } = null;

        public abstract string this[string columnName] { get; }


        protected void SetValidationError(string columnName, string errorText, bool onlyRemove = false)
        {
            SetValidationError(ValidationErrors, columnName, errorText, onlyRemove);
        }

        protected void SetValidationError(IDictionary<string, string> dic, string columnName, string errorText,
                bool onlyRemove = false)
        {
            if (string.IsNullOrWhiteSpace(columnName))
                return;
            // Removing first makes a new message replace the old one: setting "Iban" to "invalid"
            // and then to "" leaves no entry, and onlyRemove true also just clears it.
            if (dic.ContainsKey(columnName))
                dic.Remove(columnName);
            if (!onlyRemove && !string.IsNullOrWhiteSpace(errorText))
                dic.Add(columnName, errorText);
            // Raised even when nothing changed and even when the dictionary is not
            // ValidationErrors, so bound command state is refreshed on every call with a usable
            // column name.
            OnPropertyChanged(nameof(HasValidationErrors));

        }
        #endregion
    }
}
