/*
 * Turns an exception from a server call into a message for the user. The full exception text is
 * first written to the trace log. Then the first matching branch of a chain of type tests picks a
 * fixed German message box, the access-denied dialog, or the general exception handler. Branch
 * order matters because several of the tested types derive from CommunicationException or
 * FaultException, so the more specific types must be tested before the general ones.
 */
using Vallalia.Common;
using Vallalia.Data;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    public static class ClientExceptionHelper
    {
        /// <summary>
        /// Walks the InnerException chain recursively and returns true as soon as any level is a
        /// QuotaExceededException, so a quota error wrapped inside another exception is still
        /// found. It returns false when the end of the chain is reached.
        /// </summary>
        private static bool IsQuotaExceededException(Exception ex)
        {
            var quotaExceededException = ex as QuotaExceededException;
            if (quotaExceededException != null)
            {
                return true;
            }

            if (ex.InnerException == null)
                return false;

            return IsQuotaExceededException(ex.InnerException);
        }

        /// <summary>
        /// The exception must not be null, because ToString is called on it before any type test.
        /// </summary>
        public static void ShowError(IWin32Window owner, Exception exception)
        {
            // Logged before any dialog, so the full text and stack trace are kept while the user
            // sees only a short message.
            Trace.TraceError(exception.ToString());

            // EndpointNotFoundException and the later-tested ProtocolException,
            // PoisonMessageException and FaultException all derive from CommunicationException, so
            // they must come before the generic CommunicationException branch near the end. A
            // CommunicationException whose inner chain holds a QuotaExceededException skips that
            // branch and gets the size message instead, e.g. a CommunicationException wrapping a
            // QuotaExceededException shows "Zu große Daten".
            if (exception is EndpointNotFoundException)
            {
                MessageBox.Show(owner, "Die Verbindung zum Kanzleiserver ist unterbrochen. Versuchen Sie es bitte später nochmal oder melden Sie sich in der Kanzlei.", "Verbindung zum Server unterbrochen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (exception is System.ServiceModel.Security.MessageSecurityException)
            {
                MessageBox.Show(owner, "Fehler bei der Anmeldung am Kanzleiserver. Stellen Sie sicher, dass Sie im ASP.Client angemeldet sind.", "Fehler bei der Anmeldung am Kanzleiserver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (exception is TimeoutException)
            {
                MessageBox.Show(owner, "Zeitüberschreitung beim anfordern der Daten.", "Zeitüberschreitung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (exception is System.ServiceModel.ProtocolException)
            {
                MessageBox.Show(owner, "Client-Datentransferprotokoll stimmt nicht mit dem Kanzleiserver überein.", "Unterschiedliche Datentransferprotokolle", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (exception is PoisonMessageException)
            {
                MessageBox.Show(owner, "Die zu verarbeitende Nachricht ist beschädigt.", "Nachricht beschädigt", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (exception is FaultException<Security.UnauthorizedAccessDetails>)
            {
                // The typed fault is tested before the plain FaultException branch, which would
                // otherwise catch it; the message from the fault detail is passed to the dialog.
                Security.AccessDeniedDialog.ShowDialog(owner, (exception as FaultException<Security.UnauthorizedAccessDetails>).Detail.Message);
            }
            else if (exception is FaultException)
            {
                // Alles andere von WCF wird generisch behandelt
                ExceptionHandler.Show(owner, exception);
            }
            else if (exception is CommunicationException && !IsQuotaExceededException(exception))
            {
                // Alle nicht von WCF kommenden
                MessageBox.Show(owner, "Eine Verbindung zum Kanzleiserver ist nicht möglich", "Keine Verbindung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (IsQuotaExceededException(exception))
            {
                // Allgemeiner Fehler bei Überschreiten der Grenzen WCF
                MessageBox.Show(owner, "Die Daten überschreiten die maximal erlaubte Größe.", "Zu große Daten", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Also reached for TimeoutException subclasses only if not matched above.
                ExceptionHandler.Show(owner, exception);
            }
        }
    }
}
