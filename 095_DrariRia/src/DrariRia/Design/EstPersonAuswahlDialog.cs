using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Chooses the income-tax person (EstPerson) of a client: a natural person, valid from a date on, or none. OK stores
    /// it at once through <see cref="MandantManager.SaveEstPerson"/>. Written from its caller
    /// EditMandantControl.selEstPersonButton_Click, which passes the import information of the client's person.
    /// </summary>
    internal class EstPersonAuswahlDialog : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Mandant mandant;
        private readonly TextBox personTxt;
        private readonly DateTimePicker gueltigAbPicker;
        private NatuerlichePerson person;

        /// <param name="importInformation">The import link of the client's person; its address code is shown as a hint
        /// for the choice. // guess: what the dialog uses it for</param>
        internal EstPersonAuswahlDialog(string laufwerk, Mandant mandant, AdresseToPerson importInformation)
        {
            this.laufwerk = laufwerk;
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            personTxt = new TextBox { ReadOnly = true, Width = 260 };
            var selectButton = new Button { Text = "...", Width = 30 };
            selectButton.Click += SelectButton_Click;
            var noneButton = new Button { Text = "Keine", Width = 60 };
            noneButton.Click += (s, e) => SetPerson(null);
            gueltigAbPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Value = DateTime.Today, Width = 110 };
            var fields = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            fields.Controls.Add(new Label { Text = "Person", AutoSize = true });
            fields.Controls.Add(personTxt);
            fields.Controls.Add(selectButton);
            fields.Controls.Add(noneButton);
            fields.SetFlowBreak(noneButton, true);
            fields.Controls.Add(new Label { Text = "Gültig ab", AutoSize = true });
            fields.Controls.Add(gueltigAbPicker);
            if (importInformation != null)
            {
                fields.SetFlowBreak(gueltigAbPicker, true);
                fields.Controls.Add(new Label { Text = string.Concat("Importiert aus: ", importInformation), AutoSize = true });
            }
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
            Text = string.Concat("Einkommensteuerperson - ", mandant);
            Width = 480;
            Height = 200;
            SetPerson(mandant.EstPersonLoaded ? mandant.EstPerson.Eigenschaft : null);
        }

        private void SetPerson(NatuerlichePerson value)
        {
            person = value;
            personTxt.Text = value == null ? "(keine)" : value.ToString();
        }

        private void SelectButton_Click(object sender, EventArgs e)
        {
            Person selected = person;
            if (Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.NatuerlichePersonen, false, ref selected))
                SetPerson(selected as NatuerlichePerson);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var pool = new ManagerPool(laufwerk))
                {
                    MandantManager manager = pool.GetManager<MandantManager>();
                    manager.LoadEstPerson(mandant, false);
                    // An unchanged choice stores nothing.
                    if (!ReferenceEquals(mandant.EstPerson.Eigenschaft, person) || mandant.EstPerson.GueltigAb.Date != gueltigAbPicker.Value.Date)
                        manager.SaveEstPerson(mandant, person, gueltigAbPicker.Value);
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
