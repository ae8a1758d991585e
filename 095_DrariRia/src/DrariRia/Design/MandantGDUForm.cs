using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the object of the company (Gegenstand des Unternehmens) of a client. OK writes the text to the client,
    /// which the client editor saves. Written from its caller EditMandantControl.gegenstandTestBn_Click.
    /// </summary>
    internal class MandantGDUForm : PositionedForm
    {
        private readonly Mandant mandant;
        private readonly TextBox gegenstandTxt;

        internal MandantGDUForm(Mandant mandant, string laufwerk)
        {
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            gegenstandTxt = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = mandant.GegenstandDesUnternehmens ?? string.Empty };
            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(gegenstandTxt);
            Controls.Add(new Label { Text = "Gegenstand des Unternehmens", Dock = DockStyle.Top, Height = 20 });
            Controls.Add(buttons);
            AcceptButton = null;
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = string.Concat("Gegenstand des Unternehmens - ", mandant);
            Width = 520;
            Height = 320;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string text = gegenstandTxt.Text.Trim();
            // An unchanged text leaves the client unchanged.
            if (text != (mandant.GegenstandDesUnternehmens ?? string.Empty))
                mandant.GegenstandDesUnternehmens = text;
            DialogResult = DialogResult.OK;
        }
    }
}
