using System;
using System.IO;
using System.Windows.Forms;
using Vallalia.ApplicationServices;
using Vallalia.Portal.Connection;

namespace Vallalia.Dts
{
    /// <summary>
    /// Main window of the document transfer for one signed-in session: the documents waiting in
    /// the working folder's upload tree and those received in its download tree
    /// (WorkingFolder\dts\upload and \download, the layout of ItemProperties). A start with
    /// ShowDownloadWindow, or a later start that forwards ShowDownloadWindowMessage, brings the
    /// download list to the front.
    /// </summary>
    public class DTSMain : Form
    {
        private readonly TabControl _tabs;
        private readonly TabPage _uploadPage;
        private readonly TabPage _downloadPage;
        private readonly ListView _uploadList;
        private readonly ListView _downloadList;

        public DTSMain(AuthInfo authInfo, string workingFolder, string dokPrefix, bool showDownloadWindow)
        {
            if (authInfo == null) throw new ArgumentNullException(nameof(authInfo));
            if (string.IsNullOrEmpty(workingFolder)) throw new ArgumentNullException(nameof(workingFolder));

            AuthInfo = authInfo;
            WorkingFolder = workingFolder;
            DokPrefix = dokPrefix;

            Text = string.Format("Daten- und Dokumententransfer - {0} {1}", authInfo.Kanzlei, authInfo.Mandantnummer).TrimEnd();
            Width = 800;
            Height = 560;
            StartPosition = FormStartPosition.CenterScreen;

            _uploadList = CreateList();
            _downloadList = CreateList();
            _uploadPage = new TabPage("Upload");
            _uploadPage.Controls.Add(_uploadList);
            _downloadPage = new TabPage("Download");
            _downloadPage.Controls.Add(_downloadList);
            _tabs = new TabControl { Dock = DockStyle.Fill };
            _tabs.TabPages.Add(_uploadPage);
            _tabs.TabPages.Add(_downloadPage);
            Controls.Add(_tabs);

            RefreshLists();
            if (showDownloadWindow)
                _tabs.SelectedTab = _downloadPage;
        }

        public AuthInfo AuthInfo { get; }
        public string WorkingFolder { get; }
        public string DokPrefix { get; }

        public string UploadDir => Path.Combine(WorkingFolder, "dts", "upload");
        public string DownloadDir => Path.Combine(WorkingFolder, "dts", "download");

        /// <summary>True while the download list is the one shown.</summary>
        public bool DownloadWindowShown => _tabs.SelectedTab == _downloadPage;

        /// <summary>Rereads both folders; names not starting with DokPrefix are left out when one is given.</summary>
        public void RefreshLists()
        {
            Fill(_uploadList, UploadDir);
            Fill(_downloadList, DownloadDir);
        }

        public void ShowDownloadWindow()
        {
            Fill(_downloadList, DownloadDir);
            _tabs.SelectedTab = _downloadPage;
            BringToFront();
            Activate();
        }

        /// <summary>Handler for the requests a second start forwards through SingleInstanceManager.</summary>
        public void OnAppMessageReceived(object sender, ApplicationMessageReceivedEventArgs e)
        {
            // SingleInstanceManager may raise this off the window's thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ApplicationMessageReceivedEventArgs>(OnAppMessageReceived), sender, e);
                return;
            }

            if (e?.Message is ShowDownloadWindowMessage)
            {
                ShowDownloadWindow();
            }
            else
            {
                if (WindowState == FormWindowState.Minimized)
                    WindowState = FormWindowState.Normal;
                Activate();
            }
        }

        private static ListView CreateList()
        {
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Kategorie", 160);
            list.Columns.Add("Dokument", 360);
            list.Columns.Add("Datum", 140);
            return list;
        }

        private void Fill(ListView list, string root)
        {
            list.BeginUpdate();
            try
            {
                list.Items.Clear();
                if (!Directory.Exists(root))
                    return;
                foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    var name = Path.GetFileName(file);
                    if (!string.IsNullOrEmpty(DokPrefix) && !name.StartsWith(DokPrefix, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var category = Path.GetFileName(Path.GetDirectoryName(file));
                    if (string.Equals(Path.GetDirectoryName(file), root, StringComparison.OrdinalIgnoreCase))
                        category = string.Empty;
                    var item = new ListViewItem(new[] { category, name, File.GetLastWriteTime(file).ToString("g") }) { Tag = file };
                    list.Items.Add(item);
                }
            }
            finally
            {
                list.EndUpdate();
            }
        }
    }
}
