using System;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Steuert das Verhalten zum automatischen Beginnen von Drag-Vorgängen
    /// bei einer Auswahl.
    /// </summary>
    [Serializable()]
    public enum DragMode
    {
        /// <summary>
        /// Ein Drag und Drop-Vorgang muss durch einen manuellen Aufruf der DoDragDrop-Methode
        /// eingeleitet werden. <see cref="Control.DoDragDrop"/>
        /// </summary>
        Manual,
        /// <summary>
        /// Ein Drag und Drop-Vorgang wird automatisch gestartet, wenn Sie im Hauptklientbereich
        /// des ProfessionalFlexGrid-Steuerelements die Maustaste gedrückt halten und den Mauszeiger bewegen.
        /// <see cref="DragDropEffects"/>
        /// </summary>
        Automatic,
        /// <summary>
        /// Die Zielanwendetung kopiert die Daten aus der Quelle.
        /// <see cref="DragDropEffects.Copy"/>
        /// </summary>
        AutomaticCopy,
        /// <summary>
        /// Die Zielapplikation verschiebt die Daten von der Quelle in das Ziel.
        /// <see cref="DragDropEffects.Copy"/>
        /// <see cref="DragDropEffects.Move"/>
        /// </summary>
        AutomaticMove,
        /// <summary>
        /// Das OnQueryStartDrag-Ereignis wird ausgelöst, wenn Sie im Hauptklientbereich des
        /// ProfessionalFlexGrid-Steuerelements die Maustaste gedrückt halten und den Mauszeiger
        /// bewegen.
        /// <see cref="ProfessionalFlexGrid.OnQueryStartDrag"/>
        /// </summary>
        Advanced
    }
}
