// Aus den Aufrufern abgeleitet (FormGesellschafter, FormGeschaeftsfuehrer): Auswahl zur Laufzeit.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Lässt die Einträge wählen, die ein Baustein ausgibt (je Zeile der Text aus <c>anzeige</c>).
    /// </summary>
    internal class FormAuswahl<T> : Form
    {
        private readonly CheckedListBox listBox;

        public FormAuswahl(string titel, IEnumerable<T> liste, System.Func<T, string> anzeige)
        {
            Text = titel;
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 300);

            listBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            listBox.Format += (s, e) => { e.Value = anzeige((T)e.ListItem); };
            listBox.FormattingEnabled = true;
            foreach (T item in liste)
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

        /// <summary>Die angehakten Einträge in der Reihenfolge der Liste.</summary>
        public T[] Selected
        {
            get { return listBox.CheckedItems.Cast<T>().ToArray(); }
        }
    }
}
