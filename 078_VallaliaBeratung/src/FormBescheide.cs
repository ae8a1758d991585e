// Written from its caller (Baustein.GetBescheid): the user picks one of several matching notices.
using System.Windows.Forms;
using Vallalia.Kanzlei.Bescheide;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Lets the user choose one notice of a kind when several match (one line each: date, tax number, cash reference).
    /// </summary>
    internal class FormBescheide : Form
    {
        private readonly ListBox listBox;

        public FormBescheide(BescheidDefinition bescheidDefinition, BescheidCollection<BescheidBase> bescheide)
        {
            Text = bescheidDefinition != null ? bescheidDefinition.Bezeichnung : string.Empty;
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 260);

            listBox = new ListBox { Dock = DockStyle.Fill, FormattingEnabled = true };
            listBox.Format += (s, e) =>
            {
                BescheidBase b = (BescheidBase)e.ListItem;
                e.Value = string.Join("  ", b.BescheidDatum.ToShortDateString(), b.Steuernummer, b.Kassenzeichen).Trim();
            };
            foreach (BescheidBase b in bescheide)
                listBox.Items.Add(b);
            if (listBox.Items.Count > 0)
                listBox.SelectedIndex = 0;
            var okBn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var abbrBn = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(abbrBn);
            buttons.Controls.Add(okBn);
            listBox.DoubleClick += (s, e) => { if (listBox.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(listBox);
            Controls.Add(buttons);
            AcceptButton = okBn;
            CancelButton = abbrBn;
        }

        /// <summary>The chosen notice; null when none is selected.</summary>
        public BescheidBase SelectedBescheid
        {
            get { return listBox.SelectedItem as BescheidBase; }
        }
    }
}
