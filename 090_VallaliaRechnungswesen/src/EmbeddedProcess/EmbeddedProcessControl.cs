/*
 * Hosts another program's main window inside this WinForms control. StartProcess launches the
 * child with redirected stdout/stderr and passes this process's id and this control's window
 * handle to it as environment variables. The child then sends MsgEmmbeddedMainWindow with its own
 * window handle in wParam, as EmbeddedBaseForm.OnLoad does, and WndProc reparents that window into
 * a fresh docking panel and sizes it. Output lines are moved to the UI thread and handed to the
 * virtual hooks. The child exiting, the control being disposed or KillProcess all end in
 * CloseProcess, which clears the process state.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.EmbeddedProcess
{
    [DesignerCategoryAttribute("code")]
    public class EmbeddedProcessControl : Control
    {

        /// <summary>
        /// Raised synchronously at the end of StartProcess, after the child is running and its
        /// output is being read.
        /// </summary>
        public event EventHandler<StartedProcessEventArgs> StartedProcess;

        public EmbeddedProcessControl() : base()
        {
            // Registerung der Windows-Botschaften…
            if(EmbeddedMessageKeys.RegisteredMessages == false)
            {
                EmbeddedMessageKeys.RegisterMessages();
            }

            // Zeige Bitte-Warten an ...
            startingPanel = new TableLayoutPanel();
            // Four rows and three columns, with percent-sized outer rows and columns and
            // auto-sized middle ones, so the label in cell (1,1) and the marquee bar in cell (1,2)
            // sit centred whatever the control's size.
            startingPanel.Dock = DockStyle.Fill;
            startingPanel.RowCount = 4;
            startingPanel.ColumnCount = 3;
            startingPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            startingPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            startingPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            startingPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            startingPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            startingPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            startingPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

            startingPanel.Controls.Add(new Label() { Width = 200, Height = 20, Text = "Wird angefordert...", AutoSize = false }, 1, 1);
            startingPanel.Controls.Add(new ProgressBar() { Width = 200, Height = 20, Style = ProgressBarStyle.Marquee }, 1, 2);
            Controls.Add(startingPanel);
            // The waiting panel is built once and stays hidden until StartProcess shows it; the
            // child's MsgEmmbeddedMainWindow or CloseProcess hides it again.
            VisibleStartingInfo(false);
        }


        #region "API-Defs"

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        protected static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// This overload marshals lParam as a pointer to a UTF-16 string for messages that carry
        /// text.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        protected static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessageTimeout", SetLastError = true, CharSet = CharSet.Auto)]
        protected static extern int SendMessageTimeout(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, [MarshalAs(UnmanagedType.U4)] EmbeddedSendMessageTimeoutFlags flags, int timeout, out IntPtr pdwResult);


        #endregion


        #region "Konstanten"

        /// <summary>
        /// WM_SYSCOMMAND with SC_CLOSE is the same request as clicking the window's close box, so
        /// the child can run its normal shutdown.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;

        protected const int WM_COPYDATA = 0x4A;

        #endregion

        #region "Eigenschaften + Variablen"

        /// <summary>
        /// Reading Handle creates the panel's window if it does not exist yet; without a docking
        /// panel this returns IntPtr.Zero.
        /// </summary>
        protected IntPtr DockingHwnd
        {
            get
            {
                var p = dockingPanel;
                return p != null ? p.Handle : IntPtr.Zero;
            }
        }

        /// <summary>
        /// Stays IntPtr.Zero until the child announces its window; CloseProcess uses that zero to
        /// choose Kill over a close request.
        /// </summary>
        protected IntPtr EmbeddedWindowHwnd { get; private set; }

        protected System.Diagnostics.Process EmbeddedProcess { get; private set; }

        /// <summary>
        /// Holds the parent that SetParent returned for the child window; it is only reset in
        /// CloseProcess.
        /// </summary>
        private IntPtr hWndOriginalParent;
        private Panel dockingPanel;

        private TableLayoutPanel startingPanel;
        /// <summary>
        /// Re-entry guard for CloseProcess, because the Exited handler, Dispose and the output path
        /// can all call it while a close is already waiting.
        /// </summary>
        private bool isClosingProcess = false;

        #endregion

        // (Plausible) Delegates und Events einsetzen, falls spezielle Aktionen beim "empfangen" von stderr- und stdout-"-Ausgaben
        // anstehen.
        // Ansonsten (Standardfall) überschreiben, wenn stderr- und stdout-Botschaften empfangen werden.
        protected virtual void ErrorDataReceived(String data) { }
        protected virtual void OutputDataReceived(String data) { }

        // (Plausible) Delegates und Events einsetzen, falls spezielle Aktionen beim "empfangen" von Windows-Nachrichten anstehen.
        // Ansonsten (Standardfall) überschreiben, wenn Windows-Botschaften empfangen werden.
        protected virtual void MessageReceived(ref System.Windows.Forms.Message msg) { }

        #region "Methoden"

        // -------------------------Nicht-Virtuelle und nicht überschreibbare Methoden

        protected void StartProcess(System.Diagnostics.ProcessStartInfo processStartInfo) {
            // The given ProcessStartInfo object is itself changed (redirection, UseShellExecute,
            // environment), because StartInfo is set to that same instance.
            if (processStartInfo == null) {
                throw new ArgumentNullException("processStartInfo");
            }

            // Windows-Botschaften sollten auf jeden Fall registriert sein, da MsgEmmbeddedMainWindow versendet beim Laden des Fensters werden soll.
            if (EmbeddedMessageKeys.MsgEmmbeddedMainWindow == 0) {
                throw new InvalidOperationException("Windowsnachricht für die Anforderung des eingebetteten MainWindow wurde nicht erfolgreich registriert.");
            }

            VisibleStartingInfo(true);

            // Startinformationen
            this.EmbeddedProcess = new System.Diagnostics.Process();
            this.EmbeddedProcess.StartInfo = processStartInfo;
            this.EmbeddedProcess.StartInfo.RedirectStandardOutput = true;
            this.EmbeddedProcess.StartInfo.RedirectStandardError = true;

            // StringDictionary.Add throws if the key is already present, so the start info must
            // not already contain these two variables, for example from an earlier StartProcess
            // call with the same object.
            this.EmbeddedProcess.StartInfo.EnvironmentVariables.Add(EmbeddedMessageKeys.EnvironmentEmbeddedInProcess, System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            this.EmbeddedProcess.StartInfo.EnvironmentVariables.Add(EmbeddedMessageKeys.EnvironmentEmbeddedInMsgHandle, this.Handle.ToInt32().ToString());

            // UseShellExecute must be false for stream redirection and the environment variables
            // to take effect.
            this.EmbeddedProcess.StartInfo.UseShellExecute = false;
            // Without EnableRaisingEvents the Exited event never fires, and PDocked_Exited could
            // not clean up when the child ends on its own.
            this.EmbeddedProcess.EnableRaisingEvents = true;

            this.EmbeddedProcess.OutputDataReceived += PDocked_OutputDataReceived;
            this.EmbeddedProcess.ErrorDataReceived += PDocked_ErrorDataReceived;
            this.EmbeddedProcess.Exited += PDocked_Exited;

            this.EmbeddedProcess.Start();

            // Anfang (und Ende) des Einlesen der ausgegebenen stdout/stderr-Botschaften soll(en) sofort erfolgen.
            this.EmbeddedProcess.BeginOutputReadLine();
            // Asynchronous reading must begin after Start; from then on each line arrives through
            // the PDocked_* handlers on a background thread.
            this.EmbeddedProcess.BeginErrorReadLine();

            OnStartedProcess(new StartedProcessEventArgs(EmbeddedProcess));
        }

        /// <summary>
        /// Asks the child to close through its window (or kills it if it has none), waits up to 2.5
        /// seconds, then releases state. If the child is still running, state is kept so a later
        /// call can retry.
        /// </summary>
        protected void CloseProcess(bool withTimeoutOrKill) {
            if (EmbeddedProcess == null)
                return;

            if (isClosingProcess)
                return;

            try {
                isClosingProcess = true;

                // Ist der Prozess schon beendet?
                if (IsProcessRunning()) {
                    // Wenn Fenster zum eingebetteten Prozess vorhanden ist, sende dem Prozess eine "richtige" Beendenaufforderung, ansonsten wird der Prozess per `EmbeddedProcess.Kill` beendet.
                    if (EmbeddedWindowHwnd != IntPtr.Zero) {
                        // Mit Timeout: reagiert der Prozess nicht, wird er per "kill" beendet
                        if (withTimeoutOrKill == false) {
                            SendMessage(EmbeddedWindowHwnd, WM_SYSCOMMAND, new IntPtr(SC_CLOSE), IntPtr.Zero);
                        } else {
                            IntPtr result;
                            // SendMessageTimeout returns 0 on failure or when the child does not
                            // answer within 2000 ms (AbortIfHung also gives up at once on a hung
                            // window); the child is then killed instead.
                            if (SendMessageTimeout(EmbeddedWindowHwnd, WM_SYSCOMMAND, new IntPtr(SC_CLOSE), IntPtr.Zero, EmbeddedSendMessageTimeoutFlags.AbortIfHung, 2000, out result) == 0) {
                                EmbeddedProcess.Kill();
                            }
                        }
                    }
                    else {
                        // Without a reported window the child cannot be asked to close, so it is
                        // ended; Process.Close would only release the handle and leave it running.
                        EmbeddedProcess.Kill();
                    }

                    // Warte bis den Prozess "beendet" ist...
                    bool isClosedSuccessful = false;
                    // Polls at most five times at 500 ms, so the wait after the close request is
                    // at most 2.5 seconds and blocks the calling thread.
                    for (int i = 0; i < 5; i++) {
                        System.Threading.Thread.Sleep(500);
                        if (!this.IsProcessRunning()) {
                            isClosedSuccessful = true;
                            break;
                        }
                    }
                    if (!isClosedSuccessful)
                        return;
                }

                // Handlers are detached before the reference is dropped, so a late event from the
                // old Process object cannot reach this control.
                this.EmbeddedProcess.OutputDataReceived -= PDocked_OutputDataReceived;
                this.EmbeddedProcess.ErrorDataReceived -= PDocked_ErrorDataReceived;
                this.EmbeddedProcess.Exited -= PDocked_Exited;
                this.EmbeddedProcess = null;

                this.EmbeddedWindowHwnd = IntPtr.Zero;
                this.hWndOriginalParent = IntPtr.Zero;

                VisibleStartingInfo(false);
            } finally {
                isClosingProcess = false;
            }
        }

        // Beendet den Prozess ohne auf eine Beendigungsbestätigung zu warten (SigKill)
        protected void KillProcess() {
            // Without a running child there is nothing to kill, and CloseProcess is not reached
            // either.
            if (!IsProcessRunning())
                return;

            EmbeddedProcess.Refresh();
            EmbeddedProcess.Kill();
            isClosingProcess = false; // wenn unter CloseProcess mit SendMessage die Prozessbeendung eingeleitet wurde, war isClosingProcess = true, dies soll hier rückgängig gemacht werden
            const bool withTimeoutOrKill = false; // isClosingProcess wird in der Methode gesetzt, ohne timeoutKill, da der Prozess schon gekillt wurde.
            CloseProcess(withTimeoutOrKill);
        }

        /// <summary>
        /// Prüft ob der Prozess EmbeddedProcess noch am Laufen ist.
        /// <see cref="System.Diagnostics.Process.HasExited"/> und die in der Dokumentation genannte Falsche-Rückgabe-Problematik + <see cref="System.Diagnostics.Process.Refresh"/>.
        /// </summary>
        /// <returns>True, wenn Prozess noch läuft, ansonsten False.</returns>
        protected bool IsProcessRunning() {
            if (EmbeddedProcess == null)
                return false;

            // Refresh discards the cached process information so that HasExited reflects the
            // current state.
            EmbeddedProcess.Refresh();
            try {
                return !EmbeddedProcess.HasExited;
            } catch (InvalidOperationException) {
                // Process is not associated with any process or process has not been terminated.
                return false;
            }
        }

        private void ProcessOutputOrErrorDataReceived(string data, bool isError) {
            // Output that arrives after disposal only triggers cleanup.
            if (IsDisposed) {
                CloseProcess(false);
                return;
            }
            // Lines read after the child has exited are dropped instead of being passed to the
            // hooks.
            if (!IsProcessRunning())
                return;

            if (isError) {
                ErrorDataReceived(data);
            } else {
                OutputDataReceived(data);
            }
        }

        private void ResizeProcessMainWindow() {
            if (!IsProcessRunning())
                return;
            if (EmbeddedWindowHwnd == IntPtr.Zero || dockingPanel == null || dockingPanel.IsDisposed)
                return;

            // The child window now lives inside dockingPanel and is inset by 2 pixels on each
            // side; for a 400×300 panel at (0,0) it is placed at (2,2) with size 396×296.
            MoveWindow(EmbeddedWindowHwnd, dockingPanel.Left + 2, dockingPanel.Top + 2, dockingPanel.Width - 4, dockingPanel.Height - 4, true);
        }

        private void VisibleStartingInfo(bool visible) {
            // Checked before Invoke because Invoke on a disposed control throws; it matters when
            // the Exited handler runs this off the UI thread.
            if (IsDisposed)
                return;

            if (InvokeRequired) {
                this.Invoke(new Action(() => { this.VisibleStartingInfo(visible); }));
                return;
            }

            if (!startingPanel.IsDisposed) {
                startingPanel.Visible = visible;
            }
        }

        #endregion

        #region "Überschriebene OnXxx-Methoden"

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);

            ResizeProcessMainWindow();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m) {

            // Only messages addressed to this control's own handle are examined; all others go
            // straight to the base implementation.
            if (m.HWnd == this.Handle) {
                if (m.Msg == EmbeddedMessageKeys.MsgEmmbeddedMainWindow) {
                    IntPtr wParam = m.WParam;

                    VisibleStartingInfo(false);

                    // A repeated announcement replaces the old panel, so only the newest window
                    // stays docked.
                    if (dockingPanel != null) {
                        dockingPanel.Dispose();
                    }
                    dockingPanel = new Panel();
                    dockingPanel.Dock = DockStyle.Fill;
                    Controls.Add(dockingPanel);

                    // wParam carries the child's window handle, the way EmbeddedBaseForm sends it.
                    this.EmbeddedWindowHwnd = wParam;
                    this.hWndOriginalParent = SetParent(EmbeddedWindowHwnd, DockingHwnd);
                    ResizeProcessMainWindow();

                    m.Result = IntPtr.Zero;
                } else if (m.Msg == EmbeddedMessageKeys.MsgEmbeddedChangedGliederung) {
                    // MsgEmbeddedChangedGliederung is answered with 0 and passed only to
                    // MessageReceived, without base handling; no other message reaches
                    // MessageReceived from here.
                    m.Result = IntPtr.Zero;
                    MessageReceived(ref m);
                } else {
                    base.WndProc(ref m);
                }
            } else {
                base.WndProc(ref m);
            }
        }

        private void PDocked_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e) {
            if (IsDisposed)
                return;

            // Ignores events from a Process object that has since been replaced.
            if (sender != EmbeddedProcess)
                return;

            var data = e.Data;
            // DataReceivedEventArgs.Data is null when the stream ends; such lines and empty lines
            // are skipped.
            if (String.IsNullOrEmpty(data))
                return;

            if (InvokeRequired) {
                // Invoke is synchronous, so the background reader thread waits until the UI thread
                // has handled the line.
                this.Invoke(new System.Windows.Forms.MethodInvoker(() => {
                    ProcessOutputOrErrorDataReceived(data, false);
                }));
            } else {
                ProcessOutputOrErrorDataReceived(data, false);
            }
        }
        private void PDocked_ErrorDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e) {
            if (IsDisposed)
                return;

            if (sender != EmbeddedProcess)
                return;

            var data = e.Data;
            if (String.IsNullOrEmpty(data))
                return;

            if (InvokeRequired) {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() => {
                    ProcessOutputOrErrorDataReceived(data, true);
                }));
            } else {
                ProcessOutputOrErrorDataReceived(data, true);
            }
        }
        /// <summary>
        /// Process.Exited is raised on a thread-pool thread here, because no SynchronizingObject is
        /// set.
        /// </summary>
        private void PDocked_Exited(object sender, EventArgs e) {
            if (sender != EmbeddedProcess)
                return;

            CloseProcess(false);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // CloseProcess(false) sends SC_CLOSE with a blocking SendMessage, so disposal
                // waits for the child's window to handle it.
                CloseProcess(false);
            }
            base.Dispose(disposing);
        }

        #endregion

        protected virtual void OnStartedProcess(StartedProcessEventArgs e) {
            StartedProcess?.Invoke(this, e);
        }

    }

    /// <summary>
    /// Field order and types follow the Win32 COPYDATASTRUCT that goes with WM_COPYDATA: ULONG_PTR
    /// dwData, DWORD cbData, PVOID lpData.
    /// </summary>
    public struct EmbeddedCopyDataStruct {
        public UIntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }

    /// <summary>
    /// Bit values of the Win32 SMTO_* flags for SendMessageTimeout; they can be combined with |.
    /// </summary>
    [Flags]
    public enum EmbeddedSendMessageTimeoutFlags {
        Normal = 0x0,
        Block = 0x1,
        AbortIfHung = 0x2,
        NoTimeoutIfNotHung = 0x8
    }

    public sealed class StartedProcessEventArgs : EventArgs {

        public StartedProcessEventArgs(System.Diagnostics.Process startedProcess) {
            // A null process is rejected, so handlers can use StartedProcess without a null check.
            this.StartedProcess = startedProcess ?? throw new ArgumentNullException(nameof(startedProcess));
        }

        public System.Diagnostics.Process StartedProcess { get; }
    }

}
