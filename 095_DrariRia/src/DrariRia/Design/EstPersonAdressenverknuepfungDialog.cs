using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Asks for the further purposes of the address link that AbweichendeEstPersonForm creates in the predecessor program
    /// between the client's address and the income-tax person's (always "Steuerpflichtiger"): invoice recipient and
    /// correspondence. Written from its caller.
    /// </summary>
    internal class EstPersonAdressenverknuepfungDialog : PositionedForm
    {
        private readonly CheckBox rechnungsempfaengerChk;
        private readonly CheckBox korrespondenzChk;

        internal EstPersonAdressenverknuepfungDialog()
        {
            rechnungsempfaengerChk = new CheckBox { Text = "Rechnungsempfänger", AutoSize = true };
            korrespondenzChk = new CheckBox { Text = "Korrespondenz", AutoSize = true };
            var fields = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8), FlowDirection = FlowDirection.TopDown };
            fields.Controls.Add(new Label { Text = "Die Adresse wird als Steuerpflichtiger verknüpft, außerdem als:", AutoSize = true });
            fields.Controls.Add(rechnungsempfaengerChk);
            fields.Controls.Add(korrespondenzChk);
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(fields);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = "Adressverknüpfung";
            Width = 420;
            Height = 180;
        }

        public bool RechnungsempfaengerSelected
        {
            get { return rechnungsempfaengerChk.Checked; }
        }

        public bool KorrespondenzSelected
        {
            get { return korrespondenzChk.Checked; }
        }
    }
}
