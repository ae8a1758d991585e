using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.Views;
using System.Windows;
using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Base for edit dialogs: Apply stores, Save applies then closes, Abort closes and reports
    /// HasSavedChanges as the dialog result.
    /// </summary>
    internal abstract class DialogEditViewModelBase : WindowViewModelBase
    {
        /// <summary>
        /// Aktion zum Übernahme vom EditItem ausführen.
        /// </summary>        
        protected abstract bool Applying();

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DialogEditViewModelBase"/> mit den erforderlichen
        /// Daten.
        /// </summary>
        protected DialogEditViewModelBase()
        {
            Initialize();
        }

        #region Initialisation

        /// <summary>
        /// Initialisiert diese Instanz.
        /// </summary>
        private void Initialize()
        {
            InitializeCommands();
        }

        /// <summary>
        /// Initialisiert die Commands.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            // Apply and Save are disabled while validation errors exist; Abort always stays
            // enabled.
            ApplyCommand = new DelegateCommand(o =>
            {                
                Applying();
            },
            o => !HasValidationErrors);

            SaveCommand = new DelegateCommand(o =>
            {
                Saving();
            },                
            o => !HasValidationErrors);

            AbortCommand = new DelegateCommand(o =>
            {
                Aborting();
            });
        }

        #endregion

        #region Commands

        /// <summary>
        /// Command zum Übernehmen der Änderungen der EditItem in die Instanz.
        /// </summary>
        public ICommand ApplyCommand { get; protected set; }

        /// <summary>
        /// Command zum Speichern des EditItem.
        /// </summary>        
        public ICommand SaveCommand { get; protected set; }

        /// <summary>
        /// Command zum Abbrechen mit Schließen des Dialogs.
        /// </summary>
        public ICommand AbortCommand { get; protected set; }

        #endregion

        /// <summary>
        /// Ruft einen Wert, der angibt, ob im Dialog Änderungen gespeichert wurden, ab
        /// oder legt diesen fest.
        /// </summary>
        public bool HasSavedChanges { get; set; }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob der Datensatz neu erstellt ist,
        /// oder legt diesen fest.
        /// </summary>
        public bool IsNew { get; protected set; }

        /// <summary>
        /// The dialog closes only when Applying returns true, so a failed apply keeps it open with
        /// its input intact.
        /// </summary>
        protected virtual void Saving()
        {
            if (Applying())
            {
                Aborting();
            }
        }

        protected virtual void Aborting()
        {
            // The dialog result is HasSavedChanges, so aborting after an earlier apply still
            // reports true.
            this.Close(HasSavedChanges, false);
        }
    }
}
