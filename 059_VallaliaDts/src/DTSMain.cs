using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vallalia.ApplicationServices;
using Vallalia.Kanzlei.DTS;
using Vallalia.Portal.Connection;
using Item = Vallalia.Kanzlei.DTS.Item;
using LoaderProperties = Vallalia.Kanzlei.DTS.ItemProperties;
using DTSCategoryEnum = Vallalia.Kanzlei.DTS.DTSCategoryEnum;

namespace Vallalia.Dts
{
    /// <summary>
    /// Main window of the document transfer for one signed-in session: the documents waiting in
    /// the working folder's upload tree and those received in its download tree, as 101's
    /// ItemLoader finds them, each in an ItemsViewControl; the selected one in an
    /// ItemPreviewControl with its properties. A start with ShowDownloadWindow, or a later start
    /// that forwards ShowDownloadWindowMessage, brings the download list to the front.
    /// </summary>
    public class DTSMain : Form
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage _downloadPage = new TabPage("Download");
        private readonly ItemsViewControl _uploadView = new ItemsViewControl { Dock = DockStyle.Fill, Header = "Upload" };
        private readonly ItemsViewControl _downloadView = new ItemsViewControl { Dock = DockStyle.Fill, Header = "Download" };
        private readonly ItemPreviewControl _preview = new ItemPreviewControl { Dock = DockStyle.Fill };
        private readonly TextBox _properties = new TextBox { Dock = DockStyle.Bottom, Height = 110, Multiline = true, ReadOnly = true };
        private readonly Dictionary<Item, DTSCategoryEnum> _categories = new Dictionary<Item, DTSCategoryEnum>();
        private readonly LoaderProperties _loaderProps;
        private ItemLoader _loader;

        public DTSMain(AuthInfo authInfo, string workingFolder, string dokPrefix, bool showDownloadWindow)
        {
            if (authInfo == null) throw new ArgumentNullException(nameof(authInfo));
            if (string.IsNullOrEmpty(workingFolder)) throw new ArgumentNullException(nameof(workingFolder));

            AuthInfo = authInfo;
            WorkingFolder = workingFolder;
            DokPrefix = dokPrefix;
            _loaderProps = new LoaderProperties(authInfo.Mandantnummer, authInfo.Untermandanten, authInfo.DtsOfficeDocsAktiv) { WorkingDir = workingFolder };

            Text = string.Format("Daten- und Dokumententransfer - {0} {1}", authInfo.Kanzlei, authInfo.Mandantnummer).TrimEnd();
            Width = 1000;
            Height = 640;
            StartPosition = FormStartPosition.CenterScreen;

            var uploadPage = new TabPage("Upload");
            uploadPage.Controls.Add(_uploadView);
            _downloadPage.Controls.Add(_downloadView);
            _tabs.TabPages.AddRange(new[] { uploadPage, _downloadPage });
            var split = new SplitContainer { Dock = DockStyle.Fill, Width = 980, SplitterDistance = 520 };
            split.Panel1.Controls.Add(_tabs);
            split.Panel2.Controls.AddRange(new Control[] { _preview, _properties });
            var file = new ToolStripMenuItem("Datei");
            file.DropDownItems.Add("Importieren...", null, (s, e) => Import());
            file.DropDownItems.Add("Aktualisieren", null, (s, e) => RefreshLists());
            file.DropDownItems.Add("Beenden", null, (s, e) => Close());
            var menu = new MenuStrip();
            menu.Items.Add(file);
            Controls.AddRange(new Control[] { split, menu });
            MainMenuStrip = menu;

            foreach (var view in new[] { _uploadView, _downloadView })
            {
                view.Init(authInfo);
                view.SelectedItemChanged += (s, e) => ShowItem(((ItemsViewControl)s).Selected.LastOrDefault());
            }
            if (showDownloadWindow)
                _tabs.SelectedTab = _downloadPage;
            // A list fills its column to the names it holds only while it is shown.
            _tabs.SelectedIndexChanged += (s, e) => RefreshLists();
        }

        public AuthInfo AuthInfo { get; }
        public string WorkingFolder { get; }
        public string DokPrefix { get; }

        /// <summary>True while the download list is the one shown.</summary>
        public bool DownloadWindowShown => _tabs.SelectedTab == _downloadPage;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshLists();
        }

        /// <summary>Loads both trees again; names not starting with DokPrefix are left out when one is given.</summary>
        public void RefreshLists()
        {
            _uploadView.Clear();
            _downloadView.Clear();
            ShowItem(null);
            (_loader = new ItemLoader(_loaderProps)).StartWorkingDir((item, cat, dir) => BeginInvoke(new Action(() => AddItem(item, cat, dir))), null);
        }

        /// <summary>
        /// Brings the documents of a folder the user picks into the upload tree, in the folder of
        /// the category their type belongs to: copied, or moved when the dialog's copy box is clear.
        /// Each one is selected and shown as it comes in.
        /// </summary>
        public void Import()
        {
            using (var dlg = new ImportItems())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                var copy = dlg.Copy;
                (_loader = new ItemLoader(_loaderProps)).StartImport(dlg.Path, DTSCategoryEnum.Unbekannt, (item, cat, dir) =>
                {
                    var target = Path.Combine(Directory.CreateDirectory(_loaderProps.GetCategoryUploadPath(cat)).FullName, item.Name);
                    File.Copy(item.Filename, target, true);
                    if (!copy) File.Delete(item.Filename);
                    var imported = new Item(target, item.ItemTyp);
                    BeginInvoke(new Action(() => { _categories[imported] = cat; _uploadView.AddItemSortListAndSelect(imported); }));
                }, null);
            }
        }

        public void ShowDownloadWindow()
        {
            if (DownloadWindowShown)
                RefreshLists();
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

        protected override void Dispose(bool disposing)
        {
            // The loader reports through this window, so it ends before the window does.
            _loader?.Stop();
            _loader?.Join();
            base.Dispose(disposing);
        }

        private void AddItem(Item item, DTSCategoryEnum category, DirProp dir)
        {
            if (!string.IsNullOrEmpty(DokPrefix) && !item.Name.StartsWith(DokPrefix, StringComparison.OrdinalIgnoreCase))
                return;
            _categories[item] = category;
            (dir == DirProp.Download ? _downloadView : _uploadView).AddItem(item);
        }

        private void ShowItem(Item item)
        {
            _preview.LoadItem(item);
            _properties.Text = item == null ? string.Empty : string.Join(Environment.NewLine,
                "Dokument: " + item.Name,
                "Kategorie: " + _categories[item],
                "Dateityp: " + item.ItemTyp + " (" + _loaderProps.GetFileTypFromItemTyp(item.ItemTyp) + ")",
                "Größe: " + item.FileSize.ToString("#,##0") + " Bytes",
                "Mandant: " + (string.IsNullOrEmpty(item.Mandantnummer) ? AuthInfo.Mandantnummer : item.Mandantnummer),
                "Datei: " + item.Filename);
        }
    }
}
