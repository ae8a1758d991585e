using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the closing settings of a client: automatic profit posting and the two partnership flags for the tax
    /// balance (§ 15b EStG, § 15 Abs. 4 Satz 6 bis 8 EStG). OK writes them to the client, which the client editor
    /// saves. Written from its caller EditMandantControl.abschlussBn_Click. // guess: which settings the dialog holds
    /// </summary>
    internal class MandantAbschlussDialog : PositionedForm
    {
        private readonly Mandant mandant;
        private readonly CheckBox autoGewinnverbuchungChk;
        private readonly CheckBox fst15bChk;
        private readonly CheckBox fst15Abs4Chk;

        /// <param name="seite">The setting that has the focus first (0 = the first). // guess: the caller passes 0</param>
        internal MandantAbschlussDialog(Mandant mandant, string laufwerk, int seite)
        {
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            autoGewinnverbuchungChk = new CheckBox { Text = "Gewinn automatisch verbuchen", AutoSize = true, Checked = mandant.AutoGewinnverbuchung };
            fst15bChk = new CheckBox { Text = "Gesellschaft nach § 15b EStG", AutoSize = true, Checked = mandant.FSTGesellschaft2b15bEStG };
            fst15Abs4Chk = new CheckBox { Text = "Gesellschaft nach § 15 Abs. 4 Satz 6 bis 8 EStG", AutoSize = true, Checked = mandant.FSTGesellschaft15Abs4Satz6bis8EStG };
            var fields = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            fields.Controls.Add(autoGewinnverbuchungChk);
            fields.Controls.Add(fst15bChk);
            fields.Controls.Add(fst15Abs4Chk);
            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(fields);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = string.Concat("Abschluss - ", mandant);
            Width = 420;
            Height = 200;
            if (seite > 0 && seite < fields.Controls.Count)
                ActiveControl = fields.Controls[seite];
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Only changed values are written, so an unchanged OK leaves the client unchanged.
            if (mandant.AutoGewinnverbuchung != autoGewinnverbuchungChk.Checked)
                mandant.AutoGewinnverbuchung = autoGewinnverbuchungChk.Checked;
            if (mandant.FSTGesellschaft2b15bEStG != fst15bChk.Checked)
                mandant.FSTGesellschaft2b15bEStG = fst15bChk.Checked;
            if (mandant.FSTGesellschaft15Abs4Satz6bis8EStG != fst15Abs4Chk.Checked)
                mandant.FSTGesellschaft15Abs4Satz6bis8EStG = fst15Abs4Chk.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
