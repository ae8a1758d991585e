using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    /// <summary>
    /// Model für die Filter
    /// </summary>
    interface IFilterBuchungenItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Der eindeutige Identifier
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Ob die Filteroberfläche sichtbar ist
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Welcher Text angezeigt wird
        /// </summary>
        string Text { set; get; }

        /// <summary>
        /// Zeigt an ob sich Wert geändert hat
        /// </summary>
        bool IsValueChanged { get; }

        /// <summary>
        /// Gibt den Filterwert zum Filtern aus
        /// </summary>
        object FilterValue { get; }

        /// <summary>
        /// Methode für die Zurücksetzung
        /// </summary>
        void Reset();

        /// <summary>
        /// Copies the state of another filter item of the same kind into this one.
        /// </summary>
        void AssignFrom(IFilterBuchungenItemModel item);
    }
}
