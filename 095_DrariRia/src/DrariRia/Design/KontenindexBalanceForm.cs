using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
    /// <summary>
    /// Übernahme der Einstellungen der Sachkonten aus dem Vorprogramm: zeigt die Konten, deren Einstellungen abweichen;
    /// OK weist den angehakten die Werte des Vorprogramms zu und speichert sie.
    /// </summary>
    internal sealed class KontenindexBalanceForm : Form
    {
        private readonly string laufwerk;
        private readonly BalanceIndexe balance;
        private readonly ListView list;

        public KontenindexBalanceForm(string laufwerk, BalanceIndexe balance)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            this.laufwerk = laufwerk;
            this.balance = balance ?? throw new ArgumentNullException("balance");

            Text = "Einstellungen aus dem Vorprogramm übernehmen";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(520, 420);

            list = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
            list.Columns.Add("Konto", 100);
            list.Columns.Add("Bezeichnung", 380);
            foreach (BalanceIndex index in balance.OrderBy(b => b.PgKonto.Nummer))
            {
                list.Items.Add(new ListViewItem(new[] { index.PgKonto.Nummer, index.PgKonto.CurrentDaten?.BezeichnungFibu ?? string.Empty })
                {
                    Tag = index,
                    Checked = true
                });
            }

            Button okButton = new Button { Text = "Übernehmen", Anchor = AnchorStyles.Top | AnchorStyles.Right, Width = 90 };
            Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Width = 90 };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            cancelButton.Location = new Point(buttons.Width - cancelButton.Width - 8, 6);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 6, 6);
            okButton.Click += okButton_Click;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            List<BalanceIndex> selected = list.CheckedItems.Cast<ListViewItem>().Select(i => (BalanceIndex)i.Tag).ToList();
            try
            {
                foreach (BalanceIndex index in selected)
                    index.Assign();
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    pool.GetManager<SachkontenManager>().SaveSachkonten(selected.Select(i => i.PgKonto).Distinct());
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
