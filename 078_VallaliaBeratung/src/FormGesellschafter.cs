// Für diesen Build aus dem Aufrufer geschrieben (BausteinKuerzelGesellschafter): Auswahl zur Laufzeit.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Lässt die Gesellschafter wählen, die der Baustein ausgibt (Nummer und Name je Zeile).
    /// </summary>
    internal class FormGesellschafter : Form
    {
        private readonly CheckedListBox listBox;

        public FormGesellschafter(IEnumerable<BausteinGesellschafter> liste)
        {
            Text = "Gesellschafter auswählen";
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 300);

            listBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            listBox.Format += (s, e) => { var item = (BausteinGesellschafter)e.ListItem; e.Value = item.Nummer + " " + item.Name; };
            listBox.FormattingEnabled = true;
            foreach (BausteinGesellschafter item in liste)
                listBox.Items.Add(item);
            var okBn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var abbrBn = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(abbrBn);
            buttons.Controls.Add(okBn);
            Controls.Add(listBox);
            Controls.Add(buttons);
            AcceptButton = okBn;
            CancelButton = abbrBn;
        }

        /// <summary>Die angehakten Gesellschafter in der Reihenfolge der Liste.</summary>
        public BausteinGesellschafter[] Selected
        {
            get { return listBox.CheckedItems.Cast<BausteinGesellschafter>().ToArray(); }
        }
    }
}
