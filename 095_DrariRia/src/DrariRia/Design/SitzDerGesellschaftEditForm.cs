using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using DrariRia.Controls.Edit;

namespace DrariRia.Design
{
    /// <summary>
    /// Edits the registered seat (Sitz der Gesellschaft) of a client: a street or PO box address, or none. Written from its
    /// caller EditMandantControl.sitzderGesellschaftBn_Click, which hands in a clone and takes <see cref="Anschrift"/> on OK.
    /// </summary>
    internal class SitzDerGesellschaftEditForm : PositionedForm
    {
        private readonly EditAnschriftControl editAnschriftControl;
        private bool entfernt;

        internal SitzDerGesellschaftEditForm(string laufwerk)
        {
            editAnschriftControl = new EditAnschriftControl { Dock = DockStyle.Fill };
            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var removeButton = new Button { Text = "Entfernen", Width = 90 };
            removeButton.Click += RemoveButton_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(removeButton);
            Controls.Add(editAnschriftControl);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = "Sitz der Gesellschaft";
            Width = 460;
            Height = 240;
        }

        /// <summary>The edited address; <c>null</c> when there is none or it was removed.</summary>
        internal Anschrift Anschrift
        {
            get { return entfernt ? null : editAnschriftControl.Anschrift; }
        }

        internal void Init(Anschrift anschrift)
        {
            entfernt = false;
            editAnschriftControl.SetAnschrift(anschrift, null);
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            entfernt = true;
            DialogResult = DialogResult.OK;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (editAnschriftControl.Anschrift != null && !editAnschriftControl.ValidSettings())
            {
                MessageBox.Show(this, "Bitte überprüfen Sie die Anschrift.", "Fehlerhafte Angaben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
