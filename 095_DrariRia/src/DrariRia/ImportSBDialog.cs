using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using AlterSachbearbeiter = Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter;
using AlterSachbearbeiterManager = Vallalia.Stamm.Sachbearbeiter.SachbearbeiterManager;

namespace DrariRia
{
    /// <summary>
    /// Zeigt die Sachbearbeiter der Kanzleiorganisation (ohne ausgetretene) zur Auswahl und übernimmt die gewählten in die
    /// Standardfirma (<see cref="SachbearbeiterSyncManager.Import"/>). Geschrieben nach dem Aufrufer EditFirmaControl
    /// (Sachbearbeiter nach einem Wechsel des Fibu-Mandanten der Standardfirma neu importieren).
    /// </summary>
    public class ImportSBDialog : Form
    {
        private readonly string laufwerk;
        private readonly ListView list;

        public ImportSBDialog(string laufwerk)
        {
            this.laufwerk = laufwerk;

            Text = "Sachbearbeiter importieren";
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(460, 400);

            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, CheckBoxes = true };
            list.Columns.Add("Nummer", 70);
            list.Columns.Add("Kürzel", 90);
            list.Columns.Add("Name", 260);
            foreach (AlterSachbearbeiter sb in AlterSachbearbeiterManager.LoadAll<AlterSachbearbeiter>(laufwerk, true).OrderBy(s => s.Nummer))
                list.Items.Add(new ListViewItem(new[] { sb.Nummer.ToString(), sb.Kurzbezeichnung, sb.Suchname }) { Tag = sb, Checked = true });

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button importButton = new Button { Text = "Importieren", Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(296, 6) };
            Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(377, 6) };
            importButton.Click += ImportButton_Click;
            buttons.Controls.Add(importButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = importButton;
            CancelButton = cancelButton;
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            List<AlterSachbearbeiter> gewaehlt = list.CheckedItems.Cast<ListViewItem>().Select(i => (AlterSachbearbeiter)i.Tag).ToList();
            try
            {
                List<uint> angelegt;
                List<AlterSachbearbeiter> ohnePerson;
                Cursor = Cursors.WaitCursor;
                try
                {
                    using (ManagerPool pool = new ManagerPool(laufwerk))
                        angelegt = pool.GetManager<SachbearbeiterSyncManager>().Import(gewaehlt, out ohnePerson);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }

                string text = string.Format("{0} Sachbearbeiter importiert.", angelegt.Count);
                if (ohnePerson.Count > 0)
                    text += Environment.NewLine + "Ohne übernommene Adresse übersprungen: "
                        + string.Join(", ", ohnePerson.Select(s => s.NummerKurzbezeichnung));
                MessageBox.Show(this, text, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
