/*
 * Main window of the scanning client. The constructor drops tabs the user has no rights for. On
 * show, the form refreshes the logo through the portal, prepares the client's working folder and
 * starts loading the terminal server list. Every document action first runs CheckWorkingDir, which
 * builds the folder and a new _dtsProperties. Scan, Copy and Check share one check window in
 * _dtsform: new files are handed to it while it is open, or it is opened. Remote desktop sessions
 * stay in _rdcList until their process reports exit, and closing the form calls
 * PortalManager.KillPortalSession.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using C1.Win.C1Command;
using Vallalia.Kanzlei.Scan.ScanAndSave;
using Vallalia.Kanzlei.Scan.ScanAndSave.DTS;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan
{
	#region MainForm

	/// <summary>
	/// Each toolbar command goes through one of the private action methods below, so the
	/// working-folder check sits in one place per action.
	/// </summary>
	public sealed class frm_ScanAndSave : PositionedForm
	{
		/// <summary>
		/// Holds the WorkingDirectory setting joined with the client number, for example "C:\Daten"
		/// and "1234" giving "C:\Daten\1234". It stays null when the setting was empty at
		/// construction, and CheckWorkingDir fills it in later.
		/// </summary>
		private string _workingdir;
		private readonly AuthInfo _auth;
		private DTSProperties _dtsProperties;
		/// <summary>
		/// The single check window, reused while it exists and not disposed, so scans and imports
		/// reach the same window.
		/// </summary>
		private DTSForm _dtsform;
		private DocumentImportDialog _importform;
		/// <summary>
		/// Set by Copy and cleared when the import dialog is disposed; while it is true, Scan
		/// refuses to start.
		/// </summary>
		private bool _copyIsShown;
		/// <summary>
		/// Open remote desktop sessions; ContainsServer counts entries per server before a new
		/// connection is made.
		/// </summary>
		private readonly List<RdcProcess> _rdcList;
		private readonly string _roamingFolder;
		/// <summary>
		/// The running batch-scan process; Belegmaster starts no second one while this is set and
		/// not exited.
		/// </summary>
		private Process _bm;

		#region ctr

		public frm_ScanAndSave(AuthInfo auth)
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;
			dtsC1ToolBar.BackColor = VallaliaColorTable.StammBackColor;
			dtsPanel.BackColor = VallaliaColorTable.StammBackColor;
			bmPanel.BackColor = VallaliaColorTable.StammBackColor;
			bmC1ToolBar.BackColor = VallaliaColorTable.StammBackColor;
			tsPanel.BackColor = VallaliaColorTable.StammBackColor;
			tsC1ToolBar.BackColor = VallaliaColorTable.StammBackColor;

			_auth = auth;

			// If the setting is empty here, _workingdir stays null, and the first CheckWorkingDir
			// call falls back to the user profile folder.
			if (!string.IsNullOrEmpty(Properties.props.Default.WorkingDirectory))
			{
			    _workingdir = Path.Combine(
			                       Properties.props.Default.WorkingDirectory,
			                       auth.Mandantnummer);
			}

			_rdcList = new List<RdcProcess>();
			// The logo files firmlogo.png and logo.png are looked up here by SetLogo.
			_roamingFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"vallalia\ASP.Client");

			// Tabs are removed rather than disabled, so a user without a right never sees that
			// page.
			if (!_auth.RechteBm)
			{
				tabControl.TabPages.Remove(belegmasterTabPage);
			}
			if (!_auth.RechteDts)
			{
				tabControl.TabPages.Remove(dtsTabPage);
			}
		} // C-TR

		#endregion

		#region override

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// SetLogo runs first: when a logo file is already shown, the stored timestamp is
			// passed; otherwise DateTime.MinValue is passed. The returned timestamp is saved, and
			// SetLogo runs again to show any file now at the firmlogo path.
			Properties.props.Default.LogoTimestamp = PortalManager.GetLogo(_auth,
				SetLogo() ? Properties.props.Default.LogoTimestamp : DateTime.MinValue,
				Path.Combine(_roamingFolder, "firmlogo.png"));
			Properties.props.Default.Save();

			SetLogo();

		    // The check button's icon reflects unsorted documents from the start; this is skipped
		    // when no working folder can be set up.
		    if (CheckWorkingDir())
            {
                int count = _dtsProperties.GetUnsortedCount();
                SetCheckIcon(count);
            }

			// The list arrives through the ListComplete callback, which may run off the UI thread.
			new TerminalServerList(_auth, ListComplete, LoadingError).Start();
		}

        internal void OnApplicationMessageReceived(Object sender, Vallalia.ApplicationServices.ApplicationMessageReceivedEventArgs e)
        {
            if (e.Message is Vallalia.ApplicationServices.ActivateApplicationMessage)
                RestoreState(true, true, false, false);
        }

		private void LoadingError(string mes)
		{
		}

        /// <summary>
        /// base.OnClosing sits in finally, so the Closing event is raised even when ending the
        /// portal session throws.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				PortalManager.KillPortalSession(_auth);
			}
			catch (WebException webex)
			{
				ExceptionHandler.Show(this, webex, Vallalia.Kanzlei.Scan.Properties.Resources.ErrorOnConnection,
					MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
			finally
			{
				base.OnClosing(e);
			}
		}

		#endregion

		#region working directory

		/// <summary>
		/// Returns false only when no folder was built yet but the setting is now non-empty. With
		/// an empty setting, it stores %USERPROFILE% as the default. Each successful call creates
		/// the folder if needed and replaces _dtsProperties with a new instance, so callers must
		/// read _dtsProperties after this call.
		/// </summary>
		private bool CheckWorkingDir()
		{
			if (string.IsNullOrEmpty(_workingdir))
			{
				if (!string.IsNullOrEmpty(Properties.props.Default.WorkingDirectory))
					return false;

				Properties.props.Default.WorkingDirectory = Environment.ExpandEnvironmentVariables("%USERPROFILE%");
				Properties.props.Default.Save();
				_workingdir = Path.Combine(Properties.props.Default.WorkingDirectory, _auth.Mandantnummer);
			}

			Directory.CreateDirectory(_workingdir);
			_dtsProperties = new DTSProperties(_workingdir, _auth.DtsOfficeDocsAktiv);
			_dtsProperties.CheckFolders();

			return !string.IsNullOrEmpty(_workingdir);
		}

		#endregion

		#region event handling

		private void uploadLink_Click(object sender, ClickEventArgs e)
		{
            Upload();
		}

		private void downloadLink_Click(object sender, ClickEventArgs e)
		{
			Download();
		}

		private void checkLink_Click(object sender, ClickEventArgs e)
		{
		    Check();
		}

		private void copyLink_Click(object sender, ClickEventArgs e)
		{
            Copy();
		}

		private void scanLink_Click(object sender, ClickEventArgs e)
		{
			Scan();
		}

        private void settingsTsmi_Click(object sender, EventArgs e)
        {
			using (var form = new SettingsViewer(true))
			{
				if (form.ShowDialog() != DialogResult.Retry) return;

				PortalManager.KillPortalSession(_auth);

				Application.Restart();
			}
        }

        private void abmeldenTsmi_Click(object sender, EventArgs e)
        {
            Close();
			Application.Restart();
        }

		private void exitTsmi_Click(object sender, EventArgs e)
        {
			Close();
        }

        private void infoTsmi_Click(object sender, EventArgs e)
        {
            AboutBox.Show(this);
        }

		private void myKanzleiLink_Click(object sender, ClickEventArgs e)
		{
		    MyKanzlei();
		}

        private void belegmasterLink_Click(object sender, ClickEventArgs e)
        {
		    Belegmaster();
        }

	    #endregion

		#region scan and save functions

		/// <summary>
		/// prüft on alle Vorraussetzungen erfüllt sind durch scan zu starten
		/// </summary>
		private void Scan()
		{
			if (!CheckWorkingDir()) return;

            // A scan and the import dialog cannot run together; Copy sets _copyIsShown and the
            // import dialog's Disposed handler clears it.
            if (!_copyIsShown)
            {
                var myStapelScan = new VallaliaStapelScan();
                myStapelScan.ImagesScanned += stapelScan_ImagesScanned;
                myStapelScan.Scan(this);
            }
            else
            {
                MessageBox.Show(this, @"Schließen Sie zuerst das Fenster 'Copy' um scannen zu können.", @"Copy",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
		}

		/// <summary>
		/// Saves each scanned image as a TIFF in the upload folder of the Scanningestelle category,
		/// then updates the check icon and hands the new paths on.
		/// </summary>
		private void stapelScan_ImagesScanned(object sender, ImagesScannedEventArgs e)
		{
			var sourcePaths = new List<string>();
			var destFolder = _dtsProperties.GetCategoryUploadPath(DTSCategoryEnum.Scanningestelle);
			foreach (var image in e.Images)
			{
				var stamp = DateTime.Now.ToString(@"yyyyMMdd_HHmmss_ff");
				var sourcePath = Path.Combine(destFolder, stamp + ".tif");
				// Images saved within the same hundredth of a second get the same stamp, so a
				// suffix is counted up until the name is free on disk and in this batch, giving
				// stamp.tif, stamp_1.tif, stamp_2.tif.
				for (var i = 1; File.Exists(sourcePath) || sourcePaths.Contains(sourcePath); i++)
					sourcePath = Path.Combine(destFolder, stamp + "_" + i + ".tif");
				ImageManager.SaveImage(sourcePath, image);
				sourcePaths.Add(sourcePath);
			}

			// Called after saving, so the unsorted count is taken from a fresh _dtsProperties that
			// includes the new files.
			if (!CheckWorkingDir()) return;

			var count = _dtsProperties.GetUnsortedCount();

			SetCheckIcon(count);

			// The count covers all unsorted documents, not just this batch; the check window only
			// opens when there are any.
			if (count <= 0)
			{
				return;
			}
			if (_dtsform != null && !_dtsform.IsDisposed)
			{
				_dtsform.AddNewScannedDocuments(sourcePaths);
				_dtsform.BringToFront();
			}
			else
			{
				Check();
			}
		}

		private void Copy()
		{
		    if (!CheckWorkingDir()) return;
			// The dialog is reused while alive, and its event handlers are attached only when a
			// new instance is created, so none is subscribed twice.
			if (_importform == null || _importform.IsDisposed)
			{
				_importform = new DocumentImportDialog(_dtsProperties, Properties.props.Default.DTSImportPath);
				_importform.Disposed += importform_Disposed;
				_importform.FormClosing += importform_FormClosing;
				_importform.ImportedDocumentsEvent += importform_ImportedDocuments;
			}
			_copyIsShown = true;
			_importform.Show();
		}

		private void importform_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_importform == null) return;
			// Remembers the folder chosen in the dialog, so the next Copy opens it with the same
			// folder.
			Properties.props.Default.DTSImportPath = _importform.SelectedImportFolder;
			Properties.props.Default.Save();
		}

		private void importform_ImportedDocuments(object sender, ImportedDocumentsEventArgs e)
		{
			if (e.ImportedDocuments == null || e.ImportedDocuments.Count <= 0) return;

			if (_dtsform != null && !_dtsform.IsDisposed)
			{
				_dtsform.AddNewScannedDocuments(e.ImportedDocuments);
				_dtsform.BringToFront();
			}
			else
			{
				Check();
			}
		}

		/// <summary>
		/// Clears the flag that blocks scanning, then refreshes the check icon, since imports may
		/// have changed the unsorted count.
		/// </summary>
		private void importform_Disposed(object sender, EventArgs e)
		{
			_copyIsShown = false;
			if (!CheckWorkingDir()) return;

			var count = _dtsProperties.GetUnsortedCount();

			SetCheckIcon(count);
		}

	    #region check

		private void Check()
		{
			if (!CheckWorkingDir()) return;
			// A disposed window cannot be shown again, so a new one in Upload mode replaces it.
			if (_dtsform == null || _dtsform.IsDisposed)
			{
				_dtsform = new DTSForm(_dtsProperties, DTSForm.DTSFormEnum.Upload);
				_dtsform.Disposed += dtsform_Disposed;
			}

		    _dtsform.Show();
		    _dtsform.BringToFront();
		}

        private void dtsform_Disposed(object sender, EventArgs e)
        {
            if (!CheckWorkingDir()) return;
            var count = _dtsProperties.GetUnsortedCount();
			SetCheckIcon(count);
        }

        private void SetCheckIcon(int count)
		{
			// Any count above zero shows the icon with the sort marker; zero or less shows the
			// plain icon.
			checkLink.Image = count > 0 ? Resources.Edit_48_sort : Resources.Edit_48;
		}

        #endregion

		private void Upload()
		{
			if (!CheckWorkingDir()) return;
			using (var form = new DTSUploadForm(_dtsProperties, _auth))
			{
			    // The open check window reloads its list only after a confirmed upload.
			    if (form.ShowDialog(this) != DialogResult.OK) return;
                if (_dtsform != null && !_dtsform.IsDisposed)
                {
                    _dtsform.ReloadDocuments();
                }
			}
		}

		/// <summary>
		/// run dialog to download DTS documents
		/// </summary>
		private void Download()
		{
			if (!CheckWorkingDir()) return;

			// Both dialogs are modal and run one after the other; the Download-mode check window
			// opens whatever the first dialog returned.
			using (var form = new DTSDownloadForm(_auth, _dtsProperties))
			{
				form.ShowDialog(this);
			}
			using (var form = new DTSForm(_dtsProperties, DTSForm.DTSFormEnum.Download))
			{
				form.ShowDialog(this);
			}
		}

		private void MyKanzlei()
		{
		    try
		    {
		        if (!string.IsNullOrEmpty(_auth.KanzleiHomepage) &&  _auth.KanzleiHomepage != @"http://")
		            Process.Start(_auth.KanzleiHomepage);
		        else
		            MessageBox.Show(this, @"Es ist keine MyKanzlei-Url hinterlegt.", @"MyKanzlei", MessageBoxButtons.OK,
		                MessageBoxIcon.Information);
		    }
		    catch (Exception ex)
		    {
		        ExceptionHandler.Show(this, ex);
		    }
		}

        private void Belegmaster()
        {
            if (!CheckWorkingDir()) return;
            // The program is looked up by a relative name, so this check and the start both depend
            // on the current directory.
            if (!File.Exists("Vallalia.Stapelscan.exe")) return;
            if (_bm != null && !_bm.HasExited) return;

            try
            {
                // The folder is built again from the setting and the client number and created if
                // missing before it is passed to the program.
                var workingDir = Path.Combine(Properties.props.Default.WorkingDirectory, _auth.Mandantnummer);
                Directory.CreateDirectory(workingDir);

                // The seven arguments the batch scan's start reads: Kanzlei, client number, User,
                // SessionId, the working folder, colour scan allowed and maximum stack size. The
                // folder is quoted so paths with spaces stay one argument.
                _bm = Process.Start("Vallalia.Stapelscan.exe", string.Format("{0} {1} {2} {3} \"{4}\" {5} {6}",
                    _auth.Kanzlei, _auth.Mandantnummer, _auth.User, _auth.SessionId, workingDir, _auth.ColorScanAllowed, _auth.MaxStackSize));
                if (_bm != null)
                    _bm.Exited += _bm_Exited;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
            }
        }

		/// <summary>
		/// Clearing _bm lets the guard in Belegmaster start the program again; that guard also lets
		/// a start through once HasExited is true.
		/// </summary>
		private void _bm_Exited(object sender, EventArgs e)
		{
			_bm = null;
		}

		#endregion

		#region terminal server

		private void ListComplete(List<TerminalServer> terminalServerList)
		{
			// The callback can arrive after the window closed; invoking on a disposed form would
			// throw.
			if (Disposing || IsDisposed) return;
			if (InvokeRequired)
			{
				// Re-enters this method on the UI thread, because the toolbar may only be changed
				// there.
				Invoke(new ServerListComplete(ListComplete), terminalServerList);
				return;
			}
			foreach (var ts in terminalServerList) AddTerminalServer(ts);
		}

		private void AddTerminalServer(TerminalServer ts)
		{
			// The server object rides along in UserData, so the shared click handler knows which
			// server was clicked.
			var cmd = new C1Command {Text = ts.Description, UserData = ts, Image = Resources.Monitor_48x48 };
			cmd.Click += TSLink_Click;

			var link = new C1CommandLink(cmd);
			tsC1ToolBar.CommandLinks.Add(link);
		}

		private void TSLink_Click(object sender, ClickEventArgs e)
		{
			if (e.CallerLink.Command.UserData == null) return;
			var ts = e.CallerLink.Command.UserData as TerminalServer;
			ConnectToServer(ts);
		}

		private void ConnectToServer(TerminalServer ts)
		{
			// A server that is not alive gets a message and no connection attempt.
			if (!ts.IsAlive)
			{
				MessageBox.Show(Resources.TerminalSrvRetrieve,
				                Resources.TerminalSrv,
				                MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Zero open sessions connects directly. One session uses the plain warning text and
			// more use the numbered one, and the user must answer Yes to open another.
			int result1 = ContainsServer(ts);
			if (result1 == 0)
			{
				ConnectAndAdd(ts);
				return;
			}
			string text = string.Format(Resources.TerminalSrvAlreadyConnected, result1.ToString());
			if (result1 > 1)
			{
				text = string.Format(Resources.TerminalSrvAlreadyConnectedNum, result1.ToString());
			}
			if (
				MessageBox.Show(text, Resources.TerminalSrv,
								MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				ConnectAndAdd(ts);
			}
		}

		private void ConnectAndAdd(TerminalServer ts)
		{
			// check if a usable mstsc.exe is present
			string possibleError = RdcProcess.CheckMstscVersion();
			if (String.IsNullOrEmpty(possibleError))
			{
				var connection = new RdcProcess(this, _auth, ts, Properties.props.Default.Resolution, Properties.props.Default.MultiMon);
				connection.ProcessExited += rdc_Exited;
				// The session is listed only after its exit handler is attached, so rdc_Exited can
				// remove it again.
				_rdcList.Add(connection);
			}
			else
			{
				MessageBox.Show(this, possibleError, @"Remote Desktop",
				  MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void rdc_Exited(object sender, RdcProcessExitedEventArgs e)
		{
			// Only sessions found in the list are removed.
			if (_rdcList.Contains(e.RdcProcess))
			{
				_rdcList.Remove(e.RdcProcess);
			}
		}

		private int ContainsServer(TerminalServer ts)
		{
			int retval = 0;
			foreach (var rdc in _rdcList)
			{
				// Compares entries with ==, so only matching server objects count.
				if (rdc.TerminalServer == ts) retval++;
			}
			return retval;
		}

		#endregion

		#region logo

		/// <summary>
		/// Prefers firmlogo.png over logo.png and returns whether either was loaded, which OnShown
		/// uses to pick the timestamp for GetLogo.
		/// </summary>
		private bool SetLogo()
		{
			var firmlogo = Path.Combine(_roamingFolder, "firmlogo.png");
			if (File.Exists(firmlogo))
			{
				logoPB.Load(firmlogo);
				return true;
			}

			var logo = Path.Combine(_roamingFolder, "logo.png");
			if (!File.Exists(logo)) return false;

			logoPB.Load(logo);
			return true;
		}

		#endregion

		#region designer

		private IContainer components;
		private StatusStrip statusStrip1;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem dateiToolStripMenuItem;
		private ToolStripMenuItem abmeldenTsmi;
		private ToolStripMenuItem exitTsmi;
		private ToolStripMenuItem optionenToolStripMenuItem;
		private ToolStripMenuItem toolStripMenuItem1;
		private ToolStripMenuItem infoTsmi;
		private C1CommandHolder c1CommandHolder1;
		private C1Command uploadLink;
		private C1Command checkLink;
		private C1Command copyLink;
		private C1ToolBar dtsC1ToolBar;
		private C1CommandLink scan;
		private C1CommandLink copy;
		private C1CommandLink check;
		private C1CommandLink trasferUpload;
		private C1CommandLink mykanzlei;
		private C1Command myKanzleiLink;
		private TabControl tabControl;
		private TabPage dtsTabPage;
		private TabPage belegmasterTabPage;
		private ToolStripMenuItem settingsTsmi;
		private TabPage terminalTabPage;
		private C1Command downloadLink;
		private C1CommandLink transferDownload;
		private Panel dtsPanel;
		private Panel bmPanel;
		private C1ToolBar bmC1ToolBar;
		private C1Command belegmasterLink;
		private C1Command scanLink;
		private C1CommandLink belegmaster;
		private Panel tsPanel;
		private C1ToolBar tsC1ToolBar;
		private PictureBox logoPB;

		protected override void Dispose(bool disposing)
		{
			// The designer container owns the components it tracks, such as the command holder,
			// and they are released here.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The controls are added to the form in reverse docking order, so the logo docks at the
		/// top, the menu strip sits below it and the tab control fills the rest. The Download
		/// command starts hidden, and the Scan button gets its text from its link, since the scan
		/// command has none.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(frm_ScanAndSave));
			this.statusStrip1 = new StatusStrip();
			this.menuStrip1 = new MenuStrip();
			this.dateiToolStripMenuItem = new ToolStripMenuItem();
			this.abmeldenTsmi = new ToolStripMenuItem();
			this.exitTsmi = new ToolStripMenuItem();
			this.optionenToolStripMenuItem = new ToolStripMenuItem();
			this.settingsTsmi = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripMenuItem();
			this.infoTsmi = new ToolStripMenuItem();
			this.c1CommandHolder1 = new C1CommandHolder();
			this.uploadLink = new C1Command();
			this.checkLink = new C1Command();
			this.copyLink = new C1Command();
			this.myKanzleiLink = new C1Command();
			this.downloadLink = new C1Command();
			this.belegmasterLink = new C1Command();
			this.scanLink = new C1Command();
			this.dtsC1ToolBar = new C1ToolBar();
			this.scan = new C1CommandLink();
			this.copy = new C1CommandLink();
			this.check = new C1CommandLink();
			this.trasferUpload = new C1CommandLink();
			this.transferDownload = new C1CommandLink();
			this.mykanzlei = new C1CommandLink();
			this.tabControl = new TabControl();
			this.dtsTabPage = new TabPage();
			this.dtsPanel = new Panel();
			this.belegmasterTabPage = new TabPage();
			this.bmPanel = new Panel();
			this.bmC1ToolBar = new C1ToolBar();
			this.belegmaster = new C1CommandLink();
			this.terminalTabPage = new TabPage();
			this.tsPanel = new Panel();
			this.tsC1ToolBar = new C1ToolBar();
			this.logoPB = new PictureBox();
			this.menuStrip1.SuspendLayout();
			((ISupportInitialize)this.c1CommandHolder1).BeginInit();
			this.tabControl.SuspendLayout();
			this.dtsTabPage.SuspendLayout();
			this.dtsPanel.SuspendLayout();
			this.belegmasterTabPage.SuspendLayout();
			this.bmPanel.SuspendLayout();
			this.terminalTabPage.SuspendLayout();
			this.tsPanel.SuspendLayout();
			((ISupportInitialize)this.logoPB).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Location = new Point(0, 261);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(367, 22);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.dateiToolStripMenuItem,
				this.optionenToolStripMenuItem,
				this.toolStripMenuItem1});
			this.menuStrip1.Location = new Point(0, 100);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(367, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// dateiToolStripMenuItem
			// 
			this.dateiToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.abmeldenTsmi,
				this.exitTsmi});
			this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
			this.dateiToolStripMenuItem.Size = new Size(46, 20);
			this.dateiToolStripMenuItem.Text = "Datei";
			// 
			// abmeldenTsmi
			// 
			this.abmeldenTsmi.Name = "abmeldenTsmi";
			this.abmeldenTsmi.Size = new Size(129, 22);
			this.abmeldenTsmi.Text = "Abmelden";
			this.abmeldenTsmi.Click += this.abmeldenTsmi_Click;
			// 
			// exitTsmi
			// 
			this.exitTsmi.Name = "exitTsmi";
			this.exitTsmi.Size = new Size(129, 22);
			this.exitTsmi.Text = "Beenden";
			this.exitTsmi.Click += this.exitTsmi_Click;
			// 
			// optionenToolStripMenuItem
			// 
			this.optionenToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.settingsTsmi});
			this.optionenToolStripMenuItem.Name = "optionenToolStripMenuItem";
			this.optionenToolStripMenuItem.Size = new Size(69, 20);
			this.optionenToolStripMenuItem.Text = "Optionen";
			// 
			// settingsTsmi
			// 
			this.settingsTsmi.Image = Resources.Properties;
			this.settingsTsmi.Name = "settingsTsmi";
			this.settingsTsmi.Size = new Size(145, 22);
			this.settingsTsmi.Text = "Einstellungen";
			this.settingsTsmi.Click += this.settingsTsmi_Click;
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
				this.infoTsmi});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(24, 20);
			this.toolStripMenuItem1.Text = "?";
			// 
			// infoTsmi
			// 
			this.infoTsmi.Name = "infoTsmi";
			this.infoTsmi.Size = new Size(200, 22);
			this.infoTsmi.Text = "Info über Scan and Save";
			this.infoTsmi.Click += this.infoTsmi_Click;
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Animation = C1AnimationEnum.System;
			this.c1CommandHolder1.Commands.Add(this.uploadLink);
			this.c1CommandHolder1.Commands.Add(this.checkLink);
			this.c1CommandHolder1.Commands.Add(this.copyLink);
			this.c1CommandHolder1.Commands.Add(this.myKanzleiLink);
			this.c1CommandHolder1.Commands.Add(this.downloadLink);
			this.c1CommandHolder1.Commands.Add(this.belegmasterLink);
			this.c1CommandHolder1.Commands.Add(this.scanLink);
			this.c1CommandHolder1.Owner = this;
			this.c1CommandHolder1.SmoothImages = false;
			this.c1CommandHolder1.VisualStyle = VisualStyle.System;
			// 
			// uploadLink
			// 
			this.uploadLink.Image = Resources.DocumentTransfer_48;
			this.uploadLink.Name = "uploadLink";
			this.uploadLink.Text = "Upload";
			this.uploadLink.Click += this.uploadLink_Click;
			// 
			// checkLink
			// 
			this.checkLink.Image = Resources.Edit_48;
			this.checkLink.Name = "checkLink";
			this.checkLink.Text = "Check";
			this.checkLink.Click += this.checkLink_Click;
			// 
			// copyLink
			// 
			this.copyLink.Image = Resources.DocumentImport_48;
			this.copyLink.Name = "copyLink";
			this.copyLink.Text = "Copy";
			this.copyLink.Click += this.copyLink_Click;
			// 
			// myKanzleiLink
			// 
			this.myKanzleiLink.Image = Resources.world48;
			this.myKanzleiLink.Name = "myKanzleiLink";
			this.myKanzleiLink.Text = "myKanzlei";
			this.myKanzleiLink.Click += this.myKanzleiLink_Click;
			// 
			// downloadLink
			// 
			this.downloadLink.Image = Resources.DocumentTransfer_moved_48;
			this.downloadLink.Name = "downloadLink";
			this.downloadLink.Text = "Download";
			this.downloadLink.Visible = false;
			this.downloadLink.Click += this.downloadLink_Click;
			// 
			// belegmasterLink
			// 
			this.belegmasterLink.Image = Resources.belegmaster;
			this.belegmasterLink.Name = "belegmasterLink";
			this.belegmasterLink.Text = "Belegmaster";
			this.belegmasterLink.Click += this.belegmasterLink_Click;
			// 
			// scanLink
			// 
			this.scanLink.Image = Resources.Scanner_48;
			this.scanLink.Name = "scanLink";
			this.scanLink.Click += this.scanLink_Click;
			// 
			// dtsC1ToolBar
			// 
			this.dtsC1ToolBar.AccessibleName = "Tool Bar";
			this.dtsC1ToolBar.Border.Width = 1;
			this.dtsC1ToolBar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
			this.dtsC1ToolBar.ButtonLookEnforceHorz = true;
			this.dtsC1ToolBar.ButtonLookEnforceVert = true;
			this.dtsC1ToolBar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			this.dtsC1ToolBar.ButtonLookVert = ButtonLookFlags.TextAndImage;
			this.dtsC1ToolBar.CommandHolder = this.c1CommandHolder1;
			this.dtsC1ToolBar.CommandLinks.AddRange(new C1CommandLink[] {
				this.scan,
				this.copy,
				this.check,
				this.trasferUpload,
				this.transferDownload,
				this.mykanzlei});
			this.dtsC1ToolBar.Location = new Point(0, 0);
			this.dtsC1ToolBar.MinButtonSize = 70;
			this.dtsC1ToolBar.Movable = false;
			this.dtsC1ToolBar.Name = "dtsC1ToolBar";
			this.dtsC1ToolBar.Size = new Size(422, 92);
			this.dtsC1ToolBar.VisualStyle = VisualStyle.System;
			this.dtsC1ToolBar.VisualStyleBase = VisualStyle.System;
			this.dtsC1ToolBar.Wrap = true;
			// 
			// scan
			// 
			this.scan.Command = this.scanLink;
			this.scan.Text = "Scan";
			// 
			// copy
			// 
			this.copy.Command = this.copyLink;
			this.copy.SortOrder = 1;
			// 
			// check
			// 
			this.check.Command = this.checkLink;
			this.check.SortOrder = 2;
			// 
			// trasferUpload
			// 
			this.trasferUpload.Command = this.uploadLink;
			this.trasferUpload.SortOrder = 3;
			// 
			// transferDownload
			// 
			this.transferDownload.Command = this.downloadLink;
			this.transferDownload.SortOrder = 4;
			// 
			// mykanzlei
			// 
			this.mykanzlei.Command = this.myKanzleiLink;
			this.mykanzlei.SortOrder = 5;
			this.mykanzlei.Text = "myKanzlei";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.dtsTabPage);
			this.tabControl.Controls.Add(this.belegmasterTabPage);
			this.tabControl.Controls.Add(this.terminalTabPage);
			this.tabControl.Dock = DockStyle.Fill;
			this.tabControl.Location = new Point(0, 124);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(367, 137);
			this.tabControl.TabIndex = 2;
			// 
			// dtsTabPage
			// 
			this.dtsTabPage.AutoScroll = true;
			this.dtsTabPage.BackColor = SystemColors.Control;
			this.dtsTabPage.Controls.Add(this.dtsPanel);
			this.dtsTabPage.Location = new Point(4, 22);
			this.dtsTabPage.Name = "dtsTabPage";
			this.dtsTabPage.Padding = new Padding(3);
			this.dtsTabPage.Size = new Size(359, 111);
			this.dtsTabPage.TabIndex = 0;
			this.dtsTabPage.Text = "DTS";
			// 
			// dtsPanel
			// 
			this.dtsPanel.AutoScroll = true;
			this.dtsPanel.Controls.Add(this.dtsC1ToolBar);
			this.dtsPanel.Dock = DockStyle.Fill;
			this.dtsPanel.Location = new Point(3, 3);
			this.dtsPanel.Name = "dtsPanel";
			this.dtsPanel.Size = new Size(353, 105);
			this.dtsPanel.TabIndex = 1;
			// 
			// belegmasterTabPage
			// 
			this.belegmasterTabPage.BackColor = SystemColors.Control;
			this.belegmasterTabPage.Controls.Add(this.bmPanel);
			this.belegmasterTabPage.Location = new Point(4, 22);
			this.belegmasterTabPage.Name = "belegmasterTabPage";
			this.belegmasterTabPage.Padding = new Padding(3);
			this.belegmasterTabPage.Size = new Size(359, 111);
			this.belegmasterTabPage.TabIndex = 1;
			this.belegmasterTabPage.Text = "Belegmaster";
			// 
			// bmPanel
			// 
			this.bmPanel.AutoScroll = true;
			this.bmPanel.BackColor = SystemColors.Control;
			this.bmPanel.Controls.Add(this.bmC1ToolBar);
			this.bmPanel.Dock = DockStyle.Fill;
			this.bmPanel.Location = new Point(3, 3);
			this.bmPanel.Name = "bmPanel";
			this.bmPanel.Size = new Size(353, 105);
			this.bmPanel.TabIndex = 0;
			// 
			// bmC1ToolBar
			// 
			this.bmC1ToolBar.AccessibleName = "Tool Bar";
			this.bmC1ToolBar.Border.Width = 1;
			this.bmC1ToolBar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
			this.bmC1ToolBar.ButtonLookEnforceHorz = true;
			this.bmC1ToolBar.ButtonLookEnforceVert = true;
			this.bmC1ToolBar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			this.bmC1ToolBar.ButtonLookVert = ButtonLookFlags.TextAndImage;
			this.bmC1ToolBar.CommandHolder = this.c1CommandHolder1;
			this.bmC1ToolBar.CommandLinks.AddRange(new C1CommandLink[] {
				this.belegmaster});
			this.bmC1ToolBar.Location = new Point(2, 3);
			this.bmC1ToolBar.MinButtonSize = 70;
			this.bmC1ToolBar.Movable = false;
			this.bmC1ToolBar.Name = "bmC1ToolBar";
			this.bmC1ToolBar.Size = new Size(83, 92);
			this.bmC1ToolBar.VisualStyleBase = VisualStyle.System;
			this.bmC1ToolBar.Wrap = true;
			// 
			// belegmaster
			// 
			this.belegmaster.Command = this.belegmasterLink;
			// 
			// terminalTabPage
			// 
			this.terminalTabPage.BackColor = SystemColors.Control;
			this.terminalTabPage.Controls.Add(this.tsPanel);
			this.terminalTabPage.Location = new Point(4, 22);
			this.terminalTabPage.Name = "terminalTabPage";
			this.terminalTabPage.Padding = new Padding(3);
			this.terminalTabPage.Size = new Size(359, 111);
			this.terminalTabPage.TabIndex = 2;
			this.terminalTabPage.Text = "Terminalserver";
			// 
			// tsPanel
			// 
			this.tsPanel.AutoScroll = true;
			this.tsPanel.BackColor = SystemColors.Control;
			this.tsPanel.Controls.Add(this.tsC1ToolBar);
			this.tsPanel.Dock = DockStyle.Fill;
			this.tsPanel.Location = new Point(3, 3);
			this.tsPanel.Name = "tsPanel";
			this.tsPanel.Size = new Size(353, 105);
			this.tsPanel.TabIndex = 1;
			// 
			// tsC1ToolBar
			// 
			this.tsC1ToolBar.AccessibleName = "Tool Bar";
			this.tsC1ToolBar.Border.Width = 1;
			this.tsC1ToolBar.ButtonLayoutHorz = ButtonLayoutEnum.TextBelow;
			this.tsC1ToolBar.ButtonLookEnforceHorz = true;
			this.tsC1ToolBar.ButtonLookEnforceVert = true;
			this.tsC1ToolBar.ButtonLookHorz = ButtonLookFlags.TextAndImage;
			this.tsC1ToolBar.ButtonLookVert = ButtonLookFlags.TextAndImage;
			this.tsC1ToolBar.CommandHolder = this.c1CommandHolder1;
			this.tsC1ToolBar.Location = new Point(2, 3);
			this.tsC1ToolBar.MinButtonSize = 70;
			this.tsC1ToolBar.Movable = false;
			this.tsC1ToolBar.Name = "tsC1ToolBar";
			this.tsC1ToolBar.Size = new Size(70, 70);
			this.tsC1ToolBar.VisualStyleBase = VisualStyle.System;
			this.tsC1ToolBar.Wrap = true;
			// 
			// logoPB
			// 
			this.logoPB.BackColor = Color.White;
			this.logoPB.Dock = DockStyle.Top;
			this.logoPB.Location = new Point(0, 0);
			this.logoPB.Name = "logoPB";
			this.logoPB.Size = new Size(367, 100);
			this.logoPB.TabIndex = 0;
			this.logoPB.TabStop = false;
			// 
			// frm_ScanAndSave
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(367, 283);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.logoPB);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MainMenuStrip = this.menuStrip1;
			this.MaximumSize = new Size(600, 400);
			this.Name = "frm_ScanAndSave";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Scan and Save";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			((ISupportInitialize)this.c1CommandHolder1).EndInit();
			this.tabControl.ResumeLayout(false);
			this.dtsTabPage.ResumeLayout(false);
			this.dtsPanel.ResumeLayout(false);
			this.belegmasterTabPage.ResumeLayout(false);
			this.bmPanel.ResumeLayout(false);
			this.terminalTabPage.ResumeLayout(false);
			this.tsPanel.ResumeLayout(false);
			((ISupportInitialize)this.logoPB).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

    #endregion
}
