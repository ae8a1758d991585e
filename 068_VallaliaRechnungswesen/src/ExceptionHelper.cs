/*
 * Logs an exception with Trace and then shows the user one German message chosen by the
 * exception's type. The type checks run in a fixed order, and the first one that matches wins.
 * Known WCF transport errors get fixed message boxes. An UnauthorizedAccessDetails fault opens
 * AccessDeniedDialog. Other faults and anything left unmatched go to ExceptionHandler.Show. Quota
 * errors are found even when they are wrapped, by walking the InnerException chain.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Security;
using Vallalia.Common;
using Vallalia.Security;

namespace Vallalia.Rechnungswesen
{
   internal static class ExceptionHelper
   {
      /// <summary>
      /// Recursively follows InnerException until it finds a QuotaExceededException (true) or the
      /// chain ends (false). For example, a CommunicationException wrapping a
      /// QuotaExceededException gives true on the second call.
      /// </summary>
      private static Boolean IsQuotaExceededException(Exception ex)
      {
         if (ex is QuotaExceededException)
            return true;

         if (ex.InnerException == null)
            return false;

         return IsQuotaExceededException(ex.InnerException);
      }


      internal static void ShowError(System.Windows.Forms.IWin32Window owner, Exception exception)
      {
         // Tracing happens before any branch, so every exception is logged, whichever dialog
         // follows.
         System.Diagnostics.Trace.TraceError(exception.ToString());

         if (exception is EndpointNotFoundException)
         {
            System.Windows.Forms.MessageBox.Show(owner, "Die Verbindung zum Kanzleiserver ist unterbrochen. Versuchen Sie es bitte später nochmal oder melden Sie sich in der Kanzlei.", "Verbindung zum Server unterbrochen", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }

         if (exception is MessageSecurityException)
         {
            System.Windows.Forms.MessageBox.Show(owner, "Fehler bei der Anmeldung am Kanzleiserver. Stellen Sie sicher, dass Sie im ASP.Client angemeldet sind.", "Fehler bei der Anmeldung am Kanzleiserver", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }
         if (exception is TimeoutException)
         {
            System.Windows.Forms.MessageBox.Show(owner, "Zeitüberschreitung beim anfordern der Daten.", "Zeitüberschreitung", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }
         if (exception is ProtocolException)
         {
            System.Windows.Forms.MessageBox.Show(owner, "Client-Datentransferprotokoll stimmt nicht mit dem Kanzleiserver überein.", "Unterschiedliche Datentransferprotokolle", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }

         if (exception is PoisonMessageException)
         {
            System.Windows.Forms.MessageBox.Show(owner, "Die zu verarbeitende Nachricht ist beschädigt.", "Nachricht beschädigt", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }

         // This must come before the plain FaultException check because FaultException<T> derives
         // from FaultException. Otherwise access-denied faults would reach the generic handler.
         if (exception is FaultException<UnauthorizedAccessDetails>)
         {
            AccessDeniedDialog.ShowDialog(owner, ((FaultException<UnauthorizedAccessDetails>)exception).Detail.Message);
            return;
         }

         if (exception is FaultException)
         {
            ExceptionHandler.Show(owner, exception);
            return;
         }
         // In WCF, CommunicationException is the base of the endpoint, security, protocol,
         // poison-message and fault exceptions, so this test must stay after them. Excluding quota
         // errors lets a CommunicationException that wraps one fall through to the size message
         // below.
         if (exception is CommunicationException && !IsQuotaExceededException(exception))
         {
            System.Windows.Forms.MessageBox.Show(owner, "Eine Verbindung zum Kanzleiserver ist nicht möglich", "Keine Verbindung", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }
         // Reached only when no earlier branch matched, so this covers quota exceptions, including
         // those wrapped in a CommunicationException.
         if (IsQuotaExceededException(exception))
         {
            System.Windows.Forms.MessageBox.Show(owner, "Die Daten überschreiten die maximal erlaubte Größe.", "Zu große Daten", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return;
         }
         // This is the fallback for every type not matched above.
         ExceptionHandler.Show(owner, exception);
      }

   }
}
