using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia.Design
{
    /// <summary>
    /// Enters the correction amount for a loan posting that could not be assigned. Shows the posting; on OK the amount
    /// is written into the correction, on cancel the correction stays as it was.
    /// </summary>
    internal sealed class MdBestandDarlehenKorrekturErfassungenForm : Form
    {
        private readonly MdBestandErfassungskorrektur korrektur;
        private readonly NumericUpDown betragUpDown;

        public MdBestandDarlehenKorrekturErfassungenForm(UnbekannteDarlehenerfassung erfassung, MdBestandErfassungskorrektur korrektur)
        {
            if (erfassung == null)
                throw new ArgumentNullException(nameof(erfassung));
            this.korrektur = korrektur ?? throw new ArgumentNullException(nameof(korrektur));

            Text = "Korrekturbetrag eingeben";
            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 190);

            int y = 12;
            AddLine("Datum:", erfassung.Datum.ToShortDateString(), ref y);
            AddLine("Erfassung:", erfassung.Erfassungsnummer.ToString(), ref y);
            AddLine("Buchungstext:", erfassung.Erfassungstext, ref y);
            AddLine("Erfassungsbetrag:", erfassung.Erfassungsbetrag.ToString("N2"), ref y);

            Controls.Add(new Label { Text = "Korrekturbetrag:", Location = new Point(12, y + 3), AutoSize = true });
            // A new correction starts from the posted amount.
            betragUpDown = new NumericUpDown
            {
                DecimalPlaces = 2,
                ThousandsSeparator = true,
                Minimum = -999999999m,
                Maximum = 999999999m,
                Location = new Point(130, y),
                Width = 120,
                TextAlign = HorizontalAlignment.Right,
                Value = korrektur.Id == 0 && korrektur.Korrekturbetrag == 0m ? erfassung.Erfassungsbetrag : korrektur.Korrekturbetrag,
            };
            Controls.Add(betragUpDown);

            var okButton = new Button { Text = "OK", Location = new Point(192, 155), Size = new Size(75, 23) };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(273, 155), Size = new Size(75, 23) };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void AddLine(string caption, string value, ref int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y), AutoSize = true });
            Controls.Add(new Label { Text = value ?? string.Empty, Location = new Point(130, y), AutoSize = true });
            y += 24;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            korrektur.Korrekturbetrag = betragUpDown.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
