using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Stamm;
using StammGesellschafter = Vallalia.Stamm.Gesellschafter;
using StammGeschaeftsfuehrer = Vallalia.Stamm.Geschaeftsfuehrer;

namespace DrariRia.Import
{
    /// <summary>
    /// Imports the partners and managing directors of the older version's predecessor client: creates their addresses
    /// as persons and links them to the client (<see cref="PersonImporter.LinkGesToMandant"/>). The partners' accounts
    /// are imported by <see cref="GesellschafterKontenUebernahmeForm"/>.
    /// </summary>
    internal sealed class GesImportDialog : PositionedForm
    {
        private readonly string _laufwerk;
        private readonly DrariRia.Mandant _mandant;
        private readonly DrariRia.Firma _firma;

        private ListView gesLV;
        private Button uebernehmenBN;
        private Button abbrechenBN;

        public GesImportDialog(string laufwerk, DrariRia.Mandant mandant, DrariRia.Firma firma)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _laufwerk = laufwerk;
            _mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
            _firma = firma;

            int vbMdNr;
            using (ManagerPool pool = new ManagerPool(laufwerk))
                vbMdNr = pool.GetManager<MandantManager>().FindAbgleichVbMandant(mandant.Id);
            if (vbMdNr <= 0)
                return;

            foreach (StammGesellschafter ges in Vallalia.Stamm.GesellschafterManager.GetGesellschafter(laufwerk, (uint)vbMdNr))
                AddItem("Gesellschafter", ges.Adresse, ges.Vorname + " " + ges.Name, ges.AbDatum, ges.BisDatum, ges);
            foreach (StammGeschaeftsfuehrer gf in Vallalia.Stamm.GeschaeftsfuehrerManager.GetGeschaeftsfuehrer(laufwerk, (uint)vbMdNr))
                AddItem("Geschäftsführer", gf.Adresse, gf.Vorname + " " + gf.Name, gf.AbDatum, gf.BisDatum, gf);
        }

        /// <summary>Only entries with an address can be imported as a person.</summary>
        private void AddItem(string rolle, Adresse adresse, string name, DateTime ab, DateTime bis, object eintrag)
        {
            if (adresse == null)
                return;

            ListViewItem item = new ListViewItem(new[] { rolle, name, ab.Year > 1900 ? ab.ToShortDateString() : "", bis.Year > 1900 && bis.Year < 9999 ? bis.ToShortDateString() : "" });
            item.Checked = true;
            item.Tag = eintrag;
            gesLV.Items.Add(item);
        }

        private void uebernehmenBN_Click(object sender, EventArgs e)
        {
            using (PersonImporter import = new PersonImporter(_laufwerk, _firma))
            {
                AdressenList<MandantenAdresse> al = new AdressenList<MandantenAdresse>();
                foreach (ListViewItem item in gesLV.CheckedItems)
                {
                    string adresscode = item.Tag is StammGesellschafter g ? g.Adresse.Adresscode : ((StammGeschaeftsfuehrer)item.Tag).Adresse.Adresscode;
                    if (!al.TryGetAdresse(adresscode, out MandantenAdresse ma))
                    {
                        ma = import.LoadMandantenAdresse(adresscode, false);
                        if (ma == null)
                            continue;
                        // Without a type CreatePerson creates nothing: with a first name a natural person, otherwise a company.
                        if (ma.Mandantentyp != Mandantentyp.Person && ma.Mandantentyp != Mandantentyp.Unternehmen && ma.Mandantentyp != Mandantentyp.Einzelunternehmen)
                            ma.Mandantentyp = string.IsNullOrEmpty(ma.Vorname) ? Mandantentyp.Unternehmen : Mandantentyp.Person;
                        al.Add(ma);
                    }

                    if (item.Tag is StammGesellschafter ges)
                    {
                        ma.IsGesellschafter = true;
                        ma.GesEintrittsdatum = ges.AbDatum;
                        ma.GesAustrittsdatum = ges.BisDatum;
                        ma.GesStammkapital = ges.Stammkapital;
                        ma.GesellschafterIsGeloescht = ges.Geloescht;
                        ma.GesBeteiligungen.AddRange(ges.Beteiligungen);
                    }
                    else if (item.Tag is StammGeschaeftsfuehrer gf)
                    {
                        ma.IsGeschaeftsfuehrer = true;
                        ma.GeschEintrittsdatum = gf.AbDatum;
                        ma.GeschAustrittsdatum = gf.BisDatum;
                    }
                }

                if (al.Count == 0)
                    return;

                import.CreatePerson(al, true, null);
                import.LinkGesToMandant(_mandant, al, _mandant.Stammkapital, null, 0);
            }

            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            gesLV = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
            gesLV.Columns.Add("Art", 110);
            gesLV.Columns.Add("Name", 200);
            gesLV.Columns.Add("Ab", 80);
            gesLV.Columns.Add("Bis", 80);
            uebernehmenBN = new Button { Text = "Übernehmen", Width = 100 };
            abbrechenBN = new Button { Text = "Abbrechen", Width = 100, DialogResult = DialogResult.Cancel };
            uebernehmenBN.Click += uebernehmenBN_Click;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttonPanel.Controls.AddRange(new Control[] { abbrechenBN, uebernehmenBN });

            Label hinweisLB = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6), Text = "Gesellschafter und Geschäftsführer des Mandanten aus der Vorversion übernehmen:" };
            Controls.Add(gesLV);
            Controls.Add(hinweisLB);
            Controls.Add(buttonPanel);
            AcceptButton = uebernehmenBN;
            CancelButton = abbrechenBN;
            ClientSize = new Size(500, 300);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Gesellschafter und Geschäftsführer übernehmen";
        }
    }
}
