using System;
using System.Diagnostics;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Calls on a client's callback channel from the service side; a client that is gone only
    /// leaves a trace entry.
    /// </summary>
    public static class ProgressCallbackExtensions
    {
        /// <summary>
        /// True while the callback channel can still be used (not closing, closed or faulted). A
        /// callback that is no channel (in-process) counts as open.
        /// </summary>
        public static bool IsOpen(this IProgressCallback client)
        {
            if (client == null)
                return false;
            return !(client is ICommunicationObject channel) || channel.State < CommunicationState.Closing;
        }

        /// <summary>
        /// Sends a status text (null keeps the last one) and a percentage; negative values are
        /// the states the client shows without a bar.
        /// </summary>
        public static void ReportProgress(this IProgressCallback client, string statusText, int progress)
        {
            if (!client.IsOpen())
                return;
            try
            {
                client.OnProgressChanged(statusText, progress);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Fortschritt konnte nicht an den Client gesendet werden: {0}", ex.Message);
            }
        }

        internal static void Log(this IProgressCallback client, TraceEventType type, string message)
        {
            if (!client.IsOpen())
                return;
            try
            {
                switch (type)
                {
                    case TraceEventType.Error:
                        client.LogError(message);
                        break;
                    case TraceEventType.Warning:
                        client.LogWarning(message);
                        break;
                    default:
                        client.LogInfo(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Meldung konnte nicht an den Client gesendet werden: {0}", ex.Message);
            }
        }
    }
}
