using System;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Daten der Ereignisse einer Meldung: der Knopf, mit dem sie geschlossen wurde (<see cref="MbButtons.None"/>,
    /// solange sie offen ist).
    /// </summary>
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs(MbButtons result = MbButtons.None)
        {
            Result = result;
        }

        public MbButtons Result { get; }
    }
}
