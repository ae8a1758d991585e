/*
 * Launches four external online client programs with the connection settings copied into their
 * environment, and ties them to one relay session fetched from YellowpagesRequests. Each Start
 * method brings an already running client to the front or requests the relay and then starts the
 * executable. A one-minute timer sends keep-alive calls while the session is used. Exit events are
 * marshalled to the constructing thread and release finished processes. Once none is left running,
 * the timer stops, the relay is ended and its id cleared, so the next start requests a fresh
 * relay.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Web;

namespace Vallalia.Kanzlei.Scan
{
    internal class OnlineService
    {
        private readonly AspEnvironment _aspEnv;
        /// <summary>
        /// One handle per client; null before the first start and again after process_Exited has
        /// disposed it.
        /// </summary>
        private Process _fibuProcess, _searchProcess, _fakturaProcess, _workflowProcess;
        private readonly AuthInfo _auth;
        /// <summary>
        /// Relay session id from StartRinet; null or empty means no relay is open, which lets
        /// StartRinetService request one.
        /// </summary>
        private string _rinetId;
        private readonly Timer _keepAliveTimer;
        /// <summary>
        /// Captured together with the thread id so that exit events raised on other threads can be
        /// posted back to the constructing thread.
        /// </summary>
        private readonly System.Threading.SynchronizationContext _uiContext;
        private readonly int _uiThreadId;

        internal OnlineService(AuthInfo auth)
        {
            _auth = auth;
            _uiContext = System.Threading.SynchronizationContext.Current;
            _uiThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            int kanzleinr;
            // A Kanzlei value that is not a number leaves kanzleinr at 0 instead of throwing.
            int.TryParse(auth.Kanzlei, out kanzleinr);
            // Only the host part of the portal setting is passed on; new Uri throws if the setting
            // is not an absolute URI.
            _aspEnv = new AspEnvironment(kanzleinr, auth.User, auth.Password, auth.Webserviceport, auth.WebserviceCertHash,
                new Uri(Portal.Connection.Properties.Settings.Default.PortalServer).Host);

            // A Windows Forms timer, so Tick runs on the UI message loop; 60000 ms is one
            // keep-alive call per minute.
            _keepAliveTimer = new Timer { Interval = 60000 };
            _keepAliveTimer.Tick += _keepAliveTimer_Tick;
            _keepAliveTimer.Start();
        }

        /// <summary>
        /// Looks at the Fibu process only; the other clients do not count here.
        /// </summary>
        internal bool IsOnlineProgramActiv
        {
            get
            {
                if (_fibuProcess == null)
                    return false;
                return !_fibuProcess.HasExited;
            }
        }
        /// <summary>
        /// Lists the main module names of a running Fibu and Search client, joined with " | ", e.g.
        /// both running gives "Vallalia.FibuClient.exe | Vallalia.WebSearchClient.exe"; empty when
        /// neither runs.
        /// </summary>
        internal string RunningOnlinePrograms
        {
            get
            {
                var text = string.Empty;
                if (_fibuProcess != null && !_fibuProcess.HasExited)
                    text += _fibuProcess.MainModule.ModuleName;
                if (_searchProcess != null && !_searchProcess.HasExited)
                    text += string.IsNullOrEmpty(text) ? _searchProcess.MainModule.ModuleName : " | " + _searchProcess.MainModule.ModuleName;

                return text;
            }
        }

        internal void StartFibu()
        {
            // A second start request focuses the existing window instead of launching another
            // copy.
            if (_fibuProcess != null && !_fibuProcess.HasExited)
            {
                Common.Win32.SetForegroundWindow(_fibuProcess.MainWindowHandle);
                return;
            }

            // The relay is requested before the client starts, so the client comes up with a
            // session already open.
            StartRinetService();

            // UseShellExecute must be false for the EnvironmentVariables filled on the next line
            // to reach the child process.
            var psi = new ProcessStartInfo(@"Vallalia.FibuClient.exe") { UseShellExecute = false };
            _aspEnv.CopyTo(psi.EnvironmentVariables);

            _fibuProcess = Process.Start(psi);
            if (_fibuProcess == null)
                throw new InvalidOperationException(@"Vallalia.FibuClient.exe konnte nicht gestartet werden.");

            System.Diagnostics.Trace.TraceInformation(@"Start Vallalia.FibuClient.exe process (PID {0})", _fibuProcess.Id);

            // Without EnableRaisingEvents the Exited handler would never fire, and the relay would
            // never be stopped.
            _fibuProcess.EnableRaisingEvents = true;
            _fibuProcess.Exited += process_Exited;
        }
        internal void StartSearch()
        {
            if (_searchProcess != null && !_searchProcess.HasExited)
            {
                Common.Win32.SetForegroundWindow(_searchProcess.MainWindowHandle);
                return;
            }
            StartRinetService();

            var psi = new ProcessStartInfo(@"Vallalia.WebSearchClient.exe") { UseShellExecute = false };
            _aspEnv.CopyTo(psi.EnvironmentVariables);

            _searchProcess = Process.Start(psi);
            if (_searchProcess == null)
                throw new InvalidOperationException(@"Vallalia.WebSearchClient.exe konnte nicht gestartet werden.");

            System.Diagnostics.Trace.TraceInformation(@"Start Vallalia.WebSearchClient.exe process (PID {0})", _searchProcess.Id);

            _searchProcess.EnableRaisingEvents = true;
            _searchProcess.Exited += process_Exited;
        }
        public void StartFaktura()
        {
            if (_fakturaProcess != null && !_fakturaProcess.HasExited)
            {
                Common.Win32.SetForegroundWindow(_fakturaProcess.MainWindowHandle);
                return;
            }

            // Same pattern as StartFibu: focus if running, open relay, start with copied
            // environment, subscribe to exit.
            StartRinetService();

            var psi = new ProcessStartInfo(@"Vallalia.Faktura.Online.exe") { UseShellExecute = false };
            _aspEnv.CopyTo(psi.EnvironmentVariables);

            _fakturaProcess = Process.Start(psi);
            if (_fakturaProcess == null)
                throw new InvalidOperationException(@"Vallalia.Faktura.Online.exe konnte nicht gestartet werden.");

            System.Diagnostics.Trace.TraceInformation(@"Start Vallalia.Faktura.Online.exe process (PID {0})", _fakturaProcess.Id);

            _fakturaProcess.EnableRaisingEvents = true;
            _fakturaProcess.Exited += process_Exited;
        }

        public void StartWorkflow()
        {
            if (_workflowProcess != null && !_workflowProcess.HasExited)
            {
                Common.Win32.SetForegroundWindow(_workflowProcess.MainWindowHandle);
                return;
            }

            StartRinetService();

            var psi = new ProcessStartInfo(@"vallalia.workflow3online.exe") { UseShellExecute = false };
            _aspEnv.CopyTo(psi.EnvironmentVariables);

            _workflowProcess = Process.Start(psi);
            if (_workflowProcess == null)
                throw new InvalidOperationException(@"vallalia.workflow3online.exe konnte nicht gestartet werden.");

            System.Diagnostics.Trace.TraceInformation(@"Start vallalia.workflow3online.exe process (PID {0})", _workflowProcess.Id);

            _workflowProcess.EnableRaisingEvents = true;
            _workflowProcess.Exited += process_Exited;
        }

        /// <summary>Ends the online programs still running (the session has ended); their exit stops the relay.</summary>
        internal void TerminateAll()
        {
            // The array takes the current four fields; null slots and already exited processes are
            // skipped.
            foreach (var process in new[] { _fibuProcess, _searchProcess, _fakturaProcess, _workflowProcess })
            {
                if (process != null && !process.HasExited)
                    process.Kill();
            }
        }

        private void StartRinetService()
        {
            // An open session is reused, so starting several clients shares one relay id.
            if (!string.IsNullOrEmpty(_rinetId))
                return;

            // With Fibu or Search still running the call returns without requesting a relay.
            if (_fibuProcess != null && !_fibuProcess.HasExited)
                return;
            if (_searchProcess != null && !_searchProcess.HasExited)
                return;

            _rinetId = YellowpagesRequests.StartRinet(_auth);
            // Restarts the timer after process_Exited stopped it when the previous session ended.
            _keepAliveTimer.Start();
        }
        private void _keepAliveTimer_Tick(object sender, EventArgs e)
        {
            // Keep-alive is sent only while Fibu or Search is running; otherwise the tick does
            // nothing.
            if ((_fibuProcess == null || _fibuProcess.HasExited) && (_searchProcess == null || _searchProcess.HasExited))
                return;

            YellowpagesRequests.KeepAliveRinet(_auth, _rinetId);
        }
        /// <summary>
        /// Raised on a thread-pool thread, since no SynchronizingObject is set, and posted to the UI
        /// context captured at construction when one exists. It returns while the
        /// Fibu process is still running, so the other processes are only released once Fibu has
        /// ended or was never started.
        /// </summary>
        private void process_Exited(object sender, EventArgs e)
        {
            // Re-posts itself so that the field updates and the timer stop below run on the UI
            // thread; with no captured context it continues on the calling thread.
            if (_uiContext != null && System.Threading.Thread.CurrentThread.ManagedThreadId != _uiThreadId)
            {
                _uiContext.Post(state => process_Exited(sender, e), null);
                return;
            }

            if (_fibuProcess != null && !_fibuProcess.HasExited)
                return;

            if (_fibuProcess != null)
            {
                _fibuProcess.Exited -= process_Exited;
                _fibuProcess.Dispose();
                _fibuProcess = null;
            }

            // Only processes that have actually exited are disposed and nulled; a still running
            // client keeps its handle.
            if (_searchProcess != null && _searchProcess.HasExited)
            {
                _searchProcess.Exited -= process_Exited;
                _searchProcess.Dispose();
                _searchProcess = null;
            }

            if (_fakturaProcess != null && _fakturaProcess.HasExited)
            {
                _fakturaProcess.Exited -= process_Exited;
                _fakturaProcess.Dispose();
                _fakturaProcess = null;
            }
            
            if (_workflowProcess != null && _workflowProcess.HasExited)
            {
                _workflowProcess.Exited -= process_Exited;
                _workflowProcess.Dispose();
                _workflowProcess = null;
            }

            // If any client is still running, the relay stays open and a later exit event repeats
            // this check.
            if ((_fibuProcess != null && !_fibuProcess.HasExited) || (_searchProcess != null && !_searchProcess.HasExited) || (_fakturaProcess != null && !_fakturaProcess.HasExited) || (_workflowProcess != null && !_workflowProcess.HasExited))
                return;

            _keepAliveTimer.Stop();
            YellowpagesRequests.StopRinet(_auth, _rinetId);
            // Clearing the id lets the next Start call open a new relay through StartRinetService.
            _rinetId = null;
        }
    }
}
