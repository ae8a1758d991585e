using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Items
{
    /// <summary>
    /// An editable field of a transfer document that can be compared with and copied to a linked
    /// master value in WertStamm.
    /// </summary>
    public interface ITransferDokumentItemModel
    {
        string Title { get; }

        bool IsReadOnly { get; }

        /// <summary>
        /// The master counterpart whose value AssignItemValueToStamm overwrites.
        /// </summary>
        ITransferDokumentItemModel WertStamm { get; }

        /// <summary>
        /// Read-only view; change it only through AddError and ClearErrors.
        /// </summary>
        ReadOnlyCollection<string> Errors { get; }

        /// <summary>
        /// Gibt an ob die Werte vom Item-Feld zum Stamm übertragen werden 
        /// können und nicht bereits passen
        /// </summary>
        bool CanAssignItemValuesToStamm { get; }

        /// <summary>
        /// Fügt einen Error zum Model hinzu
        /// </summary>
        /// <param name="error"></param>
        void AddError(string error);

        /// <summary>
        /// Löscht alle Errors, welche bisher aufgetreten
        /// </summary>
        void ClearErrors();

        /// <summary>
        /// Übernimmt vom Item-Feld zum Stamm-Feld
        /// </summary>
        void AssignItemValueToStamm();

        /// <summary>
        /// Subscribes to change notifications of the master object. Pair every call with
        /// RemoveStammObjectPropertyChanged so no handler stays attached.
        /// </summary>
        void AddStammObjectPropertyChanged();

        void RemoveStammObjectPropertyChanged();
    }
}
