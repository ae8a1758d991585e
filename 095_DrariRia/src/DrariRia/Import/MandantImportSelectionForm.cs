using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Data;

namespace DrariRia.Import
{
    /// <summary>
    /// For an address code without an assignment: picks an existing client with the client number or imports the
    /// address as a new client (<see cref="PersonImporter.FindMandant"/>).
    /// </summary>
    internal sealed class MandantImportSelectionForm : PositionedForm
    {
        private readonly string _laufwerk;
        private readonly string _adresscode;
        private readonly Firma _firma;

        private Label mandantLB;
        private ListBox mandantenLB;
        private Button zuordnenBN;
        private Button uebernehmenBN;
        private Button abbrechenBN;

        public MandantImportSelectionForm(string laufwerk, string adresscode, int mandantnummer)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            _adresscode = adresscode;
            _firma = MainManager.GetFirma(laufwerk);

            mandantLB.Text = "Mandant " + mandantnummer + " (Adresse " + adresscode + ")";
            using (PersonImporter import = new PersonImporter(laufwerk, _firma))
                mandantenLB.Items.AddRange(import.SearchPSQLMandanten<Mandant>(mandantnummer).ToArray());

            if (mandantenLB.Items.Count == 1)
                mandantenLB.SelectedIndex = 0;
        }

        /// <summary>The Id of the client picked or imported; 0 if cancelled.</summary>
        public long MandantId { get; private set; }

        private void zuordnenBN_Click(object sender, EventArgs e)
        {
            if (!(mandantenLB.SelectedItem is Mandant mandant))
                return;

            MandantId = mandant.Id;
            DialogResult = DialogResult.OK;
        }

        private void uebernehmenBN_Click(object sender, EventArgs e)
        {
            if (!PersonImporter.ImportPersonDialog(this, _laufwerk, _firma, _adresscode, false))
                return;

            using (PersonImporter import = new PersonImporter(_laufwerk, _firma))
            {
                int mandantnummer = import.GetMandantenNr(_adresscode);
                Mandant mandant = mandantnummer > 0 ? import.SearchPSQLMandanten<Mandant>(mandantnummer).Find(m => true) : null;
                MandantId = mandant?.Id ?? 0;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            mandantLB = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
            mandantenLB = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            zuordnenBN = new Button { Text = "Zuordnen", Width = 100 };
            uebernehmenBN = new Button { Text = "Übernehmen", Width = 100 };
            abbrechenBN = new Button { Text = "Abbrechen", Width = 100, DialogResult = DialogResult.Cancel };
            zuordnenBN.Click += zuordnenBN_Click;
            uebernehmenBN.Click += uebernehmenBN_Click;
            mandantenLB.DoubleClick += zuordnenBN_Click;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttonPanel.Controls.AddRange(new Control[] { abbrechenBN, uebernehmenBN, zuordnenBN });

            Controls.Add(mandantenLB);
            Controls.Add(mandantLB);
            Controls.Add(buttonPanel);
            AcceptButton = zuordnenBN;
            CancelButton = abbrechenBN;
            ClientSize = new Size(420, 260);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Mandant zuordnen";
        }
    }
}
