using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Pick list of the master data pickers (cost centres, cost units, tax keys): number and
    /// description of each entry, the one handed in preselected; OK (or a double click) confirms.
    /// Written for <see cref="KostenstellenAuswahl"/>, <see cref="KostentraegerAuswahl"/> and
    /// <see cref="SteuerschluesselAuswahl"/>, whose forms the first commit does not hold.
    /// </summary>
    public class StammAuswahlForm<T> : Form where T : class
    {
        private readonly ListView list;
        private readonly Button okButton;

        protected StammAuswahlForm(string title, IEnumerable<T> items, T selected,
            Func<T, string> nummer, Func<T, string> bezeichnung)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 360);

            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            list.Columns.Add("Nummer", 80);
            list.Columns.Add("Bezeichnung", 300);
            foreach (T item in items)
            {
                ListViewItem lvi = new ListViewItem(new[] { nummer(item), bezeichnung(item) }) { Tag = item };
                list.Items.Add(lvi);
                if (ReferenceEquals(item, selected))
                {
                    lvi.Selected = true;
                    lvi.Focused = true;
                }
            }
            list.SelectedIndexChanged += (s, e) => okButton.Enabled = list.SelectedItems.Count > 0;
            list.DoubleClick += (s, e) => { if (Selected != null) { DialogResult = DialogResult.OK; } };

            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Enabled = list.SelectedItems.Count > 0 };
            Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            cancelButton.Location = new Point(buttons.Width - cancelButton.Width - 8, 6);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 6, 6);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The entry chosen in the list, or null.</summary>
        protected T Selected
        {
            get { return list.SelectedItems.Count > 0 ? (T)list.SelectedItems[0].Tag : null; }
        }
    }
}
