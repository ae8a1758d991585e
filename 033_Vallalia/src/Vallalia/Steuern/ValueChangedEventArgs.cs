using System;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Daten für das Ereignis <see cref="IRaiseValueChanged.ValueChanged"/>: der Grund, aus dem der Wert geändert wurde.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(ValueChangeReasen reason)
        {
            this.Reason = reason;
        }

        /// <summary>
        /// Grund der Änderung (Berechnung, Gliederung, Einstellung, Changed-Flag); <see cref="ValueChangeReasen.None"/>
        /// für die Änderung ohne Grund.
        /// </summary>
        public ValueChangeReasen Reason { get; }
    }
}
