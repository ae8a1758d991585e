namespace vallalia.workflow3online {
    using System.Diagnostics;
    using Vallalia.Diagnostics;

    /// <summary>
    /// Protokolldatei des Clients: meldet einen <see cref="LogFileTraceListener"/> bei <see cref="Trace"/> an.
    /// </summary>
    internal static class ClientLogfileTraceListener {

        internal static LogFileTraceListener Create() {
            var listener = new LogFileTraceListener(null, "vallalia.workflow3online", Properties.AppSettings.Default.MaxLogAgeDays);
            Trace.Listeners.Add(listener);
            return listener;
        }
    }
}
