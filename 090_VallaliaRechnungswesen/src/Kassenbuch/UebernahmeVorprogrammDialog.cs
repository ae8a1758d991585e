using System;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Asks before the client's debtors and creditors (or its cost centres and cost units) are taken over from the
    /// previous program and runs the import; OK means data was imported. Written from KassenHauptForm's two import menu
    /// items.
    /// </summary>
    internal sealed class UebernahmeVorprogrammDialog : PositionedForm
    {
        private readonly KasseBaseManagement management;
        private readonly bool kostenstellen;

        public UebernahmeVorprogrammDialog(KasseBaseManagement management, bool kostenstellen)
        {
            if (management == null) throw new ArgumentNullException(nameof(management));
            this.management = management;
            this.kostenstellen = kostenstellen;

            string was = kostenstellen ? "die Kostenstellen und Kostenträger" : "die Debitoren und Kreditoren";
            Text = kostenstellen ? "Übernahme Kostenstellen/Kostenträger" : "Übernahme Debitoren/Kreditoren";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 110);

            var label = new Label
            {
                Text = string.Format("Sollen {0} des Mandanten {1} {2} aus dem Vorprogramm übernommen werden?", was, management.Mandant.Nummer, management.Mandant.Bezeichnung),
                Location = new System.Drawing.Point(12, 12),
                Size = new System.Drawing.Size(396, 50),
            };
            var okButton = new Button { Text = "Übernehmen", Location = new System.Drawing.Point(232, 72), Size = new System.Drawing.Size(85, 25) };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(323, 72), Size = new System.Drawing.Size(85, 25) };
            okButton.Click += okButton_Click;
            Controls.AddRange(new Control[] { label, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (kostenstellen)
                    management.ImportKostenstellenTraeger(management.Mandant.Id);
                else
                    management.ImportDebitorenKreditoren(management.Mandant.Id);
                DialogResult = DialogResult.OK;
            }
            catch (NotSupportedException ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
