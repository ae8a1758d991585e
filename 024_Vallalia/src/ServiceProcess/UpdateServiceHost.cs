/*
 * Runs a Windows service that exposes an update service object through a WCF endpoint on a named
 * pipe. OnStart calls Start, which registers a log-file trace listener once, then builds and opens
 * a ServiceHost around one AspUpdateService instance. If startup throws, the error goes to the
 * event log and Stop is queued on a background task. OnStop disposes that instance, closes the
 * host, then flushes and detaches the listener.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading.Tasks;
using Vallalia.Deployment;
using Vallalia.Diagnostics;

namespace Vallalia.ServiceProcess
{
    [DesignerCategory("Code")]
    internal class UpdateServiceHost : ServiceBase
    {
        private ServiceHost svcHost;
        private LogFileTraceListener traceListener;
        private IContainer components;

        public UpdateServiceHost() : base()
        {
            this.InitializeComponent();
            ServiceName = "vallalia.aspclient.update";
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                Start();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(string.Format("{0} konnte nicht initialisiert werden und wird beendet: {1}", "vallalia.aspclient.update", ex), EventLogEntryType.Error);
                // Stop is handed to the thread pool instead of being called inside OnStart, so
                // OnStart returns first.
                Task.Run(new Action(Stop));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Start()
        {
            // Closing any earlier host lets Start run again without leaving the old endpoint open.
            svcHost?.Close();

            var logDirectory = AppInfo.LogDirectory;
            // The listener is added only on the first Start, so a restart does not log each
            // message twice.
            if (traceListener is null)
            {
                traceListener = new LogFileTraceListener(logDirectory, 120);
                Trace.Listeners.Add(traceListener);
            }
            LogInfo("vallalia.aspclient Updatedienst wird gestartet.");

            var instance = new AspUpdateService(this);
            Uri baseAddress = ServiceAddress.Map(@"net.pipe://localhost/4B62DB6C-F090-4152-AD21-099C2D5C5927");
            // Passing an object makes the host serve every call with that one instance, which
            // OnStop later reads back through SingletonInstance.
            svcHost = new ServiceHost(instance, baseAddress);

            var nb = ServiceAddress.CreateBinding();
            svcHost.AddServiceEndpoint(typeof(IAspUpdateService), nb, baseAddress);
            svcHost.Open();

            LogInfo("Der vallalia.aspclient Updatedienst ist erreichbar unter " + baseAddress.AbsoluteUri);

            Trace.Flush();
        }

        /// <summary>
        /// Both steps are skipped when no host was created.
        /// </summary>
        protected override void OnStop()
        {
            (svcHost?.SingletonInstance as AspUpdateService)?.Dispose();

            LogInfo("vallalia.aspclient Updatedienst wird beendet...");
            svcHost?.Close();
            LogInfo("vallalia.aspclient Updatedienst wurde beendet.");

            if (traceListener is { })
            {
                Trace.Flush();
                // The listener is detached before it is closed so later Trace calls do not reach
                // it.
                Trace.Listeners.Remove(traceListener);
                traceListener.Close();
            }
        }

        internal void LogInfo(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }

        internal void LogWarning(string format, params object[] args)
        {
            Trace.TraceWarning(format, args);
            // The same format and arguments go to the trace log and the event log.
            EventLog.WriteEntry(string.Format(format, args), EventLogEntryType.Warning);
        }

        internal void LogError(string format, params object[] args)
        {
            Trace.TraceError(format, args);
            EventLog.WriteEntry(string.Format(format, args), EventLogEntryType.Error);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
