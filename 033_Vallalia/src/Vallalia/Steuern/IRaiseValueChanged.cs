using System;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Interface für die Mitteilung, das der Wert geändert wurde
    /// </summary>
    public interface IRaiseValueChanged
    {
        event EventHandler<ValueChangedEventArgs> ValueChanged;
        void RaiseValueChanged(ValueChangeReasen reason);
        /// <summary>
        /// The overload with a reason lets listeners tell calculation, outline and setting changes
        /// apart.
        /// </summary>
        void RaiseValueChanged();
    }
}
