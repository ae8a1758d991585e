/*
 * Shows the applications a user may start as tiles in a list view, filled in two passes: local
 * entries chosen from the AuthInfo flags appear at once, and entries for online licences are
 * appended when the Apps object finishes loading licences in the background. Initialize must run
 * before LoadAndDisplayApps, which throws otherwise. While loading, the status panel shows the
 * text reported through StatusChanged. On completion both handlers are detached again, and a
 * failed load reveals the error panel, whose button shows the stored exception. Clicking a tile
 * reads its Anwendungen tag and starts the matching app through Apps, after first making sure
 * there is a writable working directory for the local apps.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Portal.Connection;
using Vallalia.AspClient.Properties;
using Vallalia.Data.Online.Licences;

namespace Vallalia.AspClient
{
    public partial class AppsControl : UserControl
    {
        /// <summary>
        /// Each list item stores one of these values in its Tag. StartAnwendung starts only items
        /// whose Tag is an Anwendungen value, so the empty placeholder row does nothing when
        /// clicked.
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
        }

        private AuthInfo _auth;
        private Apps _apps;
        /// <summary>
        /// Set only by Initialize and checked by LoadAndDisplayApps, so that _auth and _apps are
        /// known to be non-null before any use.
        /// </summary>
        private bool _isInitialize;

        public AppsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both arguments are required. A null argument throws before the flag is set, so a failed
        /// call leaves the control uninitialized.
        /// </summary>
        internal void Initialize(AuthInfo authInfo, Apps apps)
        {
            _auth = authInfo ?? throw new ArgumentNullException(nameof(authInfo));
            _apps = apps ?? throw new ArgumentNullException(nameof(apps));
            _isInitialize = true;
        }

        /// <summary>
        /// The reload button also calls this to restart the whole flow. Clearing the Tag and hiding
        /// the error panels first means the error from an earlier failed load is not shown again.
        /// </summary>
        internal void LoadAndDisplayApps()
        {
            if (!_isInitialize)
            {
                throw new InvalidOperationException(
                    "Das Control muss zuerst Initialisiert werden, bevor darauf zugegriffen werden kann.");
            }

            showLicenceExceptionButton.Tag = null;

            statusPanel.Visible = true;
            distancePanel.Visible = false;
            errorVisualStylePanel.Visible = false;
            DisplayApps();

            // Handlers are attached before the load starts, so no status or completion event is
            // missed. apps_TaskCompleted detaches them once the load finishes.
            _apps.StatusChanged += apps_StatusChanged;
            _apps.TaskCompleted += apps_TaskCompleted;
            _apps.LoadLicencesAsync();
        }

        private void apps_StatusChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is cast straight to string, so the status events are expected to carry the
            // status text there.
            statusLabel.Text = (string) e.UserState;
        }

        private void apps_TaskCompleted(object sender, AsyncCompletedEventArgs e)
        {
            statusPanel.Visible = false;

            _apps.StatusChanged -= apps_StatusChanged;
            _apps.TaskCompleted -= apps_TaskCompleted;

            // On failure the exception is logged and kept in the button's Tag for
            // showLicenceExceptionButton_Click. The thin distancePanel is shown together with the
            // error panel to keep space between it and the list.
            if (e.Error != null)
            {
                Trace.TraceError(e.Error.Formatted());
                showLicenceExceptionButton.Tag = e.Error;
                distancePanel.Visible = true;
                errorVisualStylePanel.Visible = true;
            }

            // Runs even after an error. DisplayWebserviceApps accepts a null licence object and
            // then only fixes up the placeholder.
            DisplayWebserviceApps(_apps.Licences);
        }

        /// <summary>
        /// Rebuilds the list from scratch with a single group keyed "apps", which
        /// DisplayWebserviceApps later looks up by that key. The old image list is disposed before
        /// it is replaced, so repeated reloads do not keep earlier ones alive.
        /// </summary>
        private void DisplayApps()
        {
            lvAnwendungen.View = View.Tile;
            lvAnwendungen.Clear();
            lvAnwendungen.Groups.Clear();
            var groupApps = lvAnwendungen.Groups.Add("apps", Resources.FollowingApps);
            lvAnwendungen.LargeImageList?.Dispose();
            lvAnwendungen.LargeImageList = new ImageList
            {
                ColorDepth = ColorDepth.Depth32Bit,
                ImageSize = new Size(16, 16)
            };
            // ImageIndex values below refer to the order in which images are added here: 0
            // Scanner_24, 1 synchronize, 2 vallalia_fibu, 3 vallalia_search, 4 autoList16, 7
            // torderel_upload_green_icon, 8 workflow16x16, 10 faktura16x16.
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

            // A single right, RechteBm, adds two entries: batch scanning and its tracking view.
            if (_auth.RechteBm)
            {
                var anwStapelscan = groupApps.Items.Add(Resources.DocumentProcessing);
                anwStapelscan.Focused = false;
                anwStapelscan.Font = new Font(anwStapelscan.Font.FontFamily, 11f, FontStyle.Regular);
                anwStapelscan.Tag = Anwendungen.Stapelscan;
                anwStapelscan.ImageIndex = 0;
                lvAnwendungen.Items.Add(anwStapelscan);
                
                var anwTracking = groupApps.Items.Add(Resources.StackTrace);
                anwTracking.Focused = false;
                anwTracking.Font = new Font(anwStapelscan.Font.FontFamily, 11f, FontStyle.Regular);
                anwTracking.Tag = Anwendungen.Tracking;
                anwTracking.ImageIndex = 4;
                lvAnwendungen.Items.Add(anwTracking);
            }

            if (_auth.RechteDts)
            {
                var anwDts = groupApps.Items.Add(Resources.DataAndDocTransfer);
                anwDts.Focused = false;
                anwDts.Font = new Font(anwDts.Font.FontFamily, 11f, FontStyle.Regular);
                anwDts.Tag = Anwendungen.Dts;
                anwDts.ImageIndex = 1;
                lvAnwendungen.Items.Add(anwDts);
            }
            
            if (_auth.ConnectOnline)
            {
                var anwDts = groupApps.Items.Add("vallalia.onlineconnect");
                anwDts.Focused = false;
                anwDts.Font = new Font(anwDts.Font.FontFamily, 11f, FontStyle.Regular);
                anwDts.Tag = Anwendungen.ConnectOnline;
                anwDts.ImageIndex = 7;
                lvAnwendungen.Items.Add(anwDts);
            }
            
            // When no local right applies, an item with empty text keeps the group visible. It has
            // no Tag, so clicking it starts nothing, and DisplayWebserviceApps finds and removes
            // it by its empty text.
            if (lvAnwendungen.Items.Count == 0)
            {
                var item = groupApps.Items.Add("");
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11f, FontStyle.Regular);
                lvAnwendungen.Items.Add(item);
            }
        }

        /// <summary>
        /// Appends the online apps to the group built by DisplayApps, so DisplayApps must have run
        /// first or groupApps would be missing.
        /// </summary>
        private void DisplayWebserviceApps(OnlineUserLicences oul)
        {
            Trace.TraceInformation($"Lizenzprüfung: {oul}");
            var groupApps = lvAnwendungen.Groups["apps"];
            ListViewItem empytEntry = null;
            // If several items had empty text, only the last one found would be removed.
            // DisplayApps adds at most one.
            foreach (ListViewItem itm in lvAnwendungen.Items)
            {
                if (string.IsNullOrEmpty(itm.Text))
                {
                    empytEntry = itm;
                }
            }

            if (empytEntry != null)
            {
                lvAnwendungen.Items.Remove(empytEntry);
            }
            
            if (oul != null)
            {
                // Any one of the four accounting licences gives the full online accounting entry.
                // Only when all four are false is Zahlungsverkehr alone checked. For example, all
                // four false with Zahlungsverkehr true gives the "vallalia.zahlungsverkehr" tile.
                // Both tiles carry the OnlineFibu tag, so both start through StartFibu.
                if (oul.Fibu || oul.Auswertung || oul.Opos || oul.Kontoblatt)
                {
                    var anwOnlFibu = groupApps.Items.Add("vallalia.onlinefibu");
                    anwOnlFibu.Focused = false;
                    anwOnlFibu.Font = new Font(anwOnlFibu.Font.FontFamily, 11f, FontStyle.Regular);
                    anwOnlFibu.Tag = Anwendungen.OnlineFibu;
                    anwOnlFibu.ImageIndex = 2;
                    lvAnwendungen.Items.Add(anwOnlFibu);
                }
                else if (!oul.Fibu && oul.Zahlungsverkehr)
                {
                    var anwZlgVkh = groupApps.Items.Add("vallalia.zahlungsverkehr");
                    anwZlgVkh.Focused = false;
                    anwZlgVkh.Font = new Font(anwZlgVkh.Font.FontFamily, 11f, FontStyle.Regular);
                    anwZlgVkh.Tag = Anwendungen.OnlineFibu;
                    anwZlgVkh.ImageIndex = 2;
                    lvAnwendungen.Items.Add(anwZlgVkh);
                }

                if (oul.Kasse)
                {
                    var anwOnlKasse = groupApps.Items.Add("vallalia.onlinekasse");
                    anwOnlKasse.Focused = false;
                    anwOnlKasse.Font = new Font(anwOnlKasse.Font.FontFamily, 11f, FontStyle.Regular);
                    anwOnlKasse.Tag = Anwendungen.OnlineKasse;
                    anwOnlKasse.ImageIndex = 2;
                    lvAnwendungen.Items.Add(anwOnlKasse);
                }

                if (oul.Search)
                {
                    var anwOnlKasse = groupApps.Items.Add("vallalia.onlinesearch");
                    anwOnlKasse.Focused = false;
                    anwOnlKasse.Font = new Font(anwOnlKasse.Font.FontFamily, 11f, FontStyle.Regular);
                    anwOnlKasse.Tag = Anwendungen.OnlineSearch;
                    anwOnlKasse.ImageIndex = 3;
                    lvAnwendungen.Items.Add(anwOnlKasse);
                }

                if (oul.Faktura)
                {
                    var anwFak = groupApps.Items.Add("vallalia.onlinefaktura");
                    anwFak.Focused = false;
                    anwFak.Font = new Font(anwFak.Font.FontFamily, 11f, FontStyle.Regular);
                    anwFak.Tag = Anwendungen.OnlineFaktura;
                    anwFak.ImageIndex = 10;
                    lvAnwendungen.Items.Add(anwFak);
                }
                
                if (oul.Workflow)
                {
                    var anwWfw = groupApps.Items.Add("vallalia.onlineworkflow");
                    anwWfw.Focused = false;
                    anwWfw.Font = new Font(anwWfw.Font.FontFamily, 11f, FontStyle.Regular);
                    anwWfw.Tag = Anwendungen.OnlineWorkflow;
                    anwWfw.ImageIndex = 8;
                    lvAnwendungen.Items.Add(anwWfw);
                }
            }

            // Adds the placeholder back when nothing is listed, for example when the licence load
            // failed (oul null) and the user has no local rights.
            if (lvAnwendungen.Items.Count == 0)
            {
                var item = groupApps.Items.Add("");
                item.Focused = false;
                item.Font = new Font(item.Font.FontFamily, 11f, FontStyle.Regular);
                lvAnwendungen.Items.Add(item);
            }
        }

        /// <summary>
        /// Only Stapelscan, Dts and ConnectOnline check the working directory, because they receive
        /// a client folder beneath it. The online apps skip the check.
        /// </summary>
        private void Anwendungstarten(Anwendungen anwendung)
        {
            try
            {
                if (anwendung == Anwendungen.Stapelscan || 
                    anwendung == Anwendungen.Dts ||
                    anwendung == Anwendungen.ConnectOnline)
                {
                    // An empty setting falls back to the user profile folder. The fallback is
                    // saved, so the next start uses it without logging this warning again.
                    if (string.IsNullOrEmpty(Properties.props.Default.WorkingDirectory))
                    {
                        var tmpWorkDir = Environment.ExpandEnvironmentVariables("%USERPROFILE%");
                        Trace.TraceWarning("Kein Arbeitsverzeichnis hinterlegt. Hinterlegung von '" + tmpWorkDir + "'");
                        Properties.props.Default.WorkingDirectory = tmpWorkDir;
                        Properties.props.Default.Save();
                    }

                    if (!FunctionClass.TestDirectory(Properties.props.Default.WorkingDirectory))
                    {
                        Trace.TraceWarning("Keine Schreibreche auf das Arbeitsverzeichnis: '" +
                                           Properties.props.Default.WorkingDirectory + "'");
                        // Answering No abandons the start. Answering Yes clears the setting and
                        // opens the settings dialog.
                        if (MessageBox.Show(string.Format(Resources.AccessDenied, Environment.NewLine) +
                                            string.Format(Resources.ReadWritePermission, Properties.props.Default.WorkingDirectory, Environment.NewLine) +
                                            string.Format(Resources.ChangeDirectory, Environment.NewLine),
                                Resources.WorkingDirectory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) !=
                            DialogResult.Yes)
                            return;

                        Properties.props.Default.WorkingDirectory = null;
                        using (var settingsDialog = new SettingsDialog(true))
                        {
                            if (settingsDialog.ShowDialog() == DialogResult.OK)
                            {
                                // After OK, the method calls itself, so the new directory goes
                                // through the same checks. The user is asked again until the
                                // directory passes, they decline, or they cancel the dialog.
                                Anwendungstarten(anwendung);
                            }
                        }

                        return;
                    }
                }

                // The client folder is the working directory joined with the client number, for
                // example "C:\Work" and "1001" become "C:\Work\1001". For online apps the setting
                // may still be null, and the null-coalescing keeps Path.Combine from receiving
                // null.
                var workingDirectory = Path.Combine(Properties.props.Default.WorkingDirectory ?? string.Empty,
                    _auth.Mandantnummer);
                Trace.TraceInformation(
                    $"Anwendung {anwendung} wird gestartet. Mandantenverzeichnis: '{workingDirectory}'");
                switch (anwendung)
                {
                    case Anwendungen.Stapelscan:
                        _apps.StartStapelscan(this, workingDirectory);
                        break;
                    case Anwendungen.Dts:
                        _apps.StartDtsHost(this, Properties.props.Default.DokPrefix,
                            workingDirectory, false);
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
                        _apps.StartConnectOnline(workingDirectory);
                        break;
                    default:
                        // This exception and any exception raised by the start calls above are
                        // caught below and shown to the user instead of escaping the click
                        // handler.
                        throw new ArgumentOutOfRangeException(nameof(anwendung), anwendung, null);
                }
            }
            catch (Exception exc)
            {
                // ParentForm is used as the owner window of the error display.
                ExceptionHandler.Show(ParentForm, exc);
            }
        }

        /// <summary>
        /// MultiSelect is off, so the first selected item is the only one. Items whose Tag is not
        /// an Anwendungen value, such as the placeholder, are ignored.
        /// </summary>
        private void StartAnwendung()
        {
            if (lvAnwendungen.SelectedItems.Count <= 0)
            {
                return;
            }

            Anwendungen anwendung;
            if (lvAnwendungen.SelectedItems[0].Tag is Anwendungen)
            {
                anwendung = (Anwendungen) lvAnwendungen.SelectedItems[0].Tag;
                Anwendungstarten(anwendung);
            }
        }

        private void lvAnwendungen_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            StartAnwendung();
        }

        /// <summary>
        /// A single click starts the app, matching the OneClick activation set on the list view.
        /// </summary>
        private void lvAnwendungen_MouseClick(object sender, MouseEventArgs e)
        {
            StartAnwendung();
        }

        private void reloadAppsButton_Click(object sender, EventArgs e)
        {
            LoadAndDisplayApps();
        }

        /// <summary>
        /// The Tag holds an exception only after a failed licence load. LoadAndDisplayApps resets
        /// it to null, and in that case the click does nothing.
        /// </summary>
        private void showLicenceExceptionButton_Click(object sender, EventArgs e)
        {
            if (showLicenceExceptionButton.Tag is Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
