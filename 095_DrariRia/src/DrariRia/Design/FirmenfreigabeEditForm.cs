using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Releases a client for the firms of the office: one check box per firm entry of the client (MandantFirmen.Aktiv).
    /// OK stores the changed entries of a saved client through <see cref="MandantFirmenManager"/>; a new client keeps them
    /// for the client editor's save. Written from its caller EditMandantControl.firmenfreigabeBn_Click.
    /// </summary>
    internal class FirmenfreigabeEditForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Mandant mandant;
        private readonly CheckedListBox firmenList;

        internal FirmenfreigabeEditForm(string laufwerk, Mandant mandant)
        {
            this.laufwerk = laufwerk;
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            firmenList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(firmenList);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = string.Concat("Firmenfreigabe - ", mandant);
            Width = 420;
            Height = 360;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                if (!mandant.FirmenLoaded && mandant.Id > 0)
                {
                    using (var pool = new ManagerPool(laufwerk))
                        pool.GetManager<MandantManager>().LoadFirmen(mandant);
                }
                foreach (MandantFirmen firma in mandant.Firmen)
                    firmenList.Items.Add(new Eintrag(firma), firma.Aktiv);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < firmenList.Items.Count; i++)
                {
                    MandantFirmen firma = ((Eintrag)firmenList.Items[i]).Firma;
                    bool aktiv = firmenList.GetItemChecked(i);
                    if (firma.Aktiv != aktiv)
                        firma.Aktiv = aktiv;
                }
                if (mandant.Id > 0)
                {
                    using (var pool = new ManagerPool(laufwerk))
                    {
                        MandantFirmenManager manager = pool.GetManager<MandantFirmenManager>();
                        foreach (MandantFirmen firma in mandant.Firmen)
                        {
                            if (firma.Changed)
                                manager.Save(firma);
                        }
                    }
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        private sealed class Eintrag
        {
            internal Eintrag(MandantFirmen firma)
            {
                Firma = firma;
            }

            internal MandantFirmen Firma { get; }

            public override string ToString()
            {
                return string.Concat(Firma.FirmenNr, " - ", Firma.FirmenName);
            }
        }
    }
}
