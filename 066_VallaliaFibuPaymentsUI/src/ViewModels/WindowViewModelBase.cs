using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Base of the payments window view models: owner window, title, close command and message boxes
    /// of the master-data window view models, with field checks through IDataErrorInfo whose results
    /// the indexer records with <see cref="SetValidationError"/>.
    /// </summary>
    internal abstract class WindowViewModelBase : DrariRia.UI.ViewModels.WindowViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Eingabefehler je Feld; bei jeder Änderung muss SetValidationError aufgerufen werden.
        /// </summary>
        public IDictionary<string, string> ValidationErrors { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Überprüft das Feld und setzt den Validations-Fehler.
        /// </summary>
        public abstract string this[string columnName] { get; }

        /// <summary>
        /// Fehlertext für das ganze Objekt (nicht bei Member-Variablen).
        /// </summary>
        public virtual string Error => null;

        /// <summary>
        /// Gibt an, ob ein Validationsfehler vorliegt.
        /// </summary>
        public virtual bool HasValidationErrors => ValidationErrors.Count > 0;

        private string _busyMessage;

        /// <summary>
        /// Text, der während <c>IsBusy</c> anzeigt, woran gerade gearbeitet wird (OposBelegSearchViewModel setzt ihn).
        /// </summary>
        public string BusyMessage
        {
            get => _busyMessage;
            set
            {
                if (_busyMessage != value)
                {
                    _busyMessage = value;
                    OnPropertyChanged(nameof(BusyMessage));
                }
            }
        }

        /// <summary>
        /// Setzt bzw. entfernt den Validations-Fehler eines Feldes; ein leerer Text entfernt ihn.
        /// </summary>
        protected void SetValidationError(string columnName, string errorText, bool onlyRemove = false)
        {
            if (string.IsNullOrWhiteSpace(columnName)) return;

            ValidationErrors.Remove(columnName);
            if (!onlyRemove && !string.IsNullOrWhiteSpace(errorText))
            {
                ValidationErrors.Add(columnName, errorText);
            }

            OnPropertyChanged(nameof(HasValidationErrors));
        }
    }
}
