/*
 * Shows a tile list of the applications a user may start and launches the one the user clicks.
 * Initialize must run before LoadAndDisplayApps, which starts an asynchronous licence load on the
 * Apps object and shows a status panel until its TaskCompleted event arrives. The completion
 * handler lists the local applications granted by the AuthInfo rights and the online ones granted
 * by the loaded licences, even when loading failed. A click on a tile reads the enum stored in the
 * item's Tag, checks the working directory where needed and calls the matching start method on
 * Apps.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Online.Licences;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using Vallalia.Kanzlei.Scan.Properties;
using FunctionClass = Vallalia.AspClient.FunctionClass;

namespace Vallalia.Kanzlei.Scan
{
    public class AppsControl : UserControl
    {
        #region Felder

        /// <summary>
        /// Set together with _apps by Initialize and read when the list is built and when an
        /// application is started.
        /// </summary>
        private AuthInfo _auth;
        private Apps _apps;
        /// <summary>
        /// Guard flag: it becomes true only after both arguments passed the null checks in
        /// Initialize.
        /// </summary>
        private bool _isInitialize;

        private IContainer components;
        private ListView lvAnwendungen;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Panel statusPanel;
        private Label statusLabel;
        private PictureBox pictureBox1;
        private ProgressBar progressBar1;
        private VisualStylePanel errorVisualStylePanel;
        private PictureBox pictureBox2;
        private Label errorLabel;
        private Button reloadAppsButton;
        private Button showLicenceExceptionButton;
        private Panel distancePanel;
        private ToolTip toolTip;

        /// <summary>
        /// Each listed item stores one of these values in its Tag, and Anwendungstarten switches on
        /// it to pick the start method.
        /// </summary>
        private enum Anwendungen
        {
            Stapelscan,
            Dts,
            Tracking,
            OnlineFibu,
            OnlineKasse,
            OnlineSearch,
            OnlineFaktura,
            OnlineWorkflow,
            ConnectOnline
        } ;

        #endregion

        #region Konstruktoren

        public AppsControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methoden

        internal void Initialize(AuthInfo authInfo, Apps apps)
        {
            _auth = authInfo ?? throw new ArgumentNullException(nameof(authInfo));
            _apps = apps ?? throw new ArgumentNullException(nameof(apps));
            _isInitialize = true;
        }

        /// <summary>
        /// Starts a load cycle. It can run again from the reload button because TaskCompleted
        /// detaches both handlers, so each cycle holds exactly one subscription.
        /// </summary>
        internal void LoadAndDisplayApps()
        {
            if (!_isInitialize)
            {
                throw new InvalidOperationException("Das Control muss zuerst Initialisiert werden, bevor darauf zugegriffen werden kann.");
            }

            // Clearing the Tag first keeps the error button from showing an exception from an
            // earlier failed cycle.
            showLicenceExceptionButton.Tag = null;
            statusPanel.Visible = true;
            distancePanel.Visible = false;
            errorVisualStylePanel.Visible = false;

            _apps.StatusChanged += apps_StatusChanged;
            _apps.TaskCompleted += apps_TaskCompleted;
            // The handlers are attached before the call, so a status or completion event raised
            // during the load reaches them.
            _apps.LoadLicencesAsync();
        }

        private void apps_StatusChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState must be a string or null here, since the direct cast throws for any other
            // type.
            statusLabel.Text = (string) e.UserState;
        }

        /// <summary>
        /// Ends a load cycle: it hides the progress display, detaches the handlers and then builds
        /// the list in every case.
        /// </summary>
        private void apps_TaskCompleted(object sender, AsyncCompletedEventArgs e)
        {
            statusPanel.Visible = false;

            _apps.StatusChanged -= apps_StatusChanged;
            _apps.TaskCompleted -= apps_TaskCompleted;

            // On failure the exception is logged and kept in the error button's Tag for later
            // display. The error strip and the 3-pixel gap above it become visible.
            if (e.Error != null)
            {
                Trace.TraceError(e.Error.Formatted());
                showLicenceExceptionButton.Tag = e.Error;
                distancePanel.Visible = true;
                errorVisualStylePanel.Visible = true;
            }

            // After a failed load Licences may be null; DisplayApps then lists only the local
            // applications.
            DisplayApps(_apps.Licences);
        }

        /// <summary>
        /// Rebuilds the list from scratch. The local entries depend on the AuthInfo flags, the
        /// online entries on the licence object when it is not null.
        /// </summary>
        private void DisplayApps(OnlineUserLicences oul)
        {
            Trace.TraceInformation($"Lizenzprüfung: {oul}");

            lvAnwendungen.View = View.Tile;
            // Clear also drops the list's items and columns, so every entry below is added fresh.
            lvAnwendungen.Clear();
            lvAnwendungen.Groups.Clear();

            var group = lvAnwendungen.Groups.Add("apps", Resources.FollowingApps);

            // The old image list is disposed before the new one replaces it, so repeated reloads
            // do not keep old lists alive.
            lvAnwendungen.LargeImageList?.Dispose();
            lvAnwendungen.LargeImageList = new ImageList {ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16)};
            // Each ImageIndex below is the insertion position in this list: 0 Scanner_24, 2
            // vallalia_fibu, 3 vallalia_search, 4 autoList16, 7 the upload icon, 8 workflow16x16,
            // 10 faktura16x16. Inserting or removing an image shifts every later index.
            lvAnwendungen.LargeImageList.Images.Add(Resources.Scanner_24);
            lvAnwendungen.LargeImageList.Images.Add(Resources.synchronize_32x32);
            lvAnwendungen.LargeImageList.Images.Add(Resources.vallalia_fibu);
            lvAnwendungen.LargeImageList.Images.Add(Resources.vallalia_search);
            lvAnwendungen.LargeImageList.Images.Add(Resources.autoList16);
            lvAnwendungen.LargeImageList.Images.Add(Resources.myhmd);
            lvAnwendungen.LargeImageList.Images.Add(Resources.netarchiv);
            lvAnwendungen.LargeImageList.Images.Add(Resources.torderel_upload_green_icon);
            lvAnwendungen.LargeImageList.Images.Add(Resources.workflow16x16);
            lvAnwendungen.LargeImageList.Images.Add(Resources.vallalia16x16);
            lvAnwendungen.LargeImageList.Images.Add(Resources.faktura16x16);

            // The batch-scan right adds two entries, document processing and stack tracking.
            if (_auth.RechteBm)
            {
                ListViewItem item = group.Items.Add(Resources.DocumentProcessing);
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                item.Tag = Anwendungen.Stapelscan;
                item.ImageIndex = 0;
                lvAnwendungen.Items.Add(item);

                ListViewItem itemStackTrace = group.Items.Add(Resources.StackTrace);
                itemStackTrace.Focused = false;
                itemStackTrace.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                itemStackTrace.Tag = Anwendungen.Tracking;
                itemStackTrace.ImageIndex = 4;
                lvAnwendungen.Items.Add(itemStackTrace);
            }

            if (_auth.RechteDts)
            {
                ListViewItem item = group.Items.Add(Resources.DataAndDocTransfer);
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                item.Tag = Anwendungen.Dts;
                item.ImageIndex = 1;
                lvAnwendungen.Items.Add(item);
            }

            if (_auth.TorderelAvailable)
            {
                var item = group.Items.Add("vallalia.connectonline");
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                item.Tag = Anwendungen.ConnectOnline;
                item.ImageIndex = 7;
                lvAnwendungen.Items.Add(item);
            }

            if (oul != null)
            {
                if (oul.Fibu)
                {
                    ListViewItem item = group.Items.Add("vallalia.onlinefibu");
                    item.Focused = false;
                    item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                    item.Tag = Anwendungen.OnlineFibu;
                    item.ImageIndex = 2;
                    lvAnwendungen.Items.Add(item);
                }

                if (oul.Kasse)
                {
                    ListViewItem item = group.Items.Add("vallalia.onlinekasse");
                    item.Focused = false;
                    item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                    item.Tag = Anwendungen.OnlineKasse;
                    // Online cash uses image 2, the same icon as online accounting.
                    item.ImageIndex = 2;
                    lvAnwendungen.Items.Add(item);
                }

                if (oul.Search)
                {
                    ListViewItem item2 = group.Items.Add("vallalia.onlinesearch");
                    item2.Focused = false;
                    item2.Font = new Font(item2.Font.FontFamily, 11, FontStyle.Regular);
                    item2.Tag = Anwendungen.OnlineSearch;
                    item2.ImageIndex = 3;
                    lvAnwendungen.Items.Add(item2);
                }

                if (oul.Faktura)
                {
                    ListViewItem item2 = group.Items.Add("vallalia.onlinefaktura");
                    item2.Focused = false;
                    item2.Font = new Font(item2.Font.FontFamily, 11, FontStyle.Regular);
                    item2.Tag = Anwendungen.OnlineFaktura;
                    item2.ImageIndex = 10;
                    lvAnwendungen.Items.Add(item2);
                }

                if (oul.Workflow)
                {
                    ListViewItem item = group.Items.Add("vallalia.onlineworkflow");
                    item.Focused = false;
                    item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                    item.Tag = Anwendungen.OnlineWorkflow;
                    item.ImageIndex = 8;
                    lvAnwendungen.Items.Add(item);
                }
            }

            // With no entry at all, one empty item keeps the group visible. It has no Tag, so
            // clicking it starts nothing.
            if (lvAnwendungen.Items.Count == 0)
            {
                ListViewItem item = group.Items.Add("");
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11, FontStyle.Regular);
                lvAnwendungen.Items.Add(item);
            }
        }

        /// <summary>
        /// Starts one application and shows any exception through ExceptionHandler, including the
        /// default-case ArgumentOutOfRangeException. Batch scan, DTS and connect-online first need
        /// a writable working directory.
        /// </summary>
        private void Anwendungstarten(Anwendungen anwendung)
        {
            try
            {
                if (anwendung == Anwendungen.Stapelscan || anwendung == Anwendungen.Dts || anwendung == Anwendungen.ConnectOnline)
                {
                    // Arbeitsverzeichnis nutzen, eigentlich sollte es immer eins geben, oder kann in den Optionen gesetzt werden
                    if (string.IsNullOrEmpty(props.Default.WorkingDirectory))
                    {
                        // An empty setting falls back to the user profile folder and is saved, so
                        // the fallback is used again on later starts.
                        string temporary = Environment.ExpandEnvironmentVariables("%USERPROFILE%");
                        Trace.TraceWarning($"Kein Arbeitsverzeichnis hinterlegt. Hinterlegung von '{temporary}'");
                        props.Default.WorkingDirectory = temporary;
                        props.Default.Save(); ;
                    }

                    // An unusable directory leads to a Yes/No question. No stops the start; Yes
                    // clears the setting and opens the settings dialog.
                    if (!FunctionClass.TestDirectory(props.Default.WorkingDirectory))
                    {
                        Trace.TraceWarning($"Keine Schreibreche auf das Arbeitsverzeichnis: '{props.Default.WorkingDirectory}'");
                        if (MessageBox.Show($"{string.Format(Resources.AccessDenied, Environment.NewLine)}" +
                                            $"{string.Format(Resources.ReadWritePermission, props.Default.WorkingDirectory, Environment.NewLine)}" +
                                            $"{string.Format(Resources.ChangeDirectory, Environment.NewLine)}",
                                Resources.WorkingDirectory, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                        {
                            return;
                        }

                        props.Default.WorkingDirectory = null;

                        using (var frm = new SettingsViewer(true))
                        {
                            // After OK the method calls itself and checks the chosen directory
                            // again. This can repeat until the directory passes or the user
                            // declines or cancels.
                            if (frm.ShowDialog() == DialogResult.OK)
                                Anwendungstarten(anwendung);
                        }
                        return;
                    }
                }

                // The client directory is the working directory plus the client number: "C:\Scan"
                // with number "1234" gives "C:\Scan\1234". The other applications may reach this
                // point with a null setting; the null fallback then yields the client number
                // alone.
                var mandantWorkingDirectory = Path.Combine(props.Default.WorkingDirectory ?? string.Empty, _auth.Mandantnummer);

                Trace.TraceInformation($"Anwendung {anwendung} wird gestartet. Mandantenverzeichnis: '{mandantWorkingDirectory}'");

                switch (anwendung)
                {
                    case Anwendungen.Stapelscan:
                        _apps.StartStapelscan(this, mandantWorkingDirectory);
                        break;

                    case Anwendungen.Dts:
                        _apps.StartDts(this, props.Default.DokPrefix, mandantWorkingDirectory, false);
                        break;

                    case Anwendungen.Tracking:
                        _apps.StartStapelVerfolgung(this);
                        break;

                    case Anwendungen.OnlineFibu:
                        _apps.StartFibu();
                        break;

                    case Anwendungen.OnlineKasse:
                        _apps.StartKasse();
                        break;

                    case Anwendungen.OnlineSearch:
                        _apps.StartSearch();
                        break;

                    case Anwendungen.OnlineFaktura:
                        _apps.StartFaktura();
                        break;

                    case Anwendungen.OnlineWorkflow:
                        _apps.StartWorkflow();
                        break;

                    case Anwendungen.ConnectOnline:
                        _apps.StartConnectOnline(mandantWorkingDirectory);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(anwendung), anwendung, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Only the first selected item counts, because the designer turns off multi-select.
        /// </summary>
        private void StartAnwendung()
        {
            if (lvAnwendungen.SelectedItems.Count <= 0)
            {
                return;
            }

            // The type pattern only matches items whose Tag holds an Anwendungen value, so the
            // empty placeholder item does nothing.
            switch (lvAnwendungen.SelectedItems[0].Tag)
            {
                case Anwendungen anwendung:
                    Anwendungstarten(anwendung);
                    break;
            }
        }

        #endregion

        #region Ereignishandler

        private void lvAnwendungen_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StartAnwendung();
        }

        private void lvAnwendungen_MouseClick(object sender, MouseEventArgs e)
        {
            StartAnwendung();
        }

        private void reloadAppsButton_Click(object sender, EventArgs e)
        {
            LoadAndDisplayApps();
        }

        /// <summary>
        /// The Tag holds an exception only after a failed licence load; otherwise the click does
        /// nothing.
        /// </summary>
        private void showLicenceExceptionButton_Click(object sender, EventArgs e)
        {
            if (showLicenceExceptionButton.Tag is Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        #endregion

        #region Komponenten-Designer

        /// <summary>
        /// Disposing components also disposes the tooltip created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls are laid out from the last one added to the first. The error strip takes
        /// the bottom, the distance panel sits just above it and the list fills the rest. The
        /// status panel, added first, floats in front of the list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lvAnwendungen = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            statusPanel = new Panel();
            statusLabel = new Label();
            pictureBox1 = new PictureBox();
            progressBar1 = new ProgressBar();
            errorVisualStylePanel = new VisualStylePanel();
            errorLabel = new Label();
            reloadAppsButton = new Button();
            showLicenceExceptionButton = new Button();
            pictureBox2 = new PictureBox();
            distancePanel = new Panel();
            toolTip = new ToolTip(components);
            statusPanel.SuspendLayout();
            ((ISupportInitialize) pictureBox1).BeginInit();
            errorVisualStylePanel.SuspendLayout();
            ((ISupportInitialize) pictureBox2).BeginInit();
            SuspendLayout();
            // 
            // lvAnwendungen
            // 
            lvAnwendungen.Activation = ItemActivation.OneClick;
            lvAnwendungen.BackColor = Color.White;
            lvAnwendungen.BorderStyle = BorderStyle.FixedSingle;
            lvAnwendungen.Columns.AddRange(new[] {columnHeader1, columnHeader2});
            lvAnwendungen.Dock = DockStyle.Fill;
            lvAnwendungen.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            lvAnwendungen.FullRowSelect = true;
            lvAnwendungen.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvAnwendungen.Location = new Point(0, 0);
            lvAnwendungen.MultiSelect = false;
            lvAnwendungen.Name = "lvAnwendungen";
            lvAnwendungen.Size = new Size(338, 182);
            lvAnwendungen.TabIndex = 15;
            lvAnwendungen.TileSize = new Size(250, 25);
            lvAnwendungen.UseCompatibleStateImageBehavior = false;
            lvAnwendungen.View = View.Tile;
            lvAnwendungen.MouseClick += lvAnwendungen_MouseClick;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = Resources.AppRestart;
            columnHeader1.Width = 20;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Name";
            columnHeader2.Width = -2;
            // 
            // statusPanel
            // 
            statusPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            statusPanel.BorderStyle = BorderStyle.FixedSingle;
            statusPanel.Controls.Add(statusLabel);
            statusPanel.Controls.Add(pictureBox1);
            statusPanel.Controls.Add(progressBar1);
            statusPanel.Location = new Point(49, 84);
            statusPanel.Name = "statusPanel";
            statusPanel.Padding = new Padding(3);
            statusPanel.Size = new Size(241, 52);
            statusPanel.TabIndex = 16;
            // 
            // statusLabel
            // 
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.Location = new Point(28, 3);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(208, 21);
            statusLabel.TabIndex = 2;
            statusLabel.Text = "Apps werden geladen...";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = DockStyle.Left;
            pictureBox1.Image = Resources.clock16x16;
            pictureBox1.Location = new Point(3, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(25, 21);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Bottom;
            progressBar1.Location = new Point(3, 24);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(233, 23);
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.TabIndex = 0;
            // 
            // errorVisualStylePanel
            // 
            errorVisualStylePanel.BackColor = Color.SeaShell;
            errorVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            errorVisualStylePanel.Controls.Add(errorLabel);
            errorVisualStylePanel.Controls.Add(reloadAppsButton);
            errorVisualStylePanel.Controls.Add(showLicenceExceptionButton);
            errorVisualStylePanel.Controls.Add(pictureBox2);
            errorVisualStylePanel.Dock = DockStyle.Bottom;
            errorVisualStylePanel.Location = new Point(0, 185);
            errorVisualStylePanel.Name = "errorVisualStylePanel";
            errorVisualStylePanel.Padding = new Padding(2);
            errorVisualStylePanel.Size = new Size(338, 30);
            errorVisualStylePanel.TabIndex = 17;
            errorVisualStylePanel.Visible = false;
            // 
            // errorLabel
            // 
            errorLabel.Dock = DockStyle.Fill;
            errorLabel.Location = new Point(31, 3);
            errorLabel.Name = "errorLabel";
            errorLabel.Size = new Size(250, 24);
            errorLabel.TabIndex = 1;
            errorLabel.Text = "Fehler beim Abrufen von Online-Lizenzen";
            errorLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // reloadAppsButton
            // 
            reloadAppsButton.Dock = DockStyle.Right;
            reloadAppsButton.Image = Resources._112_RefreshArrow_Blue_16x16_72;
            reloadAppsButton.Location = new Point(281, 3);
            reloadAppsButton.Name = "reloadAppsButton";
            reloadAppsButton.Size = new Size(27, 24);
            reloadAppsButton.TabIndex = 0;
            reloadAppsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(reloadAppsButton, "Online-Lizenzen erneut prüfen");
            reloadAppsButton.UseVisualStyleBackColor = true;
            reloadAppsButton.Click += reloadAppsButton_Click;
            // 
            // showLicenceExceptionButton
            // 
            showLicenceExceptionButton.Dock = DockStyle.Right;
            showLicenceExceptionButton.Image = Resources._109_AllAnnotations_Error_16x16_72;
            showLicenceExceptionButton.Location = new Point(308, 3);
            showLicenceExceptionButton.Name = "showLicenceExceptionButton";
            showLicenceExceptionButton.Size = new Size(27, 24);
            showLicenceExceptionButton.TabIndex = 0;
            showLicenceExceptionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            toolTip.SetToolTip(showLicenceExceptionButton, "Fehlertext anzeigen");
            showLicenceExceptionButton.UseVisualStyleBackColor = true;
            showLicenceExceptionButton.Click += showLicenceExceptionButton_Click;
            // 
            // pictureBox2
            // 
            pictureBox2.Dock = DockStyle.Left;
            pictureBox2.Image = Resources.landiscon16x16;
            pictureBox2.Location = new Point(3, 3);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(28, 24);
            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox2.TabIndex = 0;
            pictureBox2.TabStop = false;
            // 
            // distancePanel
            // 
            distancePanel.Dock = DockStyle.Bottom;
            distancePanel.Location = new Point(0, 182);
            distancePanel.Name = "distancePanel";
            distancePanel.Size = new Size(338, 3);
            distancePanel.TabIndex = 18;
            distancePanel.Visible = false;
            // 
            // AppsControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(statusPanel);
            Controls.Add(lvAnwendungen);
            Controls.Add(distancePanel);
            Controls.Add(errorVisualStylePanel);
            Name = "AppsControl";
            Size = new Size(338, 215);
            statusPanel.ResumeLayout(false);
            ((ISupportInitialize) pictureBox1).EndInit();
            errorVisualStylePanel.ResumeLayout(false);
            ((ISupportInitialize) pictureBox2).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
