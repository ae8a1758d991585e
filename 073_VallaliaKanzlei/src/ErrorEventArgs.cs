/*
 * Carries an error for the context menu's error event as a message plus an optional exception;
 * Cancel is inherited from CancelEventArgs and starts as false.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Übergabeparameter für das Auftreten eines Fehlers des <see cref="AuftragContextMenuStrip">AuftragContextMenu</see>.
    /// </summary>
    public class ErrorEventArgs : CancelEventArgs
    {
        private readonly String message;
        private readonly Exception exception;

        internal ErrorEventArgs(Exception exception) : base()
        {
            // This constructor requires an exception and takes its Message as the error
            // description.
            this.exception = exception ?? throw new ArgumentNullException("exception");
            this.message = exception.Message;
        }

        internal ErrorEventArgs(String message, Exception exception)
            : base()
        {
            // Either part may be given alone, but not both missing; with only an exception,
            // Message stays null or empty, and with only a message, Exception is null.
            if (String.IsNullOrEmpty(message) && exception == null)
            {
                throw new ArgumentException("Weder Fehlerbeschreibung noch Ausnahme angegeben.");
            }

            this.exception = exception;
            this.message = message;
        }

        /// <summary>
        /// Liefert die <see cref="Exception">Ausnahme</see> zum Fehler.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }

        /// <summary>
        /// Liefert die Fehlerbeschreibung.
        /// </summary>
        public String Message
        {
            get { return message; }
        }
    }
}
