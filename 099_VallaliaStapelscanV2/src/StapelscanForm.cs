using System;
using System.IO;
using System.Windows.Forms;
using Vallalia.Stapelscan.V2.Models;

namespace Vallalia.Stapelscan.V2
{
    /// <summary>
    /// Window of the batch scan for one client: the documents of the three stacks (Debitoren,
    /// Kreditoren, Belege) in the folders of the StapelscanProperties. It opens on the category
    /// used last and remembers the one shown when it closes.
    /// </summary>
    internal class StapelscanForm : Form
    {
        private readonly StapelscanProperties _properties;
        private readonly TabControl _tabs;

        public StapelscanForm(StapelscanProperties properties, TransferAuthentication authentication)
        {
            _properties = properties ?? throw new ArgumentNullException(nameof(properties));
            Authentication = authentication ?? throw new ArgumentNullException(nameof(authentication));

            Text = string.Format("Vallalia.Stapelscan - {0} Mandant {1}", authentication.Kanzlei, properties.Mdnr);
            Width = 800;
            Height = 560;
            StartPosition = FormStartPosition.CenterScreen;

            _tabs = new TabControl { Dock = DockStyle.Fill };
            _tabs.TabPages.Add(CreatePage("Debitoren", BmCategoryType.Debitor));
            _tabs.TabPages.Add(CreatePage("Kreditoren", BmCategoryType.Kreditor));
            _tabs.TabPages.Add(CreatePage("Belege", BmCategoryType.Beleg));
            Controls.Add(_tabs);

            foreach (TabPage page in _tabs.TabPages)
            {
                if ((BmCategoryType)page.Tag == properties.LastSelectedCategory)
                    _tabs.SelectedTab = page;
            }
            RefreshStacks();
        }

        public TransferAuthentication Authentication { get; }

        public BmCategoryType SelectedCategory => (BmCategoryType)_tabs.SelectedTab.Tag;

        /// <summary>Rereads the documents of each stack folder.</summary>
        public void RefreshStacks()
        {
            foreach (TabPage page in _tabs.TabPages)
            {
                var list = (ListView)page.Controls[0];
                var dir = _properties.GetCategoryPath((BmCategoryType)page.Tag);
                list.BeginUpdate();
                list.Items.Clear();
                if (Directory.Exists(dir))
                {
                    foreach (var file in Directory.GetFiles(dir))
                    {
                        var info = new FileInfo(file);
                        list.Items.Add(new ListViewItem(new[] { info.Name, info.LastWriteTime.ToString("g"), (info.Length / 1024 + 1) + " KB" }) { Tag = file });
                    }
                }
                list.EndUpdate();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _properties.LastSelectedCategory = SelectedCategory;
            _properties.SaveToFile();
            base.OnFormClosed(e);
        }

        private static TabPage CreatePage(string title, BmCategoryType category)
        {
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Dokument", 380);
            list.Columns.Add("Datum", 140);
            list.Columns.Add("Größe", 90);
            var page = new TabPage(title) { Tag = category };
            page.Controls.Add(list);
            return page;
        }
    }
}
