/*
 * Turns an exception from WCF communication with the Kanzleiserver into an OnlineExceptionResult.
 * The result carries a category (Authentication, Communication or Others), a German message for
 * the user and the original exception. GetResult traces the full exception, tests the type in a
 * fixed order and returns on the first match. The specific WCF exceptions are tested before their
 * common base CommunicationException. A quota overflow is detected anywhere in the chain of inner
 * exceptions, and anything unmatched keeps its own message under Others.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.ServiceModel;

#endregion

namespace Vallalia.Data.Online
{
    /// <summary>
    /// Wertet Ausnahmen der Online-Kommunikation aus und liefert eine verständliche Meldung.
    /// </summary>
    public static class OnlineExceptionHandler
    {
        public static OnlineExceptionResult GetResult(Exception exception)
        {
            // ToString runs before any type test, so a null exception fails here with a
            // NullReferenceException.
            Trace.TraceError(exception.ToString());

            // Only a fault whose detail is UnauthorizedAccessDetails counts as an authentication
            // error, and it uses the message sent by the server. Other FaultException types fall
            // through to the CommunicationException test below.
            if (exception is FaultException<Vallalia.Security.UnauthorizedAccessDetails> faultException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Authentication,
                    faultException.Detail.Message,
                    exception
                );
            }

            if (exception is System.ServiceModel.Security.MessageSecurityException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Authentication,
                    "Fehler bei der Anmeldung am Kanzleiserver. Stellen Sie sicher, dass der ASP.Client Benutzer in der Kanzlei angelegt ist und Sie im ASP.Client angemeldet sind.",
                    exception
                );
            }

            if (exception is EndpointNotFoundException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Die Verbindung zum Kanzleiserver ist unterbrochen. Versuchen Sie es bitte später nochmal oder melden Sie sich in der Kanzlei.",
                    exception
                );
            }

            if (exception is TimeoutException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Zeitüberschreitung beim anfordern der Daten.",
                    exception
                );
            }

            if (exception is ProtocolException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Client-Datentransferprotokoll stimmt nicht mit dem Kanzleiserver überein.",
                    exception
                );
            }
            if (exception is PoisonMessageException)
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Die zu verarbeitende Nachricht ist beschädigt.",
                    exception
                );
            }
            // A CommunicationException with a QuotaExceededException anywhere in its chain is
            // excluded here, so it gets the size message below. For example, a
            // CommunicationException whose InnerException is a QuotaExceededException is reported
            // as too large.
            if (exception is CommunicationException && !IsQuotaExceededException(exception))
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Eine Verbindung zum Kanzleiserver ist nicht möglich",
                    exception
                );
            }

            // This also matches exceptions of any other type whose inner chain contains a
            // QuotaExceededException.
            if (IsQuotaExceededException(exception))
            {
                return new OnlineExceptionResult
                (
                    OnlineExceptionType.Communication,
                    "Die Daten überschreiten die maximal erlaubte Größe.",
                    exception
                );
            }

            return new OnlineExceptionResult
            (
                OnlineExceptionType.Others,
                exception.Message,
                exception
            );
        }

        /// <summary>
        /// Tests ex itself first, then each InnerException in turn, and stops at the first
        /// QuotaExceededException or at the end of the chain.
        /// </summary>
        private static bool IsQuotaExceededException(Exception ex)
        {
            while (true)
            {
                if (ex is QuotaExceededException)
                    return true;

                if (ex.InnerException == null)
                    return false;

                ex = ex.InnerException;
            }
        }
    }

    /// <summary>
    /// Ergebnis von <see cref="OnlineExceptionHandler.GetResult"/>.
    /// </summary>
    public sealed class OnlineExceptionResult
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create results.
        /// </summary>
        internal OnlineExceptionResult(OnlineExceptionType type, string message, Exception ex)
        {
            Type = type;
            Message = message;
            Exception = ex;
        }

        public OnlineExceptionType Type { get; }

        public string Message { get; }

        public Exception Exception { get; }
    }
}
