using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Picker of a euro exchange rate of one currency (FremdwaehrungForm's rate button): lists the rates the
    /// management loads by date, the newest on or before the document date preselected; OK hands the rate on.
    /// </summary>
    internal sealed class FremdwaehrungKurseForm : Form
    {
        private readonly ListView list;

        public FremdwaehrungKurseForm(BuchungBaseManagement management, string isoWaehrung, DateTime belegdatum)
        {
            if (management == null)
                throw new ArgumentNullException(nameof(management));

            this.Text = "Umrechnungskurse " + isoWaehrung;
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.Size = new System.Drawing.Size(320, 420);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;

            this.list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            this.list.Columns.Add("Datum", 120);
            this.list.Columns.Add("Kurs", 120, HorizontalAlignment.Right);
            this.list.DoubleClick += (s, e) => this.Confirm();

            var kurse = management.CheckLoadEuroUmrechnungskurse(isoWaehrung);
            ListViewItem preselect = null;
            foreach (var kurs in kurse ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<DateTime, decimal>>())
            {
                var item = new ListViewItem(new[] { kurs.Key.ToString("d", CultureInfo.CurrentCulture), kurs.Value.ToString("N6", CultureInfo.CurrentCulture) }) { Tag = kurs.Value };
                this.list.Items.Add(item);
                if (kurs.Key.Date <= belegdatum.Date)
                    preselect = item;
            }
            if (preselect != null)
            {
                preselect.Selected = true;
                preselect.EnsureVisible();
            }

            var ok = new Button { Text = "OK", Anchor = AnchorStyles.Right };
            ok.Click += (s, e) => this.Confirm();
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            this.Controls.Add(this.list);
            this.Controls.Add(buttons);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>The chosen rate (valid after OK).</summary>
        public decimal Selected { get; private set; }

        private void Confirm()
        {
            if (this.list.SelectedItems.Count == 0)
                return;
            this.Selected = (decimal)this.list.SelectedItems[0].Tag;
            this.DialogResult = DialogResult.OK;
        }
    }
}
