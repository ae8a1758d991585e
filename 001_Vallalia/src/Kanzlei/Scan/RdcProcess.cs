/*
 * Starts the Windows Remote Desktop client (mstsc.exe) for one terminal server once a relay
 * connection is up, and ends both together. The constructor registers plugins, creates or updates
 * a per-server .rdp file under the user's roaming application data folder, and writes a registry
 * value named after the server's alternate address. It then asks YellowpagesV2 to start the relay
 * asynchronously. Only when that completes are mstsc.exe and a one-minute keep-alive timer
 * started; relay errors only show a message. When mstsc exits, the relay is disconnected and
 * ProcessExited fires, and Dispose closes the relay, stops the timer and kills a still-running
 * client.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Net;
using Vallalia.Win32;
using Microsoft.Win32;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another AppDomain use an instance through a
    /// proxy rather than a copy.
    /// </summary>
    public class RdcProcess : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Stays null until the relay start completes and is set back to null by Dispose, so
        /// ProcessId must only be read while the client is running.
        /// </summary>
        private Process _process;
        private readonly AuthInfo _auth;
        private readonly TerminalServer _ts;
        private readonly IWin32Window _owner;
        /// <summary>
        /// Resolution index: 0 to 4 select fixed window sizes, and any other value means full
        /// screen, in both CheckRdpSettings and GetResolutionString.
        /// </summary>
        private readonly int _resolution;
        private readonly bool _multiMon;
        private YellowpagesV2 _ypHandler;
        private Timer _keepAliveTimer;
        private string _rinetdConnectionId;

        private const string ConstVallaliaServerAdr = "www.remote-office.example";

        /// <summary>
        /// Everything up to the relay request runs synchronously, and a null ts makes CheckRdpFile
        /// throw ArgumentException before any relay is started. The .rdp file is prepared first so
        /// that the completion handler finds it on disk.
        /// </summary>
        public RdcProcess(IWin32Window owner, AuthInfo auth, TerminalServer ts, int res, bool multiMon)
        {
            _owner = owner;
            _auth = auth;
            _ts = ts;
            _resolution = res;
            _multiMon = multiMon;

            CheckRdcPlugins();
            CheckRdpFile(ts, res, multiMon);

            StartRemoteDesktopClient();
        }

        /// <summary>
        /// The handlers are attached before StartRInetd so that a completion or error raised during
        /// the call is not missed; the client itself is launched later, from
        /// ypHandler_StartRInetdCompleted.
        /// </summary>
        private void StartRemoteDesktopClient()
        {
            _ypHandler = new YellowpagesV2(_auth, _ts);
            _ypHandler.StartRInetdCompleted += ypHandler_StartRInetdCompleted;
            _ypHandler.RInetdError += ypHandler_RInetdError;
            _ypHandler.StartRInetd();
        }

        /// <summary>
        /// Throws a NullReferenceException before the client has started or after Dispose, because
        /// _process is null then.
        /// </summary>
        internal int ProcessId
        {
            get { return _process.Id; }
        }

        internal TerminalServer TerminalServer
        {
            get { return _ts; }
        }

        internal Process Process
        {
            get { return _process; }
        }

        /// <summary>
        /// Runs once the relay is up and builds the same path as CheckRdpFile. If the file has
        /// disappeared in the meantime, the relay is disconnected and ProcessExited is raised, so
        /// listeners clean up as if the client had ended.
        /// </summary>
        private void ypHandler_StartRInetdCompleted(object sender, RInetdEventArgs e)
        {
            _rinetdConnectionId = e.RinetdConnectionId;

            var filename = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"vallalia\ASP.Client\TS"),
                string.Format("{0}.rdp", _ts.TSName));

            if (!File.Exists(filename))
            {
                MessageBox.Show(_owner, string.Format("Die benötigte RDP-Datei ({0}) wurde nicht gefunden.", filename), @"Fehlende RDP-Datei", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _ypHandler.DisconnectRInetd();
                OnProcessExited(new RdcProcessExitedEventArgs(this));
                return;
            }

            // The client is created and started inside the Wow64FsRedirector scope, which is
            // disposed right after Start.
            using (new Wow64FsRedirector())
            {
                _process = new Process
                {
                    StartInfo =
                    {
                        FileName = "mstsc.exe"
                    }
                };
                // Arguments must be put into double quotes because 
                // there are blanks in the filename.
                string arguments = string.Format(" \"{0}\"", filename);
                // With UseShellExecute false and no directory in FileName, mstsc.exe is located
                // through the normal process search path rather than the shell.
                _process.StartInfo.WorkingDirectory = string.Empty;
                _process.StartInfo.Arguments = arguments;
                // Without EnableRaisingEvents the Exited event never fires, and the relay would
                // not be disconnected when the user closes the client.
                _process.EnableRaisingEvents = true;
                _process.StartInfo.UseShellExecute = false;
                _process.Exited += proc_Exited;
                
                Trace.TraceInformation("Start mstsc.exe with following Params: {0}", arguments);
                _process.Start();
                Vallalia.Common.Win32.SetForegroundWindow(_process.MainWindowHandle);
                Trace.TraceInformation("Started mstsc.exe with PID {0}", _process.Id);
            }

            // This is a Windows Forms timer, so Tick runs on the UI thread that created it; an
            // interval of 60000 ms sends a keep-alive once a minute.
            _keepAliveTimer = new Timer { Interval = 60000 };
            _keepAliveTimer.Tick += timer_Tick;
            _keepAliveTimer.Start();
        }

        /// <summary>
        /// Only shows the message; an empty or null error text is ignored, and no cleanup or
        /// ProcessExited follows from here.
        /// </summary>
        private void ypHandler_RInetdError(object sender, RInetdErrorEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Error))
            {
                MessageBox.Show(_owner, e.Error, @"Yellowpages", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Process.Exited is raised on a thread-pool thread. The finally block makes sure
        /// ProcessExited still fires when logging, disconnecting or stopping the timer throws.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {
            try
            {
                Trace.TraceInformation("Stop mstsc.exe process (PID {0})", _process.Id);

                _ypHandler.DisconnectRInetd();
                _keepAliveTimer.Stop();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("proc_Exited Exception -> {0}", ex));
            }
            finally
            {
                OnProcessExited(new RdcProcessExitedEventArgs(this));
            }
        }

        /// <summary>
        /// Keep-alives are skipped before launch and after the client has exited. They are also
        /// skipped while the handler reports IsBusy, so requests never overlap.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (_process == null)
            {
                return;
            }

            if (_process.HasExited)
            {
                return;
            }
 
            if (!_ypHandler.IsBusy)
            {
                _ypHandler.KeepAliveRInetd();
            }
        }


        /// <summary>
        /// Returns null when mstsc.exe in the System folder has a file major version of 6 or
        /// higher, and a German user message otherwise; for example, version 5.1 yields the
        /// minimum-version text and a missing file the not-installed text.
        /// </summary>
        internal static string CheckMstscVersion()
        {
            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mstsc.exe");
            if (File.Exists(filename))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(filename);
                if (info.FileMajorPart < 6)
                {
                    return "Die installierte Remote Desktop Version entspricht nicht der Mindestversion von 6. Bitte installieren Sie die Version 6 oder höher.";
                }
            }
            else
            {
                return "Der Remote Desktop Client ist auf diesem System nicht installiert und kann somit nicht gestartet werden. Bitte installieren Sie den Remote Desktop Client.";
            }

            return null;
        }

        /// <summary>
        /// Registration runs on every construction, before any .rdp file is touched.
        /// </summary>
        private static void CheckRdcPlugins()
        {
            RegisterDirectServices.Register();
        }

        /// <summary>
        /// Ensures the TS folder exists, then either writes a fresh file or patches the existing
        /// one. PrepareRdpConnection runs in both cases, keyed by the alternate address.
        /// </summary>
        private void CheckRdpFile(TerminalServer ts, int resolutionIdx, bool multimon)
        {
            if (ts == null)
            {
                throw new ArgumentException("TerminalServer darf nicht NULL sein");
            }

            var tsfolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"vallalia\ASP.Client\TS");

            if (!Directory.Exists(tsfolder))
            {
                Directory.CreateDirectory(tsfolder);
            }
            
            var filename = Path.Combine(tsfolder,
                            string.Format("{0}.rdp", ts.TSName));

            if (!File.Exists(filename))
            {
                CreateNewRdpFile(ts, _resolution, multimon, filename);
            }
            else
            {
                // prüfen, ob Änderung in den Einstellungen vorgenommen wurden 
                CheckRdpSettings(ts, _resolution, multimon, filename);
            }
            PrepareRdpConnection(ts.AlternateFullAddress);
        }


        /// <summary>
        /// The tsname parameter receives ts.AlternateFullAddress and becomes the value name of a
        /// DWORD set under LocalDevices. Exceptions are only logged, so a registry failure never
        /// stops the launch.
        /// </summary>
        private static void PrepareRdpConnection(string tsname)
        {

            try
            {
                // The key is created first if absent, because OpenSubKey returns null for a
                // missing key and the value could not be written then.
                if (!SubKeyExist("Software\\Microsoft\\Terminal Server Client\\LocalDevices"))
                {
                    Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Terminal Server Client\\LocalDevices");
                }

                using (RegistryKey localdevice = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Terminal Server Client\\LocalDevices", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.SetValue))
                {
                    if (localdevice != null) localdevice.SetValue(tsname, 111, RegistryValueKind.DWord);
                }

            }
            catch (SecurityException ex)
            {
                Trace.TraceError(string.Format("While writing into registry-key 'Software\\Microsoft\\Terminal Server Client\\LocalDevices' following SecurityException occurred {0}", ex.Message));
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("While writing into registry-key 'Software\\Microsoft\\Terminal Server Client\\LocalDevices' following Exception occurred {0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens the key read-only just to test existence and disposes it right away.
        /// </summary>
        private static bool SubKeyExist(string subkey)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subkey))
            {
                if (key == null)
                {
                    return false;
                }
                
                return true;
            }
        }

        /// <summary>
        /// Patches an existing .rdp file in place, keeping unknown lines and their order. The
        /// values always come from the current settings, even if the user edited the file.
        /// </summary>
        private void CheckRdpSettings(TerminalServer ts, int resolutionIdx, bool multimon, string rdpFilePath)
        {
            var lines = File.ReadAllLines(rdpFilePath);

            int width = 0;
            int height = 0;
            bool fullScreen = false;

            // Maps the index to a size: for example, 2 gives 1280 by 1024 in a window, while 7
            // sets fullScreen, leaves width and height at 0 and never writes them.
            switch (_resolution)
            {
                case 0:
                    width = 800;
                    height = 600;
                    break;
                case 1:
                    width = 1024;
                    height = 768;
                    break;
                case 2:
                    width = 1280;
                    height = 1024;
                    break;
                case 3:
                    width = 1600;
                    height = 1200;
                    break;
                case 4:
                    width = 1920;
                    height = 1200;
                    break;
                default:
                    fullScreen = true;
                    break;
            }


            // Only keys already present in the file are rewritten; a key that is missing is not
            // added, except the size lines in windowed mode. Prefixes are matched from the start of
            // the line, so an "alternate full address" line never matches the "full address" branch.
            for (var i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("use multimon:i:", StringComparison.OrdinalIgnoreCase))
                {
                    // Multi-monitor is written as 1 only when it is requested and the mode is full
                    // screen; a windowed session always gets 0.
                    if (multimon & fullScreen)
                    {
                        lines[i] = "use multimon:i:1";
                    }
                    else
                    {
                        lines[i] = "use multimon:i:0";
                    }
                }
                else if (lines[i].StartsWith("full address:s:", StringComparison.OrdinalIgnoreCase))
                {
                    // The host is always the fixed server constant; the per-server target is
                    // carried in the port and alternate address lines.
                    lines[i] = string.Format("full address:s:{0}", ConstVallaliaServerAdr);
                }
                else if (lines[i].StartsWith("server port:i:", StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = string.Format("server port:i:{0}", ts.Port);
                }
                else if (lines[i].StartsWith("screen mode id:i:", StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = string.Format("screen mode id:i:{0}", fullScreen ? "2" : "1");
                }
                else if (lines[i].StartsWith("desktopwidth:i:", StringComparison.OrdinalIgnoreCase))
                {
                    if (!fullScreen)
                    {
                        lines[i] = string.Format("desktopwidth:i:{0}", width);
                    }
                    else
                    {
                        // Emptied lines are dropped when the file is rebuilt below, so full screen
                        // removes the size keys entirely.
                        lines[i] = string.Empty;
                    }
                }
                else if (lines[i].StartsWith("desktopheight:i:", StringComparison.OrdinalIgnoreCase))
                {
                    if (!fullScreen)
                    {
                        lines[i] = string.Format("desktopheight:i:{0}", height);
                    }
                    else
                    {
                        lines[i] = string.Empty;
                    }
                }
                else if (lines[i].StartsWith("alternate full address:s:", StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = string.Format("alternate full address:s:{0}", ts.AlternateFullAddress);
                }
                else if (lines[i].StartsWith("authentication level:i:", StringComparison.OrdinalIgnoreCase))
                {
                    // Files written before connected without a warning when the server could not be verified.
                    lines[i] = "authentication level:i:2";
                }
            }

            // The file is rebuilt without any empty lines, whether blanked above or blank in the
            // original. Size keys still missing in windowed mode are then appended; for example,
            // index 1 and a file without a height line appends "desktopheight:i:768".
            string content = string.Empty;
            bool hasWidth = false;
            bool hasHeight = false;
            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    content = content + line + Environment.NewLine;
                    hasWidth |= line.StartsWith("desktopwidth:i:", StringComparison.OrdinalIgnoreCase);
                    hasHeight |= line.StartsWith("desktopheight:i:", StringComparison.OrdinalIgnoreCase);
                }
            }

            if (!fullScreen && !hasWidth)
            {
                content = content + string.Format("desktopwidth:i:{0}", width) + Environment.NewLine;
            }
            if (!fullScreen && !hasHeight)
            {
                content = content + string.Format("desktopheight:i:{0}", height) + Environment.NewLine;
            }

            // StreamWriter truncates and overwrites the whole file with the rebuilt content.
            using (StreamWriter wtr = new StreamWriter(rdpFilePath)) // schreibe alle Änderungen in die RDP-Datei
            {
                wtr.Write(content);
            }
        }


        /// <summary>
        /// Writes a complete file from scratch: resolution lines, multi-monitor, addresses, then
        /// fixed defaults. Multi-monitor is written exactly as passed, and on later launches
        /// CheckRdpSettings keeps 1 only in full screen.
        /// </summary>
        private void CreateNewRdpFile(TerminalServer ts, int resolutionIdx, bool multimon, string rdpFilePath)
        {
            string lines = string.Empty;

            lines += GetResolutionString(resolutionIdx);

            if (multimon)
            {
                lines += "use multimon:i:1" + Environment.NewLine;
            }
            else
            {
                lines += "use multimon:i:0" + Environment.NewLine;
            }

            lines += "full address:s:www.remote-office.example" + Environment.NewLine;
            // Port and alternate address come from the TerminalServer and are rewritten on every
            // later launch by CheckRdpSettings.
            lines += "server port:i:" + ts.Port + Environment.NewLine;
            lines += "alternate full address:s:" + ts.AlternateFullAddress + Environment.NewLine;

            // Rest der Datei 
            lines += "displayconnectionbar:i:1" + Environment.NewLine +
                "session bpp:i:32" + Environment.NewLine +
                "compression:i:1" + Environment.NewLine +
                "keyboardhook:i:2" + Environment.NewLine +
                "audiocapturemode:i:0" + Environment.NewLine +
                "videoplaybackmode:i:1" + Environment.NewLine +
                "connection type:i:2" + Environment.NewLine +
                "disable wallpaper:i:0" + Environment.NewLine +
                "allow font smoothing:i:0" + Environment.NewLine +
                "allow desktop composition:i:0" + Environment.NewLine +
                "disable full window drag:i:1" + Environment.NewLine +
                "disable menu anims:i:1" + Environment.NewLine +
                "disable themes:i:0" + Environment.NewLine +
                "disable cursor setting:i:0" + Environment.NewLine +
                "bitmapcachepersistenable:i:1" + Environment.NewLine +
                "audiomode:i:0" + Environment.NewLine +
                "redirectprinters:i:1" + Environment.NewLine +
                "redirectcomports:i:0" + Environment.NewLine +
                "redirectsmartcards:i:1" + Environment.NewLine +
                "redirectclipboard:i:1" + Environment.NewLine +
                "redirectposdevices:i:0" + Environment.NewLine +
                "redirectdirectx:i:1" + Environment.NewLine +
                "autoreconnection enabled:i:1" + Environment.NewLine +
                "authentication level:i:2" + Environment.NewLine +
                "prompt for credentials:i:0" + Environment.NewLine +
                "negotiate security layer:i:1" + Environment.NewLine +
                "remoteapplicationmode:i:0" + Environment.NewLine +
                "alternate shell:s:" + Environment.NewLine +
                "shell working directory:s:" + Environment.NewLine +
                "gatewayhostname:s:" + Environment.NewLine +
                "gatewayusagemethod:i:4" + Environment.NewLine +
                "gatewaycredentialssource:i:4" + Environment.NewLine +
                "gatewayprofileusagemethod:i:0" + Environment.NewLine +
                "promptcredentialonce:i:1" + Environment.NewLine +
                "use redirection server name:i:0" + Environment.NewLine +
                "devicestoredirect:s:*" + Environment.NewLine +
                "drivestoredirect:s:" + Environment.NewLine +
                "smart sizing:i:1" + Environment.NewLine;


            // Overwrites any file of the same name at the path passed in.
            using (StreamWriter wtr = new StreamWriter(rdpFilePath))
            {
                wtr.Write(lines);
            }
        }

        /// <summary>
        /// Screen mode 1 is a window with an explicit size and mode 2 is full screen without size
        /// lines. This index table must stay in step with the one in CheckRdpSettings.
        /// </summary>
        private string GetResolutionString(int resIdx)
        {
            switch (resIdx)
            {
                case 0:
                    return "screen mode id:i:1" + Environment.NewLine +
                           "desktopwidth:i:800" + Environment.NewLine +
                           "desktopheight:i:600" + Environment.NewLine;
                case 1:
                    return "screen mode id:i:1" + Environment.NewLine +
                           "desktopwidth:i:1024" + Environment.NewLine +
                           "desktopheight:i:768" + Environment.NewLine;
                case 2:
                    return "screen mode id:i:1" + Environment.NewLine +
                           "desktopwidth:i:1280" + Environment.NewLine +
                           "desktopheight:i:1024" + Environment.NewLine;
                case 3:
                    return "screen mode id:i:1" + Environment.NewLine +
                           "desktopwidth:i:1600" + Environment.NewLine +
                           "desktopheight:i:1200" + Environment.NewLine;
                case 4:
                    return "screen mode id:i:1" + Environment.NewLine +
                           "desktopwidth:i:1920" + Environment.NewLine +
                           "desktopheight:i:1200" + Environment.NewLine;
                default:
                    return "screen mode id:i:2" + Environment.NewLine;
            }
        }

        /// <summary>
        /// Raised once the client ends, or when the .rdp file is missing after the relay has
        /// started. Handlers may run on a thread-pool thread when the client exits.
        /// </summary>
        internal event EventHandler<RdcProcessExitedEventArgs> ProcessExited;
        protected virtual void OnProcessExited(RdcProcessExitedEventArgs e)
        {
            if (ProcessExited != null)
            {
                ProcessExited(this, e);
            }
        }

        /// <summary>
        /// SuppressFinalize is called although the class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // When the client was never started, nothing is released here, including the relay
            // handler and timer.
            if (_process == null)
            {
                return;
            }

            // The relay is closed synchronously, and only when the handler holds a non-empty
            // TsConnectionId.
            if (_ypHandler != null && !string.IsNullOrEmpty(_ypHandler.TsConnectionId))
            {
                _ypHandler.RinetdCloseSynchrone();
            }

            if (_keepAliveTimer != null)
            {
                _keepAliveTimer.Stop();
                _keepAliveTimer.Dispose();
            }

            // A client that is still running is killed before its Process object is disposed and
            // the field is cleared, after which ProcessId throws.
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.Dispose();
            _process = null;

        }
    }
}
