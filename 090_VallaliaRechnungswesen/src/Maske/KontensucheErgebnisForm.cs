// Aus dem Aufrufer abgeleitet (BuchungUtils.ShowDialogSearchKontoBezeichnung): der erste Stand
// enthält die Klasse nicht. Nur was der Aufrufer nutzt: die Trefferliste der Kontensuche und SelectedKontoId.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Zeigt die Treffer der Suche nach der Kontenbezeichnung zur Auswahl an.
    /// </summary>
    internal class KontensucheErgebnisForm : Form
    {
        private readonly ListView ergebnisListView;

        /// <summary>
        /// Erstellt eine neue Instanz.
        /// </summary>
        /// <param name="management">Liefert die Anzeige der Konten.</param>
        /// <param name="items">Die Treffer (Konto-ID und Kontentyp).</param>
        internal KontensucheErgebnisForm(IBuchungBaseManagement management, List<KeyValuePair<long, KontenTypen>> items)
        {
            this.Text = "Kontensuche";
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(460, 300);

            this.ergebnisListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = System.Windows.Forms.View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false
            };
            this.ergebnisListView.Columns.Add("Konto", 100);
            this.ergebnisListView.Columns.Add("Bezeichnung", 240);
            this.ergebnisListView.Columns.Add("Typ", 90);
            var converter = new DescriptiveEnumConverter(typeof(KontenTypen));
            foreach (var item in items ?? new List<KeyValuePair<long, KontenTypen>>())
            {
                var lvi = new ListViewItem(management?.GetDisplayKonto(item.Key, false) ?? item.Key.ToString()) { Tag = item.Key };
                lvi.SubItems.Add(management?.GetDisplayKonto(item.Key, true) ?? string.Empty);
                lvi.SubItems.Add(converter.ConvertToString(item.Value));
                this.ergebnisListView.Items.Add(lvi);
            }
            if (this.ergebnisListView.Items.Count > 0)
                this.ergebnisListView.Items[0].Selected = true;
            this.ergebnisListView.DoubleClick += (s, e) => { if (this.SelectedKontoId != 0L) { this.DialogResult = DialogResult.OK; } };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            this.Controls.Add(this.ergebnisListView);
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// Die ID des gewählten Kontos, 0 ohne Auswahl.
        /// </summary>
        internal long SelectedKontoId => this.ergebnisListView.SelectedItems.Count > 0 ? (long)this.ergebnisListView.SelectedItems[0].Tag : 0L;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Ohne gewähltes Konto wird OK nicht angenommen.
            if (this.DialogResult == DialogResult.OK && this.SelectedKontoId == 0L)
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
