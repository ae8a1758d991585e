using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Vallalia.Data.Online;
using Vallalia.Data.Online.Licences;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Web;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// The programs the client window starts (not in the first commit; written from its callers frm_Mandant and
    /// AppsControl): the local ones (batch scan, document transfer, stack tracking, connect online) and, through
    /// OnlineService, the online ones; it also reads the account's online licences from the online service.
    /// </summary>
    public class Apps
    {
        private readonly AuthInfo _auth;
        private readonly OnlineService _onlineService;
        private readonly List<Process> _processes = new List<Process>();
        private BackgroundWorker _licenceWorker;

        public Apps(AuthInfo auth)
        {
            _auth = auth ?? throw new ArgumentNullException(nameof(auth));
            _onlineService = new OnlineService(auth);
        }

        /// <summary>Progress of the licence load; UserState is the text to show.</summary>
        public event ProgressChangedEventHandler StatusChanged;

        /// <summary>End of the licence load; Error holds its failure.</summary>
        public event AsyncCompletedEventHandler TaskCompleted;

        /// <summary>The licences of the last load; null until one has ended or after a failed one.</summary>
        public OnlineUserLicences Licences { get; private set; }

        public bool IsProgramActiv => _onlineService.IsOnlineProgramActiv || RunningLocal().Count > 0;

        public string RunningPrograms
        {
            get
            {
                var names = new List<string>();
                var online = _onlineService.RunningOnlinePrograms;
                if (!string.IsNullOrEmpty(online)) names.Add(online);
                foreach (var process in RunningLocal())
                    names.Add(process.ProcessName);
                return string.Join(" | ", names);
            }
        }

        /// <summary>Asks the online service for the account's licences on a worker; TaskCompleted reports the end.</summary>
        public void LoadLicencesAsync()
        {
            if (_licenceWorker != null && _licenceWorker.IsBusy) return;

            _licenceWorker = new BackgroundWorker { WorkerReportsProgress = true };
            _licenceWorker.DoWork += (s, e) =>
            {
                _licenceWorker.ReportProgress(0, "Lizenzen werden ermittelt...");
                int kanzleinr;
                int.TryParse(_auth.Kanzlei, out kanzleinr);
                // The same environment OnlineService hands to the online programs.
                var environment = new AspEnvironment(kanzleinr, _auth.User, _auth.Password, _auth.Webserviceport, _auth.WebserviceCertHash,
                    new Uri(Portal.Connection.Properties.Settings.Default.PortalServer).Host);
                using (var service = OnlineWebServiceCreator.GetFibuService(environment))
                    e.Result = OnlineLicences.GetOnlineUserLicences(service);
            };
            _licenceWorker.ProgressChanged += (s, e) => StatusChanged?.Invoke(this, e);
            _licenceWorker.RunWorkerCompleted += (s, e) =>
            {
                Licences = e.Error == null ? e.Result as OnlineUserLicences : null;
                TaskCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, null));
            };
            _licenceWorker.RunWorkerAsync();
        }

        /// <summary>Ends all programs started from here.</summary>
        public void TerminateAll()
        {
            _onlineService.TerminateAll();
            foreach (var process in RunningLocal())
            {
                try
                {
                    process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // ended meanwhile
                }
            }
            _processes.Clear();
        }

        /// <summary>The document transfer of the account, in its own host (see DtsArgs).</summary>
        public void StartDts(IWin32Window owner, string dokPrefix, string workingDirectory, bool showDownloadWindow)
        {
            Directory.CreateDirectory(workingDirectory);
            Track(Vallalia.Dts.DtsArgs.StartHost(Environment.Is64BitOperatingSystem, _auth, workingDirectory, dokPrefix, showDownloadWindow));
        }

        /// <summary>The batch scan with the seven arguments its start reads.</summary>
        public void StartStapelscan(IWin32Window owner, string workingDirectory)
        {
            Directory.CreateDirectory(workingDirectory);
            Track(StartLocal("Vallalia.Stapelscan.exe", string.Format("{0} {1} {2} {3} \"{4}\" {5} {6}", _auth.Kanzlei, _auth.Mandantnummer, _auth.User,
                _auth.SessionId, workingDirectory, _auth.ColorScanAllowed, _auth.MaxStackSize)));
        }

        public void StartStapelVerfolgung(IWin32Window owner)
        {
            StapelVerfolgung.ShowStapelVerfolgung(owner, _auth);
        }

        public void StartFibu() => _onlineService.StartFibu();

        public void StartSearch() => _onlineService.StartSearch();

        public void StartFaktura() => _onlineService.StartFaktura();

        public void StartWorkflow() => _onlineService.StartWorkflow();

        /// <summary>The cash book: the bookkeeping client in its cash book component ("/p:1").</summary>
        public void StartKasse()
        {
            int kanzleinr;
            int.TryParse(_auth.Kanzlei, out kanzleinr);
            var psi = new ProcessStartInfo("Vallalia.FibuClient.exe", "/p:1") { UseShellExecute = false };
            new AspEnvironment(kanzleinr, _auth.User, _auth.Password, _auth.Webserviceport, _auth.WebserviceCertHash,
                new Uri(Portal.Connection.Properties.Settings.Default.PortalServer).Host).CopyTo(psi.EnvironmentVariables);
            Track(Process.Start(psi));
        }

        /// <summary>The connect-online transfer for the working folder (guess: program name).</summary>
        public void StartConnectOnline(string workingDirectory)
        {
            Directory.CreateDirectory(workingDirectory);
            Track(StartLocal("Vallalia.ConnectOnline.exe", string.Format("{0} {1} {2} \"{3}\"", _auth.Kanzlei, _auth.User, _auth.SessionId, workingDirectory)));
        }

        private static Process StartLocal(string program, string arguments)
        {
            if (!File.Exists(program))
                throw new FileNotFoundException(string.Format("{0} wurde nicht gefunden.", program), program);
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false });
        }

        private void Track(Process process)
        {
            if (process != null)
                _processes.Add(process);
        }

        private List<Process> RunningLocal()
        {
            _processes.RemoveAll(p => p.HasExited);
            return new List<Process>(_processes);
        }
    }
}
