using System.Threading;
using System.Threading.Tasks;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.UI
{
    /// <summary>
    /// Schnittstelle für eine Verkettung von Abfragen mit Hilfe der WarningMessageBox.
    /// Es können Abfragen durch returnen der Werte gesteuert werden.
    /// </summary>
    public interface IWarningMessageBoxPipe
    {
        /// <summary>
        /// Ausführung der Verkettung
        /// </summary>
        /// <returns>Task (auswertbar als bool)</returns>
        Task Run(CancellationTokenSource tokenSource);

        /// <summary>
        /// Hinzufügen eines beliebigen Elements zur Verkettung
        /// </summary>
        /// <param name="element">IWarningMessageBoxPipeElement</param>
        void Add(IWarningMessageBoxPipeElement element);

        /// <summary>
        /// Abbruch der Verkettung
        /// </summary>
        void Cancel();
    }
}
