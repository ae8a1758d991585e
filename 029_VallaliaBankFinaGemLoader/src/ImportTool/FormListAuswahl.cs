using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Fibu.ImportTool
{
    /// <summary>
    /// Lets the user pick one entry of a list (an Excel sheet, a federal state, a municipality). OK is
    /// enabled once an entry is selected; a double click on an entry confirms it.
    /// </summary>
    public class FormListAuswahl : Form
    {
        private readonly ListBox listBoxEintraege;
        private readonly Button buttonOk;
        private readonly Button buttonAbbrechen;

        public FormListAuswahl(IList<string> eintraege, string titel)
        {
            Text = titel;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 320);

            listBoxEintraege = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            if (eintraege != null)
            {
                foreach (var eintrag in eintraege)
                {
                    listBoxEintraege.Items.Add(eintrag);
                }
            }
            listBoxEintraege.SelectedIndexChanged += (s, e) => buttonOk.Enabled = listBoxEintraege.SelectedIndex > -1;
            listBoxEintraege.DoubleClick += (s, e) =>
            {
                if (listBoxEintraege.SelectedIndex > -1)
                {
                    DialogResult = DialogResult.OK;
                }
            };

            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Width = 90 };
            buttonAbbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            panelButtons.Controls.Add(buttonAbbrechen);
            panelButtons.Controls.Add(buttonOk);

            Controls.Add(listBoxEintraege);
            Controls.Add(panelButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonAbbrechen;
        }

        /// <summary>
        /// Index of the chosen entry in the list handed in, -1 when none is selected.
        /// </summary>
        public int SelectedIndex
        {
            get { return listBoxEintraege.SelectedIndex; }
            set { listBoxEintraege.SelectedIndex = value; }
        }

        /// <summary>
        /// Text of the chosen entry, empty when none is selected.
        /// </summary>
        public string SelectedText
        {
            get { return listBoxEintraege.SelectedItem as string ?? string.Empty; }
        }
    }
}
