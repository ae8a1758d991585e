using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;

namespace DrariRia.Import
{
    /// <summary>
    /// Takes the register entry of the client's former client number (the older client master, Vallalia.Stamm) into a
    /// legal-form entry of the client: shows the former legal form and commercial register number, and OK writes the
    /// number into the entry. Written from its caller MandantRechtsformDialog.solmerexGewstUebernahmeBn_Click.
    /// // guess: what is taken over (the caller names only the former number and the entry)
    /// </summary>
    internal class MdRechtsformUebernahmeForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly int oldMdNr;
        private readonly MandantRechtsform mandantRechtsform;
        private readonly Label rechtsformLabel = new Label { AutoSize = true };
        private readonly Label registernummerLabel = new Label { AutoSize = true };
        private readonly CheckBox registernummerChk = new CheckBox { Text = "Registernummer übernehmen", AutoSize = true };
        private readonly Button okButton = new Button { Text = "OK", Width = 90 };
        private string handelsregisternummer;

        internal MdRechtsformUebernahmeForm(string laufwerk, int oldMdNr, MandantRechtsform mandantRechtsform)
        {
            this.laufwerk = laufwerk;
            this.oldMdNr = oldMdNr;
            this.mandantRechtsform = mandantRechtsform;
            var fields = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            fields.Controls.Add(rechtsformLabel);
            fields.Controls.Add(registernummerLabel);
            fields.Controls.Add(registernummerChk);
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(fields);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = "Übernahme aus Mandant " + oldMdNr;
            Width = 420;
            Height = 200;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Vallalia.Stamm.Mandant alt = Vallalia.Stamm.MandantenManager.GetMandant(laufwerk, (uint)oldMdNr);
                if (alt == null)
                {
                    rechtsformLabel.Text = "Der Mandant " + oldMdNr + " wurde nicht gefunden.";
                }
                else
                {
                    rechtsformLabel.Text = "Rechtsform: " + new DescriptiveEnumConverter(typeof(Vallalia.Stamm.MandantRechtsForm)).ConvertToString(alt.Rechtsform);
                    using (var org = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org, true))
                        handelsregisternummer = Vallalia.Stamm.MandantenManager.GetBerichtsdaten(org, (uint)oldMdNr)?.Handelsregisternummer;
                }
                registernummerLabel.Text = "Handelsregisternummer: " + (string.IsNullOrEmpty(handelsregisternummer) ? "(keine)" : handelsregisternummer);
                // Without a selected entry or a number there is nothing to take over.
                registernummerChk.Enabled = mandantRechtsform != null && !string.IsNullOrEmpty(handelsregisternummer);
                registernummerChk.Checked = registernummerChk.Enabled;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (registernummerChk.Checked && mandantRechtsform != null && mandantRechtsform.Registernummer != handelsregisternummer)
                mandantRechtsform.Registernummer = handelsregisternummer;
            DialogResult = DialogResult.OK;
        }
    }
}
