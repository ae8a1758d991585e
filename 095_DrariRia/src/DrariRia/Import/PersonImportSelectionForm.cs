using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Data;

namespace DrariRia.Import
{
    /// <summary>
    /// Assigns an existing person to an address code without an assignment (same name, first name and, where known,
    /// date of birth) or imports the address as a new person (<see cref="PersonImporter.FindPerson"/>).
    /// </summary>
    internal sealed class PersonImportSelectionForm : PositionedForm
    {
        private readonly string _laufwerk;
        private readonly string _adresscode;
        private readonly Firma _firma;

        private Label adresseLB;
        private ListBox personenLB;
        private Button zuordnenBN;
        private Button neuBN;
        private Button abbrechenBN;

        public PersonImportSelectionForm(string laufwerk, string adresscode)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            _adresscode = adresscode;
            _firma = MainManager.GetFirma(laufwerk);

            using (PersonImporter import = new PersonImporter(laufwerk, _firma))
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                MandantenAdresse adresse = import.LoadMandantenAdresse(adresscode, false);
                adresseLB.Text = "Adresse " + adresscode + ": " + adresse?.Name + ", " + adresse?.Vorname;
                if (adresse != null)
                    personenLB.Items.AddRange(pool.GetManager<NatuerlichePersonManager>().FindPersonen(adresse.Name, adresse.Vorname, adresse.Geburtsdatum).ToArray());
            }

            if (personenLB.Items.Count == 1)
                personenLB.SelectedIndex = 0;
        }

        /// <summary>The Id of the person assigned or imported; 0 if cancelled.</summary>
        public long PersonId { get; private set; }

        private void zuordnenBN_Click(object sender, EventArgs e)
        {
            if (!(personenLB.SelectedItem is NatuerlichePerson person))
                return;

            using (AdresseToPersonManager mgr = new AdresseToPersonManager(_laufwerk))
                mgr.Save(new AdresseToPerson { Adresscode = _adresscode, Person = person, ImportFirmaId = _firma.Id });
            PersonId = person.Id;
            DialogResult = DialogResult.OK;
        }

        private void neuBN_Click(object sender, EventArgs e)
        {
            if (!PersonImporter.AdresscodeImport(_laufwerk, _firma, _adresscode, 0))
                return;

            using (AdresseToPersonManager mgr = new AdresseToPersonManager(_laufwerk))
                PersonId = mgr.FindAdresscode(_adresscode)?.PersonId ?? 0;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            adresseLB = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
            personenLB = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            zuordnenBN = new Button { Text = "Zuordnen", Width = 100 };
            neuBN = new Button { Text = "Neu übernehmen", Width = 120 };
            abbrechenBN = new Button { Text = "Abbrechen", Width = 100, DialogResult = DialogResult.Cancel };
            zuordnenBN.Click += zuordnenBN_Click;
            neuBN.Click += neuBN_Click;
            personenLB.DoubleClick += zuordnenBN_Click;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttonPanel.Controls.AddRange(new Control[] { abbrechenBN, neuBN, zuordnenBN });

            Controls.Add(personenLB);
            Controls.Add(adresseLB);
            Controls.Add(buttonPanel);
            AcceptButton = zuordnenBN;
            CancelButton = abbrechenBN;
            ClientSize = new Size(460, 300);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Person zuordnen";
        }
    }
}
