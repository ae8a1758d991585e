/*
 * Links a started program to an external launcher window whose handle arrives on the command line,
 * and decides whether that launcher must be installed. The constructor reads the command line for
 * the handle and the program's own arguments, registers the named window messages, and posts a
 * feedback message to the launcher thread when a valid handle was found. Progress, status text and
 * splash-close requests then go to that window or thread, tagged with this process id, and
 * disposing or finalizing also closes the splash. Without a handle, InstallNeeded checks an ini
 * file on the central drive, and StartUpdate runs the launcher executable with this program's name
 * and arguments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace Vallalia.ApplicationServices
{
    public class ProgramLauncher : IDisposable
    {
        /// <summary>
        /// Root of the central drive; both the ini file and the launcher executable are resolved
        /// below its winhmd folder.
        /// </summary>
        private readonly string laufwerk;

        private readonly int myPid;

        /// <summary>
        /// Registered message ids stay zero until RegisterMessages runs, so every send depends on
        /// the constructor's call order.
        /// </summary>
        private int LM_SET_PROGRESS_VALUE;

        private int LM_CLOSE_SPLASH;

        private int LM_GIVE_FEEDBACK;

        private int CD_ID_SET_STATUS_TEXT;

        private string appName;

        /// <summary>
        /// Built by ParseCmdLine with a leading space before each argument, and stays null when no
        /// extra arguments precede the handle argument.
        /// </summary>
        private string appArgs;

        /// <summary>
        /// Zero means no launcher; LauncherAvailable and every send method test exactly this value.
        /// </summary>
        private IntPtr launcherHWnd;

        private int launcherThreadId;

        private const string launcherHwndGuid = "{148E10A8-DFC0-4869-BEA8-A875AF3A3AB2}";

        private const string LM_SET_PROGRESS_VALUE_GUID = "{0BB50A3E-F87D-4f20-8D0F-E89F25587E86}";

        private const string LM_CLOSE_SPLASH_GUID = "{B2B6C960-1866-4138-A78F-1CE84559124E}";

        private const string CD_ID_SET_STATUS_TEXT_GUID = "{F6A35AB5-1EEA-43a9-AE24-B375D5CD930C}";

        private const string LM_GIVE_FEEDBACK_GUID = "{B52A57C0-74C2-4e7a-BD08-C6E6B4B94639}";

        public ProgramLauncher() : this(RegistrySettings.ZentralesLaufwerk) { }

        public ProgramLauncher(string laufwerk)
        {
            this.laufwerk = laufwerk;
            // The handle must be parsed and the messages registered before PostFeedback, or
            // feedback would go to a zero thread id with message id zero.
            this.ParseCmdLine();
            using (var prozess = Process.GetCurrentProcess())
            {
                this.myPid = prozess.Id;
            }
            this.RegisterMessages();
            if (this.LauncherAvailable)
            {
                this.PostFeedback();
            }
            else
            {
                Trace.TraceInformation(@"Launcher not available for PID {0}.", this.myPid);
            }
        }

        ~ProgramLauncher()
        {
            this.Dispose(false);
        }

        public bool InstallNeeded
        {
            get
            {
                // With a launcher handle present no check is made; otherwise UpdateNeeded may
                // block for about a minute while waiting for the drive.
                if (this.LauncherAvailable)
                    return false;
                else
                    return UpdateNeeded(this.laufwerk);
            }
        }

        public void StartUpdate()
        {
            string target = Path.Combine(this.laufwerk, @"winhmd\programm\launcher.exe");
            string args;

            if (!string.IsNullOrEmpty(this.appName))
            {
                args = "/e:\"" + this.appName + "\"";
                if (!string.IsNullOrEmpty(this.appArgs))
                    args += " /a:\"" + Regex.Replace(Regex.Replace(this.appArgs, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"";
            }
            else
            {
                args = null;
            }

            Process.Start(new ProcessStartInfo(target, args) { UseShellExecute = false });
        }

        public bool LauncherAvailable { get { return this.launcherHWnd != IntPtr.Zero; } }

        public IntPtr WindowHandle { get { return this.launcherHWnd; } }

        public bool SetProgressPercent(int percent)
        {
            // The range check runs before the availability check, so 101 throws even when no
            // launcher exists.
            if (percent < 0 || percent > 100)
                throw new ArgumentOutOfRangeException(nameof(percent), percent, @"Die prozentuale Angabe muss zwischen 0 und 100 (inklusive) liegen.");

            if (!this.LauncherAvailable)
                return false;

            // The process id goes in wParam and the percent in lParam; PostMessage returns without
            // waiting for the launcher.
            return Interop.UnsafeNativeMethods.PostMessage(
                new HandleRef(this, this.launcherHWnd),
                this.LM_SET_PROGRESS_VALUE,
                new IntPtr(this.myPid),
                new IntPtr(percent));
        }

        public bool SetStatusText(string text)
        {
            if (!this.LauncherAvailable)
                return false;

            var wParam = Marshal.StringToHGlobalUni(text);
            var lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Win32.NativeTypes.COPYDATASTRUCT)));
            if (text == null) text = string.Empty;
            try
            {
                // cbData includes the terminating null: "abc" gives (3 + 1) * 2 = 8 bytes where
                // SystemDefaultCharSize is 2.
                Marshal.StructureToPtr(
                    new Win32.NativeTypes.COPYDATASTRUCT {
                                                             dwData = new UIntPtr((uint) this.CD_ID_SET_STATUS_TEXT),
                                                             cbData = (text.Length + 1) * Marshal.SystemDefaultCharSize,
                                                             lpData = wParam
                                                         },
                    lParam,
                    false);
                // SendMessage is synchronous, so both unmanaged buffers stay valid until the
                // launcher has handled WM_COPYDATA and are freed only afterwards in finally.
                var result = Interop.NativeMethods.SendMessage(
                    new HandleRef(this, this.launcherHWnd),
                    Win32.WindowMessages.WM_COPYDATA,
                    IntPtr.Zero,
                    lParam);
                // Success requires this exact reply; zero or any other value yields false.
                return result.ToInt32() == 0x013F;
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
                Marshal.FreeHGlobal(wParam);
            }
        }

        public bool CloseSplashScreen()
        {
            if (!this.LauncherAvailable)
                return false;

            // The close request is posted to both the launcher thread queue and its window, and
            // the results of both posts are ignored, so the method returns true whenever a handle
            // exists.
            Interop.UnsafeNativeMethods.PostThreadMessage(
                this.launcherThreadId,
                (uint) this.LM_CLOSE_SPLASH,
                new IntPtr(this.myPid),
                IntPtr.Zero);

            Interop.UnsafeNativeMethods.PostMessage(
                new HandleRef(this, this.launcherHWnd),
                this.LM_CLOSE_SPLASH,
                new IntPtr(this.myPid),
                IntPtr.Zero);

            return true;
        }

        /// <summary>
        /// Returns false only when some ini line starts with this machine's name plus a semicolon,
        /// compared case-insensitively: on PC01 the line "pc01;x" matches.
        /// </summary>
        public static bool UpdateNeeded(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException(@"Kein Laufwerk angegeben.", nameof(laufwerk));
            // The wait result is ignored; if the drive never appears, File.Exists fails and an
            // update is reported as needed.
            WaitForDriveReady(laufwerk);

            string iniFile = Path.Combine(laufwerk, @"winhmd\programm\hmdupd.ini");
            if (!File.Exists(iniFile))
                return true;

            string[] iniFileLines = null;
            Random random = null;
            // Up to ten reads; only the IOException with this HResult is retried, after 250 to 499
            // ms, and the tenth failure is rethrown while other exceptions propagate at once.
            for (int i = 0;i < 10; i++)
            {
                try
                {
                    iniFileLines = File.ReadAllLines(iniFile, System.Text.Encoding.Default);
                }
                catch (IOException e) when (e.HResult == -2147024864)
                {
                    if (i == 9)
                        throw;
                    if (random == null)
                        random = new Random();
                    Thread.Sleep(random.Next(250, 500));
                    continue;
                }
                break;
            }

            string filter = string.Concat(Environment.MachineName, ";");
            foreach (string line in iniFileLines)
            {
                if (string.IsNullOrEmpty(line))
                    continue;
                if (line.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Polls up to 120 times with 500 ms pauses between polls, about 59.5 seconds in all; an
        /// exception while checking counts as not ready.
        /// </summary>
        private static bool WaitForDriveReady(string laufwerk)
        {
            const int maxRetries = 1200 / 10;
            string targetBaseDirectory = Path.Combine(laufwerk, @"winhmd");
            int i = 0;
            do
            {
                try
                {
                    if (Directory.Exists(targetBaseDirectory))
                        return true;
                }
                catch { }
                if (++i >= maxRetries)
                    break;
                Thread.Sleep(500);
            } while (true);

            return false;
        }

        /// <summary>
        /// Element zero becomes appName; later arguments are appended to appArgs, quoted when they
        /// contain a space, until the handle argument, and everything after that argument is
        /// dropped.
        /// </summary>
        private void ParseCmdLine()
        {
            string[] ar = Environment.GetCommandLineArgs();
            if (ar.Length < 1)
                return;

            this.appName = ar[0].Trim();
            string prefix = "/" + launcherHwndGuid + ":";
            for (int i = 1; i < ar.Length; i++)
            {
                string arg = ar[i].Trim();
                if (arg.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    int iHandle;
                    // If the handle text is not an integer the loop still stops and launcherHWnd
                    // stays zero.
                    if (int.TryParse(arg.Substring(prefix.Length), out iHandle))
                    {
                        this.launcherHWnd = new IntPtr(iHandle);
                        this.launcherThreadId = Interop.NativeMethods.GetWindowThreadProcessId(this.launcherHWnd, IntPtr.Zero);
                        // A thread id of zero means the window does not exist, so the handle is
                        // cleared and the launcher counts as unavailable.
                        if (this.launcherThreadId == 0)
                        {
                            this.launcherHWnd = IntPtr.Zero;
                            return;
                        }
                    }
                    break;
                }
                if (arg.Contains(" "))
                    this.appArgs += " \"" + arg + "\"";
                else
                    this.appArgs += " " + arg;
            }
        }

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, which
        /// lets the launcher recognise these messages.
        /// </summary>
        private void RegisterMessages()
        {
            this.LM_GIVE_FEEDBACK = Interop.NativeMethods.RegisterWindowMessage(LM_GIVE_FEEDBACK_GUID);
            this.LM_SET_PROGRESS_VALUE = Interop.NativeMethods.RegisterWindowMessage(LM_SET_PROGRESS_VALUE_GUID);
            this.LM_CLOSE_SPLASH = Interop.NativeMethods.RegisterWindowMessage(LM_CLOSE_SPLASH_GUID);
            this.CD_ID_SET_STATUS_TEXT = Interop.NativeMethods.RegisterWindowMessage(CD_ID_SET_STATUS_TEXT_GUID);
        }

        private void PostFeedback()
        {
            Interop.UnsafeNativeMethods.PostThreadMessage(
                this.launcherThreadId,
                (uint) this.LM_GIVE_FEEDBACK,
                new IntPtr(this.myPid),
                IntPtr.Zero);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs for both Dispose and the finalizer, and each call posts the close messages
            // again while a handle exists.
            if (this.LauncherAvailable)
                this.CloseSplashScreen();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
