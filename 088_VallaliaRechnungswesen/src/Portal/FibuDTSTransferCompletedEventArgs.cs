using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Portal
{
    /// <summary>
    /// Ereignisdaten für den Abschluss eines DTS-Abruf.
    /// </summary>
    public sealed class FibuDTSTransferCompletedEventArgs : EventArgs
    {
        internal FibuDTSTransferCompletedEventArgs(bool cancelled, Exception errorException, IEnumerable<string> errors)
        {
            this.ErrorException = errorException;
            // A null error list becomes an empty one. The entries are copied, so later changes to
            // the caller's list do not show up in Errors.
            this.Errors = (errors ?? Array.Empty<string>()).ToList().AsReadOnly();
            this.Cancelled = cancelled;
        }

        /// <summary>
        /// Die Ausnahme, die beim Upload aufgetreten ist, null wenn keine Probleme.
        /// </summary>
        public Exception ErrorException { get; }

        /// <summary>
        /// Die Fehler die beim Transfer aufgetreten sind.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Errors { get; }

        /// <summary>
        /// Gibt ein Wert zurück, der angibt, ob ein asynchroner Vorgang abgebrochen wurde.
        /// </summary>
        public bool Cancelled { get; }
    }
}
