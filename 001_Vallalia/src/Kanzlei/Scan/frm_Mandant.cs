/*
 * Main window after login: it shows the logged-in portal and user, fetches the list of terminal
 * servers in the background and opens a remote desktop session on double-click, keeping each
 * session in _rdcList until its process exits. Four WinForms timers drive periodic work: docTimer
 * polls the new-document count for a tray balloon, tachoTimer loads the newest tachometer document
 * and balance, aliveTimer calls the portal keep-alive page, and notifyTimer clears the balloon
 * throttle. Background callbacks first return if the form is disposing, then re-invoke themselves
 * on the UI thread. Fatal errors from the server list, document count, tacho load or an expired
 * session stop the timers and restart the application back to login. Closing is refused while
 * online programs run; otherwise sessions are disposed, the portal session is ended and settings
 * are saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Properties;
using Vallalia.Kanzlei.Scan.News;
using Vallalia.Kanzlei.Portal;
using Vallalia.Kanzlei.Scan.MyKanzleiApp;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using AuthInfo = Vallalia.Kanzlei.Scan.Portal.Connection.AuthInfo;
// The download count, the list-error delegate and the password dialog are the portal connection's (083).
using getDownloadCount = Vallalia.Portal.Connection.getDownloadCount;
using DownloadStatusEnum = Vallalia.Portal.Connection.DownloadStatusEnum;
using CountComplete = Vallalia.Portal.Connection.CountComplete;
using ListError = Vallalia.Portal.Connection.ListError;
using PasswordChangeDialog = Vallalia.Portal.Connection.PasswordChangeDialog;

namespace Vallalia.Kanzlei.Scan
{
    public class frm_Mandant : Common.PositionedForm
    {
        #region Private Fields

        /// <summary>
        /// Login result passed to every portal call; its flags decide whether news, document
        /// polling and batch tracing are available.
        /// </summary>
        private readonly AuthInfo _auth;
        /// <summary>
        /// Created once in the constructor and restarted on every docTimer tick; results arrive in
        /// _dwCountComplete.
        /// </summary>
        private readonly getDownloadCount _getdwc;
        /// <summary>
        /// Last server list delivered to ListComplete; null until then, and handed as is to the
        /// connection test dialog.
        /// </summary>
        private List<TerminalServer> _tslist;
        /// <summary>
        /// Newest tachometer document from the previous tachoTimer tick, compared by DokumentID so
        /// an unchanged document is not downloaded again.
        /// </summary>
        private DTSDownloadDokument _lastdoc;

        /// <summary>
        /// Open remote desktop sessions: added in ConnectAndAdd, removed in rdc_Exited, and read to
        /// count duplicates and to list connections on close and in the tray balloon.
        /// </summary>
        private readonly List<RdcProcess> _rdcList;
        private readonly string _roamingFolder;
        /// <summary>
        /// True while the connection-list balloon is up; blocks another such balloon and the
        /// balloon-click action until notifyTimer resets it.
        /// </summary>
        private bool _notifyIsShown;

        /// <summary>
        /// The same instance is given to appsControl, and OnClosing asks it whether programs are
        /// still running.
        /// </summary>
        private readonly Apps _apps;

        #endregion

        #region Construction

        public frm_Mandant( AuthInfo auth )
        {
            InitializeComponent();

            _auth = auth;

            notify.Icon = Resources.notifyIcon;

            BackColor = VallaliaColorTable.StammBackColor;
            // With news the form needs 650 pixels of height, without it 320; tachoTimer later
            // raises the no-news value to 415 once the tacho display is visible.
            MinimumSize = auth.NewsAnzeige ? new Size( 732, 650 ) : new Size( 732, 320 );
            newsControl.Visible = auth.NewsAnzeige;

            Resize += frm_Mandant_Resize;

            _rdcList = new List<RdcProcess>();

            _apps = new Apps(_auth);

            // _dwCountComplete is the callback, so the count result comes back through this form's
            // handler.
            _getdwc = new getDownloadCount(_auth, _dwCountComplete);

            // Per-user roaming folder; OnShown stores the firm logo here as firmlogo.png.
            _roamingFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"vallalia\ASP.Client");

            appsControl.Initialize(_auth, _apps);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Only forwards to the base property; being sealed, the assignment in the constructor
        /// cannot reach an override in a subclass.
        /// </summary>
        public override sealed Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        public override sealed Size MinimumSize
        {
            get { return base.MinimumSize; }
            set { base.MinimumSize = value; }
        }

        /// <summary>
        /// Runs once when the form first appears, so the slow loading work happens after the window
        /// is visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            lbStatus.Text = Resources.LoadingList;

            SuspendLayout();

            appsControl.LoadAndDisplayApps();

            // GetLogo receives the stored timestamp and the target file; its return value replaces
            // the stored timestamp and is saved at once.
            props.Default.LogoTimestamp = PortalManager.GetLogo(_auth, props.Default.LogoTimestamp, 
                Path.Combine(_roamingFolder, @"firmlogo.png"));

            props.Default.Save();

            ShowUserInfo();

            // Load TS Client ports...
            new TerminalServerList( _auth, ListComplete, LoadingError ).Start();

            // Document polling only runs with DTS rights; the first tick uses the designer
            // interval of 5000 ms, after which docTimer_Tick switches to the configured minutes.
            docTimer.Enabled = _auth.RechteDts;

            if ( props.Default.StartMin )
                WindowState = FormWindowState.Minimized;

            if ( _auth.NewsAnzeige )
            {
                newsControl.Initialize( _auth );
                newsControl.LoadVallaliaNews();
            }

            ResumeLayout();
        }

        /// <summary>
        /// Any exception during cleanup is shown but does not cancel the close; only running online
        /// programs do.
        /// </summary>
        protected override void OnClosing( CancelEventArgs e )
        {
            try
            {
                // Beenden nur wenn kein Programm mehr gestartet ist.
                if (_apps.IsProgramActiv)
                {
                    MessageBox.Show(this, string.Format("Bitte beenden Sie zuerst folgende Programme:{0}{1}"
                        , Environment.NewLine, _apps.RunningPrograms), "Onlineprogramme",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Returning here also skips base.OnClosing, so the form stays open.
                    e.Cancel = true;
                    return;
                }

                TerminateRdcProcesses();

                // With NoLoginData set, the stored Kanzlei and Mandant are cleared before saving
                // so they are not kept for the next start.
                if (props.Default.NoLoginData)
                {
                    props.Default.Kanzlei = null;
                    props.Default.Mandant = null;
                }
                props.Default.Save();
            }
            catch ( WebException ex )
            {
                ExceptionHandler.Show( this, ex, Resources.ErrorOnConnection, MessageBoxButtons.OK, 
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );
            }
            catch ( Exception ex )
            {
                ExceptionHandler.Show( this, ex );
            }

            base.OnClosing( e );
        }

        /// <summary>
        /// Disposes every session in _rdcList, then ends the portal session; a failure there is
        /// only traced so closing or restarting continues.
        /// </summary>
        private void TerminateRdcProcesses()
        {
            foreach (var rdcProcess in _rdcList)
            {
                rdcProcess.Dispose();
            }

            // At least kill the Edit Session on Portal
            try
            {
                PortalManager.KillPortalSession(_auth);
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
                Trace.TraceError(string.Format("Stack Trace: {0}", Environment.StackTrace));
            }
        }

        private void TerminateOnlineServices()
        {
            _apps.TerminateAll();
        }

        /// <summary>
        /// An activation message, such as from a second start, brings this window back; other
        /// message types are ignored.
        /// </summary>
        internal void OnApplicationMessageReceived(object sender, Vallalia.ApplicationServices.ApplicationMessageReceivedEventArgs e)
        {
            if (e.Message is Vallalia.ApplicationServices.ActivateApplicationMessage)
            {
                RestoreState(true, true, false, false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region TS Connection Stuff

        private void ShowUserInfo()
        {
            Text = Resources.ASPClient;
            // Example: KanzleiName "Muster" and Kanzlei "123" display as "Muster (123)".
            lblPortal.Text = _auth.KanzleiName + " (" + _auth.Kanzlei + ")";

            lblUser.Text = _auth.FullName + " (" + _auth.User + ")";
        }

        /// <summary>
        /// Callback of TerminalServerList; it may run on a worker thread, so it re-invokes itself
        /// on the UI thread before touching controls.
        /// </summary>
        private void ListComplete(List<TerminalServer> terminalServerList)
        {
            // Returns if the form is already closing, so no Invoke goes to a destroyed window
            // handle.
            if (Disposing || IsDisposed) return;
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has filled the list.
                Invoke(new ServerListComplete(ListComplete), terminalServerList);
            }
            else
            {
                _tslist = terminalServerList;
                lvTerminalServer.View = View.Tile;
                // Clear removes earlier items so a repeated call does not duplicate servers.
                lvTerminalServer.Clear();

                var g = lvTerminalServer.Groups.Add("ts", Resources.FollowingSrv);

                // Single 24x24 icon at index 0, used by every server tile.
                lvTerminalServer.LargeImageList = new ImageList()
                {
                    ColorDepth = ColorDepth.Depth32Bit,
                    ImageSize = new Size(24, 24)
                };

                lvTerminalServer.LargeImageList.Images.Add(Resources.remote_on);

                foreach ( var ts in terminalServerList )
                {
                    // The item is created inside the group and then added to the ListView itself,
                    // since only items in the ListView's Items collection are displayed.
                    var item = g.Items.Add( ts.Description );
                    item.Focused = false;
                    item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                    // The Tag keeps the TerminalServer so StartTerminalServer can get it back from
                    // the selected item.
                    item.Tag = ts;
                    item.ImageIndex = 0;
                    lvTerminalServer.Items.Add( item );
                }

                lbStatus.Text = Resources.Ready;
            }

            // Starts tacho loading; the designer interval of 1 ms makes the first tick come almost
            // at once.
            tachoTimer.Enabled = true;
        }

        /// <summary>
        /// Fatal for the session: the message is shown and the application restarts to login.
        /// </summary>
        private void LoadingError( string mes )
        {
            if (Disposing || IsDisposed) 
                return;

            if ( InvokeRequired )
            {
                Invoke(new ListError( LoadingError ), mes);
                return;
            }
            // All timers stop first, because WinForms timers keep ticking while the modal message
            // box runs its loop.
            tachoTimer.Enabled = false;
            docTimer.Enabled = false;
            aliveTimer.Enabled = false;
            
            MessageBox.Show(mes, Resources.TerminalSrvRetrieve, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Restart();
        }

        /// <summary>
        /// Refuses servers that report not alive; otherwise connects at once or asks first when
        /// sessions to the same server already exist.
        /// </summary>
        private void ConnectToServer( TerminalServer ts )
        {
            if ( !ts.IsAlive )
            {
                MessageBox.Show(Resources.TerminalSrvRetrieve, Resources.TerminalSrv, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var count = ContainsServer( ts );
            if ( count == 0 )
            {
                ConnectAndAdd( ts );
                return;
            }

            // Example: one existing session uses the singular text with "1", three use the plural
            // text with "3".
            var mes = String.Format(Resources.TerminalSrvAlreadyConnected, count.ToString());
            if ( count > 1 )
                mes = string.Format(Resources.TerminalSrvAlreadyConnectedNum, count.ToString());

            if ( MessageBox.Show(mes, Resources.TerminalSrv, MessageBoxButtons.YesNo ) == DialogResult.Yes )
                ConnectAndAdd( ts );
        }

        private void ConnectAndAdd( TerminalServer ts )
        {
            // An empty or null result means the remote desktop client passed the check; anything
            // else is the message shown to the user.
            string error = RdcProcess.CheckMstscVersion();
            if (String.IsNullOrEmpty(error))
            {
            var rdc = new RdcProcess( this, _auth, ts, props.Default.Resolution, props.Default.MultiMon );
            // The exit event removes the session from _rdcList again, so counts and lists stay
            // current.
            rdc.ProcessExited += rdc_Exited;
            _rdcList.Add( rdc );
        }
        else
            {
                MessageBox.Show(this, error, "Remote Desktop", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        private void rdc_Exited( object sender, RdcProcessExitedEventArgs e )
        {
            if ( _rdcList.Contains( e.RdcProcess ) )
                _rdcList.Remove( e.RdcProcess );
        }

        /// <summary>
        /// Counts sessions whose TerminalServer is ts under that type's == operator; zero means no
        /// session to this server is open.
        /// </summary>
        private int ContainsServer( TerminalServer ts )
        {
            var count = 0;
            foreach ( var rdc in _rdcList )
            {
                if ( rdc.TerminalServer == ts )
                    count++;
            }

            return count;
        }

        #endregion

        #region Events
        /// <summary>
        /// Wired to both exit menu items; with open sessions it lists their addresses and closes
        /// only on Yes.
        /// </summary>
        private void btnClose_Click( object sender, EventArgs e )
        {
            if ( _rdcList.Count > 0 )
            {
                var m = Resources.AlrdyASPconnections + Environment.NewLine;

                foreach ( var rdc in _rdcList )
                {
                    m += rdc.TerminalServer.AlternateFullAddress + Environment.NewLine;
                }

                m += Resources.RealyClose;

                if ( MessageBox.Show( this, m, Resources.ExistingASPcon,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) == DialogResult.Yes )
                    Close();
            }
            else
                Close();
        }

        /// <summary>
        /// Logs out by closing the form and starting the application again at the login.
        /// </summary>
        private void abmeldenToolStripMenuItem_Click( object sender, EventArgs e )
        {
            Close();
            Application.Restart();
        }

        private void btnSettings_Click( object sender, EventArgs e )
        {
            using ( var d = new SettingsViewer(_auth) )
            {
                // Retry is the dialog's signal that the changed settings need a new login; any
                // other result keeps the session.
                if ( d.ShowDialog() != DialogResult.Retry )
                    return;

                try
                {
                    // The portal session ends before the restart; a failure is only traced so the
                    // restart still happens.
                    PortalManager.KillPortalSession( _auth );
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                    Trace.TraceError(string.Format("Stack Trace: {0}", Environment.StackTrace));
                }

                Application.Restart();
            }
        }

        private void infoToolStripMenuItem_Click( object sender, EventArgs e )
        {
            AboutBox.Show( this );
        }

        /// <summary>
        /// The tray shows two kinds of balloons; while the connection-list balloon is flagged,
        /// clicks are ignored, otherwise a click opens DTS for new documents.
        /// </summary>
        void notify_BalloonTipClicked( object sender, EventArgs e )
        {
            
            if ( _notifyIsShown )
                return;

            // Example: WorkingDirectory "C:\Docs" and Mandantnummer "4711" give "C:\Docs\4711".
            var docPath = Path.Combine(props.Default.WorkingDirectory, _auth.Mandantnummer);
            _apps.StartDts(this, props.Default.DokPrefix, docPath, true);
        }

        void verbindungstestToolStripMenuItem_Click( object sender, EventArgs e )
        {
            using ( var dialog = new ConnectionTest( _auth, _tslist ) )
            {
                dialog.ShowDialog();
            }
        }

        void lvTerminalServer_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            StartTerminalServer();
        }

        /// <summary>
        /// MultiSelect is off, so only the first selected item counts; items without a
        /// TerminalServer tag are ignored.
        /// </summary>
        private void StartTerminalServer()
        {
            if (lvTerminalServer.SelectedItems.Count <= 0) return;

            var ts = lvTerminalServer.SelectedItems[0].Tag as TerminalServer;
            if (ts != null)
            {
                ConnectToServer(ts);
            }
        }

        void bmStapelTrace_Click( object sender, EventArgs e )
        {
            StapelVerfolgung.ShowStapelVerfolgung( this, _auth);
        }

        void notify_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            // Toggles between minimized and normal; the Resize handler then shows or hides the
            // taskbar button.
            WindowState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : FormWindowState.Minimized;
        }


        void frm_Mandant_Resize( object sender, EventArgs e )
        {
            // Minimized, the window leaves the taskbar and is reached only through the tray icon.
            ShowInTaskbar = WindowState != FormWindowState.Minimized;
        }

        /// <summary>
        /// Also runs from GetNow. Example: SyncInterval 15 gives 15 * 60 * 1000 = 900000 ms until
        /// the next tick.
        /// </summary>
        void docTimer_Tick( object sender, EventArgs e )
        {
            docTimer.Interval = props.Default.SyncInterval * 60 * 1000;
            _getdwc.Start();
        }

        /// <summary>
        /// Callback of the download count; may run on a worker thread, hence the same disposal
        /// check and re-invoke as ListComplete.
        /// </summary>
        void _dwCountComplete( DownloadStatusEnum status, int count, string mes )
        {
            if (Disposing || IsDisposed) return;

            if ( InvokeRequired )
            {
                Invoke(new CountComplete( _dwCountComplete ), status, count, mes);
                return;
            }

            // Finished with a count above zero shows a 10-second balloon, singular text for
            // exactly one document; zero or less shows nothing.
            if ( status == DownloadStatusEnum.Finished )
            {
                if ( count <= 0 )
                    return;

                string m = count == 1 ? Resources.NewDocAvailable :  String.Format(Resources.NewDocAvailableNum, count.ToString());

                notify.ShowBalloonTip( 10000, Resources.NewDocs, m, ToolTipIcon.Info );
                return;
            }

            // Every other status is treated as fatal: timers stop before the message so no tick
            // runs meanwhile, then the application restarts.
            tachoTimer.Enabled = false;
            docTimer.Enabled = false;
            aliveTimer.Enabled = false;

            MessageBox.Show( mes );
            Application.Restart();
        }

        /// <summary>
        /// Runs 10 seconds after a connection-list balloon, clears the flag and stops itself until
        /// notify_MouseMove starts it again.
        /// </summary>
        void notifyTimer_Tick( object sender, EventArgs e )
        {
            _notifyIsShown = false;
            notifyTimer.Stop();
        }

        /// <summary>
        /// Hovering the tray icon lists the open session addresses, at most once per notifyTimer
        /// period; with no sessions the text stays empty and no balloon appears.
        /// </summary>
        void notify_MouseMove( object sender, MouseEventArgs e )
        {
            if ( _notifyIsShown )
                return;

            var mes = string.Empty;

            foreach ( var rdc in _rdcList )
            {
                mes += rdc.TerminalServer.AlternateFullAddress + Environment.NewLine;
            }

            if ( !string.IsNullOrEmpty( mes ) )
            {
                _notifyIsShown = true;
                notifyTimer.Start();
                notify.ShowBalloonTip( 10000, Resources.FollowingExistingASPcon, mes, ToolTipIcon.Info );
            }
        }

        /// <summary>
        /// Triggers an immediate document check, only with DTS rights.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            if (!_auth.RechteDts)
                return;

            var t = new Thread(GetNow) { IsBackground = true, Name = "Test.Start()", Priority = ThreadPriority.BelowNormal };
            t.Start();
        }

        /// <summary>
        /// Runs on the background thread and only posts docTimer_Tick to the UI thread with
        /// BeginInvoke, which also resets the timer interval.
        /// </summary>
        private void GetNow()
        {
            if (Disposing || IsDisposed) return;
            BeginInvoke(new EventHandler(docTimer_Tick), this, new EventArgs());
        }

        private void btnShowPDF_Click(object sender, EventArgs e)
        {
            if (tachoControl.HasPDF)
                tachoControl.ShowPDF();
        }

        private void bWAEinstellungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                tachoControl.ShowSettingsForm();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// After the first tick the interval becomes 20 minutes; any exception stops all timers and
        /// restarts the application.
        /// </summary>
        private void tachoTimer_Tick(object sender, EventArgs e)
        {
            tachoTimer.Interval = 20*60*1000; //alle 20 Minuten

            try
            {
                Cursor = Cursors.WaitCursor;

                lbStatus.Text = "Tachodaten werden ermittelt...";
                // Refresh paints the status text now, because the synchronous calls below block
                // the UI thread.
                Refresh(); //solangs noch schnell ist lieber Anzeige updaten anstatt Response.

                // The document and clearing services take the other AuthInfo type, built from the
                // session id and Kanzlei.
                var auth = new Vallalia.Kanzlei.Portal.AuthInfo(_auth.SessionId, _auth.Kanzlei);

                var dws = new DTSGetDokumente(auth);
                var list = dws.GetMandantDownloadListSync(DTSKategorie.TachometerDaten, true);
                DTSDownloadDokument newest = null;
                DateTime datum = DateTime.MinValue;
                // Keeps the document with the latest Datum; the strict comparison keeps the first
                // of equal dates, and an empty list leaves newest null.
                foreach (DTSDownloadDokument doc in list)
                {
                    if (datum < doc.Datum)
                    {
                        datum = doc.Datum;
                        newest = doc;
                    }
                }

                // Same ID as last time means nothing new, so the download is skipped; in every
                // other case, even null, _lastdoc takes the new value.
                if (newest != null && _lastdoc != null && _lastdoc.DokumentID == newest.DokumentID)
                {
                    newest = null;//neu laden verhindern, immer wieder das selbe herunterladen bei verzögerter DB - Replikation
                }
                else
                {
                    _lastdoc = newest;
                }

                if (newest != null)
                {
                    var dwmgr = new DTSDownloadManager(auth);
                    newest = dwmgr.DownloadDocumentSync(newest);
                    // Written to the temp folder under the document's own file name;
                    // FileMode.Create overwrites an earlier copy.
                    var path = Path.Combine(Path.GetTempPath(), Path.GetFileName(newest.Dateiname));
                    using (var s = new FileStream(path, FileMode.Create))
                    {
                        s.Write(newest.BinaryData, 0, newest.BinaryData.Length);
                        s.Flush();
                        s.Close();
                    }
                    tachoControl.DisplayTacho(path);
                }

                if (tachoControl.DisplayAvailable)
                {
                    var mgr = new ClearingManager(auth);
                    var saldo = mgr.GetSaldo();
                    // The balance is added only when it is newer than the export date of the
                    // displayed figures.
                    if (saldo.SaldoDate > tachoControl.ExportDateTime)
                            tachoControl.SaldoAdd = saldo.Saldo;

                    tachoControl.Visible = true;
                    bWAEinstellungenToolStripMenuItem.Visible = true;
                    toolStripSeparatorBWA.Visible = true;

                    bWADetailsToolStripMenuItem.Visible = tachoControl.HasPDF;
                    toolStripSeparatorBWA.Visible = tachoControl.HasPDF;

                    SetZOrder();
                    anwendungenPanel.Padding = new Padding(0, 0, 2, 5);
                    terminalSrvPanel.Padding = new Padding(3, 0, 0, 5);

                    // The tacho takes space, so without news the minimum height grows from 320 to
                    // 415.
                    MinimumSize = _auth.NewsAnzeige ? new Size(732, 650) : new Size(732, 415);
                }
                else
                {
                    tachoControl.Visible = false;
                    toolStripSeparatorBWA.Visible = false;
                    bWAEinstellungenToolStripMenuItem.Visible = false;
                    bWADetailsToolStripMenuItem.Visible = false;
                    toolStripSeparatorBWA.Visible = false;

                    anwendungenPanel.Padding = new Padding(0, 5, 2, 5);
                    terminalSrvPanel.Padding = new Padding(3, 5, 0, 5);
                }
                // Recentres on every tick, since the visible parts and sizes may have changed.
                CenterToScreen();
            }
            catch (Exception ex)
            {
                tachoTimer.Enabled = false;
                docTimer.Enabled = false;
                aliveTimer.Enabled = false;
                MessageBox.Show(ex.Message);
                Application.Restart();
            }
            finally
            {
                // Cursor and status text are reset on success and after errors alike.
                Cursor = Cursors.Default;
                lbStatus.Text = Resources.Ready;
            }
        }

        /// <summary>
        /// Each BringToFront moves a control to the front of the z-order, so calling them in this
        /// sequence leaves terminalSrvPanel in front.
        /// </summary>
        private void SetZOrder()
        {
            tachoControl.BringToFront();
            contentPanel.BringToFront();
            programPanel.BringToFront();
            anwendungenPanel.BringToFront();
            terminalSrvPanel.BringToFront();
        }
        #endregion

        /// <summary>
        /// Designer interval is 300000 ms, five minutes, running from the start. A response
        /// starting with "FEHLER" means the registration has expired: processes are ended and the
        /// application restarts.
        /// </summary>
        private void aliveTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var url = Portal.Connection.Properties.Settings.Default.PortalServer;
                var path = string.Format("{0}/alive.php?portal={1}&sessID={2}", url, _auth.Kanzlei, _auth.SessionId);
                var webfile = WebRequest.Create(path);
                var sState = string.Empty;
                using (var webResponse = (System.Net.HttpWebResponse)webfile.GetResponse())
                {
                    using (var stream = webResponse.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                            {
                                sState = reader.ReadToEnd();
                            }
                        }
                    }
                }
                // Any other response, including an empty body when the stream is null, counts as
                // alive.
                if (!sState.StartsWith("FEHLER"))
                    return;

                Trace.TraceError(string.Format("Keep-Alive: {0}", sState));
                tachoTimer.Enabled = false;
                docTimer.Enabled = false;
                aliveTimer.Enabled = false;

                KillAllAspClientProcesses();

                MessageBox.Show(this, Resources.RegistrationExpired);
                Application.Restart();
            }
            catch (Exception ex)
            {
                // A failed request stops tacho and document polling but leaves aliveTimer running,
                // so the check is tried again five minutes later.
                tachoTimer.Enabled = false;
                docTimer.Enabled = false;
                Trace.TraceError(ex.Message);
            }
        }

        /// <summary>
        /// Killt alle externen ASP-Client Prozesse (OSS, RDP-Verbindungen).
        /// </summary>
        private void KillAllAspClientProcesses()
        {
            //RDP beenden...
            TerminateRdcProcesses();
            //OSS beenden...
            TerminateOnlineServices();
        }

        private void tsmAnwenderInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the portal page for the Kanzlei in the default browser; failure shows an
                // error instead of throwing.
                Process.Start(string.Format("https://www.client-portal.example/portal/?{0}", _auth.Kanzlei));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex, Resources.UserInfoNotStartup, MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void vallaliaMykanzleiAPPEinrichtenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MyKanzleiAppManager.DoQrcodemagic(this, _auth);
        }

        /// <summary>
        /// Only OK ends the session; cancelling leaves the user logged in.
        /// </summary>
        private void changePasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var diag = new PasswordChangeDialog(_auth))
			{
				if ( diag.ShowDialog(this) == DialogResult.OK )
				{
                    // Logout and relogin...
					Close();
					Application.Restart();
				}
			}
        }

        /// <summary>
        /// Recomputed each time the menu opens, so the batch trace item appears only with RechteBm.
        /// </summary>
        private void optionenToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            bmStapelTrace.Visible = _auth.RechteBm;
        }

        #region Designer

        /// <summary>
        /// Controls and timers built by InitializeComponent; texts and layout come from the form's
        /// resources.
        /// </summary>
        private IContainer components;
        private MenuStrip MainMenu;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private ToolStripMenuItem abmeldenToolStripMenuItem;
        private ToolStripMenuItem beendenToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem infoToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblPortal;
        private ToolStripStatusLabel lblUser;
        private ToolStripStatusLabel lbStatus;
        private NotifyIcon notify;
        private ContextMenuStrip cmsNotify;
        private System.Windows.Forms.Timer docTimer;
        private ToolStripMenuItem btnTest;
        private ToolStripMenuItem optionenToolStripMenuItem;
        private ToolStripMenuItem verbindungstestToolStripMenuItem;
        private Vallalia.Beratung.Tacho.TachoControl tachoControl;
        private ToolStripMenuItem bWADetailsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorBWA;
        private ToolStripMenuItem einstellungenToolStripMenuItem;
        private ToolStripMenuItem bWAEinstellungenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ListView lvTerminalServer;
        private ColumnHeader _chSpace;
        private ColumnHeader _chName;
        private System.Windows.Forms.Timer aliveTimer;
        private System.Windows.Forms.Timer tachoTimer;
        private ToolStripMenuItem bmStapelTrace;
        private ToolStripMenuItem tsmAnwenderInfo;
        private ToolStripMenuItem spracheToolStripMenuItem;
        private ToolStripMenuItem englischToolStripMenuItem;
        private ToolStripMenuItem deutschToolStripMenuItem;
        private Panel programPanel;
        private Panel terminalSrvPanel;
        private Panel anwendungenPanel;
        private ToolStripMenuItem einstellungenToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem beendenToolStripMenuItem1;
        private System.Windows.Forms.Timer notifyTimer;
        private Panel contentPanel;
        private NewsControl newsControl;
        private ToolStripMenuItem hmdmykanzleiAPPEinrichtenToolStripMenuItem;
        private ToolStripMenuItem changePasswordToolStripMenuItem;
        private BackgroundWorker getOnlineLicencsBackgroundWorker;
        private AppsControl appsControl;

        /// <summary>
        /// Builds the menus and tray menu, wires handlers and sets timers: docTimer 5000 ms and
        /// tachoTimer 1 ms start disabled until OnShown and ListComplete enable them; aliveTimer
        /// 300000 ms and notifyTimer 10000 ms start enabled. Both exit items go to btnClose_Click
        /// and both settings items to btnSettings_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(frm_Mandant));
            MainMenu = new MenuStrip();
            dateiToolStripMenuItem = new ToolStripMenuItem();
            bWADetailsToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparatorBWA = new ToolStripSeparator();
            abmeldenToolStripMenuItem = new ToolStripMenuItem();
            beendenToolStripMenuItem = new ToolStripMenuItem();
            optionenToolStripMenuItem = new ToolStripMenuItem();
            einstellungenToolStripMenuItem = new ToolStripMenuItem();
            changePasswordToolStripMenuItem = new ToolStripMenuItem();
            hmdmykanzleiAPPEinrichtenToolStripMenuItem = new ToolStripMenuItem();
            bWAEinstellungenToolStripMenuItem = new ToolStripMenuItem();
            bmStapelTrace = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            verbindungstestToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripMenuItem();
            infoToolStripMenuItem = new ToolStripMenuItem();
            btnTest = new ToolStripMenuItem();
            tsmAnwenderInfo = new ToolStripMenuItem();
            spracheToolStripMenuItem = new ToolStripMenuItem();
            englischToolStripMenuItem = new ToolStripMenuItem();
            deutschToolStripMenuItem = new ToolStripMenuItem();
            statusStrip1 = new StatusStrip();
            lbStatus = new ToolStripStatusLabel();
            lblPortal = new ToolStripStatusLabel();
            lblUser = new ToolStripStatusLabel();
            notify = new NotifyIcon(components);
            cmsNotify = new ContextMenuStrip(components);
            einstellungenToolStripMenuItem1 = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            beendenToolStripMenuItem1 = new ToolStripMenuItem();
            docTimer = new System.Windows.Forms.Timer(components);
            lvTerminalServer = new ListView();
            _chSpace = new ColumnHeader();
            _chName = new ColumnHeader();
            aliveTimer = new System.Windows.Forms.Timer(components);
            tachoTimer = new System.Windows.Forms.Timer(components);
            terminalSrvPanel = new Panel();
            programPanel = new Panel();
            anwendungenPanel = new Panel();
            notifyTimer = new System.Windows.Forms.Timer(components);
            tachoControl = new Vallalia.Beratung.Tacho.TachoControl();
            contentPanel = new Panel();
            newsControl = new NewsControl();
            getOnlineLicencsBackgroundWorker = new BackgroundWorker();
            appsControl = new AppsControl();
            MainMenu.SuspendLayout();
            statusStrip1.SuspendLayout();
            cmsNotify.SuspendLayout();
            terminalSrvPanel.SuspendLayout();
            programPanel.SuspendLayout();
            anwendungenPanel.SuspendLayout();
            contentPanel.SuspendLayout();
            SuspendLayout();
            // 
            // MainMenu
            // 
            MainMenu.Items.AddRange(new ToolStripItem[] {
                dateiToolStripMenuItem,
                optionenToolStripMenuItem,
                toolStripMenuItem1,
                spracheToolStripMenuItem});
            resources.ApplyResources(MainMenu, "MainMenu");
            MainMenu.Name = "MainMenu";
            // 
            // dateiToolStripMenuItem
            // 
            dateiToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                bWADetailsToolStripMenuItem,
                toolStripSeparatorBWA,
                abmeldenToolStripMenuItem,
                beendenToolStripMenuItem});
            dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            resources.ApplyResources(dateiToolStripMenuItem, "dateiToolStripMenuItem");
            // 
            // bWADetailsToolStripMenuItem
            // 
            bWADetailsToolStripMenuItem.Name = "bWADetailsToolStripMenuItem";
            resources.ApplyResources(bWADetailsToolStripMenuItem, "bWADetailsToolStripMenuItem");
            bWADetailsToolStripMenuItem.Click += btnShowPDF_Click;
            // 
            // toolStripSeparatorBWA
            // 
            toolStripSeparatorBWA.Name = "toolStripSeparatorBWA";
            resources.ApplyResources(toolStripSeparatorBWA, "toolStripSeparatorBWA");
            // 
            // abmeldenToolStripMenuItem
            // 
            abmeldenToolStripMenuItem.Name = "abmeldenToolStripMenuItem";
            resources.ApplyResources(abmeldenToolStripMenuItem, "abmeldenToolStripMenuItem");
            abmeldenToolStripMenuItem.Click += abmeldenToolStripMenuItem_Click;
            // 
            // beendenToolStripMenuItem
            // 
            beendenToolStripMenuItem.Image = Resources.ClosePreviewHS;
            beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            resources.ApplyResources(beendenToolStripMenuItem, "beendenToolStripMenuItem");
            beendenToolStripMenuItem.Click += btnClose_Click;
            // 
            // optionenToolStripMenuItem
            // 
            optionenToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                einstellungenToolStripMenuItem,
                changePasswordToolStripMenuItem,
                hmdmykanzleiAPPEinrichtenToolStripMenuItem,
                bWAEinstellungenToolStripMenuItem,
                bmStapelTrace,
                toolStripSeparator1,
                verbindungstestToolStripMenuItem});
            optionenToolStripMenuItem.Name = "optionenToolStripMenuItem";
            resources.ApplyResources(optionenToolStripMenuItem, "optionenToolStripMenuItem");
            optionenToolStripMenuItem.DropDownOpening += optionenToolStripMenuItem_DropDownOpening;
            // 
            // einstellungenToolStripMenuItem
            // 
            einstellungenToolStripMenuItem.Image = Resources.Properties;
            einstellungenToolStripMenuItem.Name = "einstellungenToolStripMenuItem";
            resources.ApplyResources(einstellungenToolStripMenuItem, "einstellungenToolStripMenuItem");
            einstellungenToolStripMenuItem.Click += btnSettings_Click;
            // 
            // changePasswordToolStripMenuItem
            // 
            changePasswordToolStripMenuItem.Image = Resources.HTMLPasswordHS;
            changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
            resources.ApplyResources(changePasswordToolStripMenuItem, "changePasswordToolStripMenuItem");
            changePasswordToolStripMenuItem.Click += changePasswordToolStripMenuItem_Click;
            // 
            // hmdmykanzleiAPPEinrichtenToolStripMenuItem
            // 
            hmdmykanzleiAPPEinrichtenToolStripMenuItem.Image = Resources.phone;
            hmdmykanzleiAPPEinrichtenToolStripMenuItem.Name = "hmdmykanzleiAPPEinrichtenToolStripMenuItem";
            resources.ApplyResources(hmdmykanzleiAPPEinrichtenToolStripMenuItem, "hmdmykanzleiAPPEinrichtenToolStripMenuItem");
            hmdmykanzleiAPPEinrichtenToolStripMenuItem.Click += vallaliaMykanzleiAPPEinrichtenToolStripMenuItem_Click;
            // 
            // bWAEinstellungenToolStripMenuItem
            // 
            bWAEinstellungenToolStripMenuItem.Name = "bWAEinstellungenToolStripMenuItem";
            resources.ApplyResources(bWAEinstellungenToolStripMenuItem, "bWAEinstellungenToolStripMenuItem");
            bWAEinstellungenToolStripMenuItem.Click += bWAEinstellungenToolStripMenuItem_Click;
            // 
            // bmStapelTrace
            // 
            bmStapelTrace.Image = Resources.autoList16;
            bmStapelTrace.Name = "bmStapelTrace";
            resources.ApplyResources(bmStapelTrace, "bmStapelTrace");
            bmStapelTrace.Click += bmStapelTrace_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // verbindungstestToolStripMenuItem
            // 
            verbindungstestToolStripMenuItem.Image = Resources.inetconection;
            verbindungstestToolStripMenuItem.Name = "verbindungstestToolStripMenuItem";
            resources.ApplyResources(verbindungstestToolStripMenuItem, "verbindungstestToolStripMenuItem");
            verbindungstestToolStripMenuItem.Click += verbindungstestToolStripMenuItem_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                infoToolStripMenuItem,
                btnTest,
                tsmAnwenderInfo});
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // infoToolStripMenuItem
            // 
            infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            resources.ApplyResources(infoToolStripMenuItem, "infoToolStripMenuItem");
            infoToolStripMenuItem.Click += infoToolStripMenuItem_Click;
            // 
            // btnTest
            // 
            btnTest.Name = "btnTest";
            resources.ApplyResources(btnTest, "btnTest");
            btnTest.Click += btnTest_Click;
            // 
            // tsmAnwenderInfo
            // 
            tsmAnwenderInfo.Name = "tsmAnwenderInfo";
            resources.ApplyResources(tsmAnwenderInfo, "tsmAnwenderInfo");
            tsmAnwenderInfo.Click += tsmAnwenderInfo_Click;
            // 
            // spracheToolStripMenuItem
            // 
            spracheToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                englischToolStripMenuItem,
                deutschToolStripMenuItem});
            spracheToolStripMenuItem.Name = "spracheToolStripMenuItem";
            resources.ApplyResources(spracheToolStripMenuItem, "spracheToolStripMenuItem");
            // 
            // englischToolStripMenuItem
            // 
            englischToolStripMenuItem.Name = "englischToolStripMenuItem";
            resources.ApplyResources(englischToolStripMenuItem, "englischToolStripMenuItem");
            // 
            // deutschToolStripMenuItem
            // 
            deutschToolStripMenuItem.Name = "deutschToolStripMenuItem";
            resources.ApplyResources(deutschToolStripMenuItem, "deutschToolStripMenuItem");
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] {
                lbStatus,
                lblPortal,
                lblUser});
            resources.ApplyResources(statusStrip1, "statusStrip1");
            statusStrip1.Name = "statusStrip1";
            statusStrip1.SizingGrip = false;
            // 
            // lbStatus
            // 
            lbStatus.Name = "lbStatus";
            resources.ApplyResources(lbStatus, "lbStatus");
            lbStatus.Spring = true;
            // 
            // lblPortal
            // 
            lblPortal.Image = Resources.HomeHS;
            lblPortal.Name = "lblPortal";
            resources.ApplyResources(lblPortal, "lblPortal");
            // 
            // lblUser
            // 
            lblUser.Image = Resources.user;
            lblUser.Name = "lblUser";
            resources.ApplyResources(lblUser, "lblUser");
            // 
            // notify
            // 
            notify.BalloonTipIcon = ToolTipIcon.Info;
            resources.ApplyResources(notify, "notify");
            notify.ContextMenuStrip = cmsNotify;
            notify.BalloonTipClicked += notify_BalloonTipClicked;
            notify.MouseDoubleClick += notify_MouseDoubleClick;
            notify.MouseMove += notify_MouseMove;
            // 
            // cmsNotify
            // 
            cmsNotify.Items.AddRange(new ToolStripItem[] {
                einstellungenToolStripMenuItem1,
                toolStripSeparator2,
                beendenToolStripMenuItem1});
            cmsNotify.Name = "cmsNotify";
            resources.ApplyResources(cmsNotify, "cmsNotify");
            // 
            // einstellungenToolStripMenuItem1
            // 
            einstellungenToolStripMenuItem1.Image = Resources.Properties;
            einstellungenToolStripMenuItem1.Name = "einstellungenToolStripMenuItem1";
            resources.ApplyResources(einstellungenToolStripMenuItem1, "einstellungenToolStripMenuItem1");
            einstellungenToolStripMenuItem1.Click += btnSettings_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // beendenToolStripMenuItem1
            // 
            beendenToolStripMenuItem1.Name = "beendenToolStripMenuItem1";
            resources.ApplyResources(beendenToolStripMenuItem1, "beendenToolStripMenuItem1");
            beendenToolStripMenuItem1.Click += btnClose_Click;
            // 
            // docTimer
            // 
            docTimer.Interval = 5000;
            docTimer.Tick += docTimer_Tick;
            // 
            // lvTerminalServer
            // 
            lvTerminalServer.Activation = ItemActivation.OneClick;
            lvTerminalServer.BackColor = Color.White;
            lvTerminalServer.BorderStyle = BorderStyle.FixedSingle;
            lvTerminalServer.Columns.AddRange(new ColumnHeader[] {
                _chSpace,
                _chName});
            resources.ApplyResources(lvTerminalServer, "lvTerminalServer");
            lvTerminalServer.FullRowSelect = true;
            lvTerminalServer.HeaderStyle = ColumnHeaderStyle.None;
            lvTerminalServer.MultiSelect = false;
            lvTerminalServer.Name = "lvTerminalServer";
            lvTerminalServer.TileSize = new Size(250, 25);
            lvTerminalServer.UseCompatibleStateImageBehavior = false;
            lvTerminalServer.View = View.Tile;
            lvTerminalServer.MouseDoubleClick += lvTerminalServer_MouseDoubleClick;
            // 
            // _chSpace
            // 
            _chSpace.Text = Resources.AppRestart;
            resources.ApplyResources(_chSpace, "_chSpace");
            // 
            // _chName
            // 
            resources.ApplyResources(_chName, "_chName");
            // 
            // aliveTimer
            // 
            aliveTimer.Enabled = true;
            aliveTimer.Interval = 300000;
            aliveTimer.Tick += aliveTimer_Tick;
            // 
            // tachoTimer
            // 
            tachoTimer.Interval = 1;
            tachoTimer.Tick += tachoTimer_Tick;
            // 
            // terminalSrvPanel
            // 
            terminalSrvPanel.Controls.Add(lvTerminalServer);
            resources.ApplyResources(terminalSrvPanel, "terminalSrvPanel");
            terminalSrvPanel.Name = "terminalSrvPanel";
            // 
            // programPanel
            // 
            programPanel.Controls.Add(terminalSrvPanel);
            programPanel.Controls.Add(anwendungenPanel);
            resources.ApplyResources(programPanel, "programPanel");
            programPanel.Name = "programPanel";
            // 
            // anwendungenPanel
            // 
            anwendungenPanel.Controls.Add(appsControl);
            resources.ApplyResources(anwendungenPanel, "anwendungenPanel");
            anwendungenPanel.Name = "anwendungenPanel";
            // 
            // notifyTimer
            // 
            notifyTimer.Enabled = true;
            notifyTimer.Interval = 10000;
            notifyTimer.Tick += notifyTimer_Tick;
            // 
            // tachoControl
            // 
            tachoControl.AussenstaendePanelBackgroundColor = Color.White;
            resources.ApplyResources(tachoControl, "tachoControl");
            tachoControl.ErgebnisPanelBackgroundColor = Color.White;
            tachoControl.LiquiditaetPanelBackgroundColor = Color.White;
            tachoControl.Name = "tachoControl";
            tachoControl.SaldoAdd = 0m;
            // 
            // contentPanel
            // 
            contentPanel.Controls.Add(newsControl);
            contentPanel.Controls.Add(programPanel);
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.Name = "contentPanel";
            // 
            // newsControl
            // 
            resources.ApplyResources(newsControl, "newsControl");
            newsControl.BorderStyle = BorderStyle.FixedSingle;
            newsControl.Name = "newsControl";
            // 
            // appsControl
            // 
            resources.ApplyResources(appsControl, "appsControl");
            appsControl.Name = "appsControl";
            // 
            // frm_Mandant
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(contentPanel);
            Controls.Add(tachoControl);
            Controls.Add(MainMenu);
            Controls.Add(statusStrip1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MainMenuStrip = MainMenu;
            MaximizeBox = false;
            Name = "frm_Mandant";
            MainMenu.ResumeLayout(false);
            MainMenu.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            cmsNotify.ResumeLayout(false);
            terminalSrvPanel.ResumeLayout(false);
            programPanel.ResumeLayout(false);
            anwendungenPanel.ResumeLayout(false);
            contentPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
