using System;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Design
{
    /// <summary>
    /// Lists the powers to receive tax notices (Empfangsvollmachten) of a client: the person and the taxes (trade tax,
    /// corporation tax). Persons are added through the person picker; OK stores the list through
    /// <see cref="MandantEmpfangsvollmachtManager"/>. Written from its caller EditMandantControl.empfangsvollmachtenButton_Click.
    /// </summary>
    internal class EmpfangsvollmachtenForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly Mandant mandant;
        private readonly DataGridView grid;
        private readonly BindingSource bindingSource = new BindingSource();

        internal EmpfangsvollmachtenForm(string laufwerk, Mandant mandant)
        {
            this.laufwerk = laufwerk;
            this.mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CompleteName", HeaderText = "Person", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "ContainsGewSt", HeaderText = "Gewerbesteuer", Width = 100 });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "ContainsSolmerex", HeaderText = "Körperschaftsteuer", Width = 120 });
            grid.DataSource = bindingSource;
            var addButton = new Button { Text = "Hinzufügen", Width = 90 };
            addButton.Click += AddButton_Click;
            var removeButton = new Button { Text = "Entfernen", Width = 90 };
            removeButton.Click += RemoveButton_Click;
            var okButton = new Button { Text = "OK", Width = 90 };
            okButton.Click += OkButton_Click;
            var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(removeButton);
            buttons.Controls.Add(addButton);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            BackColor = VallaliaColorTable.StammBackColor;
            Text = string.Concat("Empfangsvollmachten - ", mandant);
            Width = 560;
            Height = 340;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                using (var pool = new ManagerPool(laufwerk))
                    pool.GetManager<MandantEmpfangsvollmachtManager>().LoadEmpfangsvollmachten(mandant);
                ShowList();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
        }

        private void ShowList()
        {
            // Entries marked for deletion stay in the client's list until they are stored, but are not shown.
            bindingSource.DataSource = mandant.Empfangsvollmachten.Where(v => !v.Geloescht).ToList();
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            Person person = null;
            if (!Selector.ShowDialogPersonen(this, laufwerk, PersonExtendedTypes.NatuerlichePersonen, false, ref person) || !(person is NatuerlichePerson natuerlich))
                return;
            var vollmacht = new MandantEmpfangsvollmacht { Mandant = mandant, Person = natuerlich, Steuerart = EmpfangsvollmachtSteuerart.GewSt | EmpfangsvollmachtSteuerart.SolmeRex };
            mandant.Empfangsvollmachten.Add(new Empfangsvollmacht(mandant, vollmacht, mandant.Empfangsvollmachten));
            ShowList();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (bindingSource.Current is Empfangsvollmacht vollmacht)
            {
                if (vollmacht.IsNew)
                    mandant.Empfangsvollmachten.Remove(vollmacht);
                else
                    vollmacht.Geloescht = true;
                ShowList();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                grid.EndEdit();
                using (var pool = new ManagerPool(laufwerk))
                    pool.GetManager<MandantEmpfangsvollmachtManager>().SaveEmpfangsvollmachten(mandant);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
