/*
 * Edits the FST fields of one Gesellschafter through data binding. The constructor binds each
 * control to the Gesellschafter type. OnShown fills the selection lists, looks up a matching
 * record from the old client data, and only then attaches the actual object. Every binding uses
 * OnPropertyChanged, so edits are written into the passed object as they are made, whichever
 * button later closes the dialog. The transfer button is enabled only when the lookup finds
 * exactly one match; it opens a sub-dialog and then refreshes the bindings.
 */
using Vallalia;
using Vallalia.DALC;
using Vallalia.Stamm;
using DrariRia.Import;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static Vallalia.Common.VallaliaColorTable;

namespace DrariRia.Design
{
    partial class GesellschafterFestErkForm : Form
    {
        private readonly string laufwerk;
        private readonly Gesellschafter gesellschafter;
        private readonly Mandant mandant;
        /// <summary>
        /// Set only when the lookup finds exactly one match; fstUebernahmeBn_Click checks it for
        /// null.
        /// </summary>
        Vallalia.Stamm.Gesellschafter vbGesellschafter;
        /// <summary>
        /// Stays empty if no MandImport or AdresseToPerson record is found, and is shown in the
        /// not-found message.
        /// </summary>
        private string adresscode = string.Empty;
        /// <summary>
        /// Stays 0 when the Mandant has no MandImport record.
        /// </summary>
        private int oldMdNr;

        public GesellschafterFestErkForm(string laufwerk, Gesellschafter gesellschafter, Mandant mandant)
        {
            InitializeComponent();
            BackColor = StammBackColor;
            Font = SystemFonts.MessageBoxFont;
            this.laufwerk = laufwerk;
            this.gesellschafter = gesellschafter;
            this.mandant = mandant;
            // The designer title holds a "{0}" placeholder, which is filled with the Person value.
            Text = string.Format(Text, gesellschafter.Person);
            CreateBindings();
        }

        private void CreateBindings()
        {
            // Binding to the type lets the bindings be created before any data object exists;
            // OnShown later assigns the real instance.
            gesellschafterBindingSource.DataSource = typeof(Gesellschafter);
            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).BeginInit();

            vorlageFSTAnschreibenCb.DataBindings.Add("SelectedItem", gesellschafterBindingSource, "FSTVorlageAnschreiben", true, DataSourceUpdateMode.OnPropertyChanged);
            anteilHalbeinkuenfteCb.DataBindings.Add("SelectedItem", gesellschafterBindingSource, "FSTAnteilHalbeinkuenfte", true, DataSourceUpdateMode.OnPropertyChanged);
            anteilProzUntererbetKapGTxt.DataBindings.Add("Text", gesellschafterBindingSource, "FSTAnteilProzunterbetKapG", true, DataSourceUpdateMode.OnPropertyChanged);
            beteiligungIstNachCb.DataBindings.Add("SelectedItem", gesellschafterBindingSource, "FSTBeteiligungIstNach", true, DataSourceUpdateMode.OnPropertyChanged);
            zeichnernummerTxt.DataBindings.Add("Text", gesellschafterBindingSource, "FSTZeichennummer", true, DataSourceUpdateMode.OnPropertyChanged);
            // A null value displays as "0,00". The N2 format shows two decimals with group
            // separators in the current culture, e.g. 1234.5 as 1.234,50 under German culture.
            einlagenLtHandelsregisterTxt.DataBindings.Add("Text", gesellschafterBindingSource, "FSTEinlageLtHandelsregister", true, DataSourceUpdateMode.OnPropertyChanged, "0,00", "N2");

            // Formatting is off because Checked takes the boolean directly.
            fstBeteiligterAufgeloestCheckBox.DataBindings.Add("Checked", gesellschafterBindingSource, "FSTBeteiligterAufgeloest", false, DataSourceUpdateMode.OnPropertyChanged);
            fstAnteilBeteiligterCb.DataBindings.Add("SelectedItem", gesellschafterBindingSource, "FSTAnteilBeteiligter", true, DataSourceUpdateMode.OnPropertyChanged);

            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).EndInit();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            vorlageFSTAnschreibenCb.DataSource = GetVorlagenFiles();
            anteilHalbeinkuenfteCb.DataSource = Enum.GetValues(typeof(FSTAnteilHalbeinkuenfte));
            beteiligungIstNachCb.DataSource = Enum.GetValues(typeof(FSTBeteiligungIstNach));
            fstAnteilBeteiligterCb.DataSource = Enum.GetValues(typeof(FSTAnteilBeteiligter));
            GetVBGesellschafterData();
            // Attaching the instance pushes its current values into all bound controls.
            gesellschafterBindingSource.DataSource = gesellschafter;
        }

        private List<string> GetVorlagenFiles()
        {
            // Builds laufwerk\WINHMD\vorlagen\GesAnschreiben.
            string gesAnschreibenPath = Path.Combine(laufwerk, Path.Combine("WINHMD", Path.Combine("vorlagen", "GesAnschreiben")));
            List<string> filesList = new List<string>();
            // The leading empty entry allows "no template" and is the only entry when the folder
            // is missing.
            filesList.Add(string.Empty);
            if (Directory.Exists(gesAnschreibenPath))
            {
                foreach (string file in Directory.GetFiles(gesAnschreibenPath, "*.htv"))
                {
                    // Only the file name is kept, matching what the FSTVorlageAnschreiben binding
                    // stores.
                    filesList.Add(Path.GetFileName(file));
                }
            }
            return filesList;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void cancelBn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void fstUebernahmeBn_Click(object sender, EventArgs e)
        {
            if (vbGesellschafter != null)
            {
                using (var f = new GesellschafterFSTUebernahmeForm(laufwerk, gesellschafter, oldMdNr,adresscode))
                {
                    f.InitGesellschafter(vbGesellschafter);
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        // Rereads every bound value from gesellschafter, so changes made by the
                        // sub-dialog appear in the controls.
                        gesellschafterBindingSource.ResetBindings(false);
                    }
                }
            }
            else
            {
                MessageBox.Show($"Es wurde kein Gesellschafter mit dem Adresscode {adresscode} zu der Mandantennummer {oldMdNr} gefunden", "Gesellschafter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        private void GetVBGesellschafterData()
        {
            
            using (ManagerPool mp = new ManagerPool(laufwerk))
            using (AdresseToPersonManager adresseTP = new AdresseToPersonManager(mp))
            using (MandImportManager mandimports = new MandImportManager(mp))
            {
                // Without an import record the method returns here, leaving oldMdNr at 0 and the
                // button disabled.
                MandImport mandimport = mandimports.FindMandImport(mandant.Id, false);
                if (mandimport != null)
                {
                    oldMdNr = mandimport.OldNummer;
                }
                else
                {
                    return;
                }
                AdresseToPerson adresseP = adresseTP.FindPersonId(gesellschafter.PersonId, false);
                if (adresseP != null)
                {
                    adresscode = adresseP.Adresscode;
                }
            }

            //für die Gesellschafterübernahme
            if (oldMdNr < 1 || string.IsNullOrEmpty(adresscode))
            {
                return;
            }
            GesellschafterCollection imp = Vallalia.Stamm.GesellschafterManager.GetGesellschafter(laufwerk, (uint)oldMdNr, adresscode);
            // Zero matches, several matches or null all leave vbGesellschafter null and the button
            // disabled.
            if (imp != null && imp.Count == 1)
            {
                vbGesellschafter = imp[0];
                fstUebernahmeBn.Enabled = true;
            }
        }
    }
}
