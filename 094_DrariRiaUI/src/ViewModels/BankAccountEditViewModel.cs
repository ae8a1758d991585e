/*
 * Edits a single Bankverbindung record, either loaded by id through a repository or handed in as
 * an object, and exposes Apply, Save and Abort commands for a window. Apply runs an optional
 * control callback, then saves the record through a fresh repository and marks the model as having
 * saved changes. Save is Apply followed by closing. Abort closes the window and reports whether
 * any save succeeded. Apply and Save can only run while the externally set ValidationErrors count
 * is zero.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

using Vallalia.BusinessObjects;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Common.OsTools.Diagnostics;

namespace DrariRia.UI.ViewModels
{
    internal class BankAccountEditViewModel : WindowViewModelBase
    {
        #region Constructors

        public BankAccountEditViewModel(long id)
        {
            Initialize(id);

            InitializeCommands();
        }

        public BankAccountEditViewModel(Bankverbindung item)
        {
            Initialize(item);

            InitializeCommands();
        }

        #endregion

        #region Methods

        private void Initialize(long id)
        {
            // The repository lives only for this one fetch and is disposed before the record is
            // used, and whatever GetBankverbindung returns becomes the edited record.
            using (var repo = ResolveRepository<IBankRepository>())
            {
                EditableBankAccount = repo.GetBankverbindung(id);
            }
        }

        private void Initialize(Bankverbindung item)
        {
            EditableBankAccount = item;
        }

        private void InitializeCommands()
        {
            // Apply and Save share the same guard, so a nonzero error count disables both, while
            // Abort has no guard and always runs.
            ApplyCommand = new DelegateCommand(o => Applying(), o => ValidationErrors == 0);
            SaveCommand = new DelegateCommand(o => Saving(), o => ValidationErrors == 0);
            AbortCommand = new DelegateCommand(o => Aborting());
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        /// <value>
        /// The apply command.
        /// </value>
        public ICommand ApplyCommand { get; private set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// Gets the abort command.
        /// </summary>
        /// <value>
        /// The abort command.
        /// </value>
        public ICommand AbortCommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Got new Bankverbindung?
        /// </summary>
        public bool HasSavedChanges { get; private set; }

        /// <summary>
        /// Optional hook run before each save; returning false cancels that save, and leaving it
        /// null lets saving go ahead.
        /// </summary>
        public Func<bool> ApplyChangesInControl { get; set; }

        private Bankverbindung _editableBankAccount;
        /// <summary>
        /// Gets or sets the editable bankaccount.
        /// </summary>
        /// <value>
        /// The editable bankaccount.
        /// </value>
        public Bankverbindung EditableBankAccount
        {
            get => _editableBankAccount;
            set
            {
                // This is a reference comparison, so assigning the same instance again raises no
                // change notification.
                if (_editableBankAccount == value)
                    return;
                _editableBankAccount = value;
                OnPropertyChanged("EditableBankAccount");
            }
        }

        /// <summary>
        /// Set from outside this class; any value other than exactly zero, for example 2, disables
        /// Apply and Save.
        /// </summary>
        private int _validationErrors = 0;
        /// <summary>
        /// Gets or sets the validation errors.
        /// </summary>
        /// <value>
        /// The validation errors.
        /// </value>
        public int ValidationErrors
        {
            get { return _validationErrors; }
            set
            {
                if (_validationErrors == value)
                    return;

                _validationErrors = value;
                OnPropertyChanged("ValidationErrors");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Applying this instance.
        /// </summary>
        private bool Applying()
        {
            try
            {
                // When the hook is null, the null-conditional call yields null, which is not equal
                // to false, so only an explicit false from a set hook stops the save.
                if (ApplyChangesInControl?.Invoke() == false)
                    return false;

                using (var repo = ResolveRepository<IBankRepository>())
                {
                    repo.SaveBankverbindung(EditableBankAccount);
                }

                // Set only after the repository save returned without throwing, and never reset,
                // so a later failed apply still lets the window close as saved.
                HasSavedChanges = true;

                return true;
            }
            catch (Exception ex)
            {
                // The user sees a German message with the original message appended and the cause
                // kept as the inner exception, while the trace gets the fully formatted original;
                // the method then falls through to return false.
                var miex = new Exception("Es ist ein Fehler beim Speichern der Bankverbindung aufgetreten.\n" + ex.Message,
                    ex);
                Trace.TraceError($"{nameof(BankAccountEditViewModel)}.{nameof(Applying)}: {ex.Formatted()}");
                ShowMessageBox(miex);
            }
            return false;
        }

        /// <summary>
        /// Saving this instance.
        /// </summary>
        private void Saving()
        {
            // The window closes only when the apply succeeded; a cancelled hook or a failed save
            // leaves it open.
            if (Applying())
                Aborting();
        }

        /// <summary>
        /// Aborting this instance.
        /// </summary>
        private void Aborting()
        {
            Close(HasSavedChanges);
        }

        #endregion
    }
}
