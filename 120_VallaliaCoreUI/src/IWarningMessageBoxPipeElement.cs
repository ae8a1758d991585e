using Vallalia.Core.UI.Dialogs;
using System;

namespace Vallalia.Core.UI
{
    /// <summary>
    /// Schnittstelle für ein Element einer WarningMessageBoxPipe.
    /// Anzeigemethode festlegen, Ergebnis zurück
    /// </summary>
    public interface IWarningMessageBoxPipeElement
    {
        /// <summary>
        /// Festlegen der Anzeigemethode
        /// </summary>
        /// <param name="messageBoxMethod">Methode mit den Parametern der WarningMessageBox</param>
        void SetMethod(Func<VallaliaDialogCommandWrapper, VallaliaDialogCommandWrapper, bool> messageBoxMethod);
    }
}
