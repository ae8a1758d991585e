using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Kontoauszugsmanager;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Lists the bank statements transferred by DTS that the statement manager could not read, each with the
    /// server's reason, and moves the chosen ones back to the transfer inbox or removes them
    /// (KontoauszugsmanagerDataModel.MoveDtsKontoauszuege). Opened from BuchungForm's KAM menu; the first
    /// commit has no such dialog: written from that caller.
    /// </summary>
    internal sealed class KamInvalidDtsDialog : Form
    {
        readonly KontoauszugsmanagerDataModel dataModel;
        readonly ListView listView;

        public KamInvalidDtsDialog(KontoauszugsmanagerDataModel dataModel, List<KeyValuePair<TransferDokument, string>> invalidDts)
        {
            this.dataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            if (invalidDts == null) throw new ArgumentNullException(nameof(invalidDts));

            Font = SystemFonts.MessageBoxFont;
            Text = "Ungültige Kontoauszüge";
            ClientSize = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            listView = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, CheckBoxes = true };
            listView.Columns.Add("Dokument", 220);
            listView.Columns.Add("Hochgeladen", 120);
            listView.Columns.Add("Fehler", 280);
            foreach (var kv in invalidDts)
            {
                var item = new ListViewItem(new[] { kv.Key.Description, kv.Key.UserUploadDatum.ToString("dd.MM.yyyy HH:mm"), kv.Value }) { Tag = kv.Key };
                listView.Items.Add(item);
            }

            var verschiebenButton = new Button { Text = "In den Posteingang", Width = 130 };
            var loeschenButton = new Button { Text = "Löschen", Width = 90 };
            var schliessenButton = new Button { Text = "Schließen", Width = 90, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(schliessenButton);
            buttons.Controls.Add(loeschenButton);
            buttons.Controls.Add(verschiebenButton);

            Controls.Add(listView);
            Controls.Add(buttons);
            CancelButton = schliessenButton;

            // guess: MoveDtsKontoauszuege with remove false hands the statements back to the transfer inbox
            verschiebenButton.Click += (s, e) => Move(false);
            loeschenButton.Click += (s, e) =>
            {
                if (MessageBox.Show(this, "Die markierten Kontoauszüge werden gelöscht.", Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    Move(true);
            };
        }

        /// <summary>
        /// True once statements were moved or removed, so the caller reloads its open-statement state.
        /// </summary>
        public bool KontoauszuegeChanged { get; private set; }

        void Move(bool remove)
        {
            var items = listView.CheckedItems.Cast<ListViewItem>().ToList();
            if (items.Count == 0)
            {
                MessageBox.Show(this, "Bitte die Kontoauszüge markieren.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                dataModel.MoveDtsKontoauszuege(items.Select(i => (TransferDokument)i.Tag).ToArray(), remove);
                KontoauszuegeChanged = true;
                foreach (var item in items)
                    listView.Items.Remove(item);
            }
            catch (Exception ex)
            {
                ClientExceptionHelper.ShowError(this, ex);
            }
        }
    }
}
