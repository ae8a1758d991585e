/*
 * Copies a shareholder's account assignments from vbGesellschafter into psqlGesellschafter,
 * turning each semicolon-separated account number into the number of the matching Sachkonto.
 * OnShown loads the shareholder by drive, client number and address code unless InitGesellschafter
 * already set it, and binds its account strings to the read-only text boxes. It then reads the
 * client's Kontenrahmen, makes sure the client's Sachkonten exist, loads them and ticks the box of
 * every category that has accounts. The OK button writes only the ticked categories into
 * psqlGesellschafter and sets DialogResult to OK; the cancel button leaves the target untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Connector.C1;
using Vallalia.Stamm;
using stamm = Vallalia.Stamm;
using Vallalia.Rechnungswesen;
using rs = Vallalia.Rechnungswesen;
using Vallalia.Common;

namespace DrariRia.Import
{
    internal partial class GesellschafterKontenUebernahmeForm : Form
    {
        private readonly string laufwerk;
        private readonly long mdId;
        private readonly int mdnr;
        private readonly string adresscode;
        /// <summary>
        /// Source shareholder; it stays null until OnShown looks it up or InitGesellschafter sets
        /// it, and a preset value makes OnShown skip the lookup.
        /// </summary>
        private stamm.Gesellschafter vbGesellschafter;
        /// <summary>
        /// Set in OnShown from the client's Kontenrahmen; GetIndizes needs it to search the chart,
        /// so OK must not run before OnShown.
        /// </summary>
        private int kontenplanNrOld;
        /// <summary>
        /// Target object passed in by the caller and changed in place, so the caller reads the
        /// results from its own reference after the dialog closes.
        /// </summary>
        private readonly Gesellschafter psqlGesellschafter;
        /// <summary>
        /// Loaded in OnShown unless InitGesellschafter already supplied it.
        /// </summary>
        private rs.Sachkonten sachkonten;

        /// <summary>
        /// Initiiert die Gesellschafter Kontenübernahme Form.
        /// </summary>
        public GesellschafterKontenUebernahmeForm(string laufwerk, Gesellschafter psqlGesellschafter, long mdId, int mdnr, string adresscode)
        {
            // Must run first, because CreateBindings uses the binding source and text boxes that
            // this call creates.
            InitializeComponent();

            this.BackColor = VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.psqlGesellschafter = psqlGesellschafter;
            this.mdId = mdId;
            this.mdnr = mdnr;
            this.adresscode = adresscode;

            // The bindings are built against the type only; OnShown later swaps in the real
            // object.
            CreateBindings();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // A shareholder preset through InitGesellschafter skips the lookup.
            if (vbGesellschafter == null)
            {
                GesellschafterCollection gesellschafterCol = stamm.GesellschafterManager.GetGesellschafter(laufwerk, (uint)mdnr, adresscode);

                // Exactly one match is required; zero or several matches both show the not-found
                // message and abort.
                if (gesellschafterCol.Count == 1)
                {
                    vbGesellschafter = gesellschafterCol[0];
                }
                else
                {                  
                    MessageBox.Show(string.Format("Es wurde kein Gesellschafter mit dem Adresscode {0} zu der Mandantennummer {1} gefunden.", adresscode, mdnr), "Gesellschafter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Setting DialogResult closes the dialog, and the return skips the account
                    // loading and PreSelect, which would fail on a null shareholder.
                    this.DialogResult = DialogResult.Abort;
                    return;
                }
            }

            // Replacing the type with the instance fills the bound text boxes with the
            // shareholder's account strings.
            vbGesellschafterBindingSource.DataSource = vbGesellschafter;

            stamm.Mandant mandant = MandantenManager.GetMandant(laufwerk, (uint)mdnr);
            // Stored as an int because GetIndizes passes it as the plan number to FindKontoByPlan.
            kontenplanNrOld = (int)mandant.Rechnungswesen.Kontenrahmen;
            
            if (sachkonten == null)
            {
                using (SachkontenManager sachkontenMgr = new SachkontenManager(laufwerk))
                {
                    // With no accounts stored for mdId they are imported; otherwise a reimport
                    // runs only when ReImportSachkontenPossible reports a type other than None.
                    // Both paths then load the accounts and their assignments.
                    if (!sachkontenMgr.ExistsSachkontenMandant(mdId))
                        sachkontenMgr.ImportSachkontenMandant(mdId);
                    else
                    {
                        //Gebe es vbseitig nuranlag oder skr04erweitert?
                        SachkontenManager.ReImportPossibleTypes reImportPossibleType;
                        if ((reImportPossibleType = sachkontenMgr.ReImportSachkontenPossible(mdId)) != SachkontenManager.ReImportPossibleTypes.None)
                            sachkontenMgr.ReImportSachkonten(mdId, reImportPossibleType);
                    }

                    sachkonten = sachkontenMgr.LoadSachkontenMandant(mdId);
                    sachkontenMgr.LoadKontenzuordnungen(sachkonten);
                }
            }

            // Runs after binding and loading, so the boxes reflect the shareholder shown.
            PreSelect();
        }

        private void PreSelect()
        {
            // Boxes are only ever ticked here, never cleared, so a category without accounts keeps
            // whatever state it already had.
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenEinlagen))
            {
                einlagenCb.Checked = true;
            }
           
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenEntnahmen))
            {                
                entnahmenCb.Checked = true;
            }


            // The Beteiligung box is tied to the KontenVorabgewinn field, matching the binding of
            // beteiligungTxt.
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenVorabgewinn))
            {
                beteiligungCb.Checked = true;
            }           
           
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenFestkapital))
            {                
                festkapitalCb.Checked = true;
            }

            if (!string.IsNullOrEmpty(vbGesellschafter.KontenSBAusgaben))
            {                
                sbAusgabenCb.Checked = true;
            }            
           
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenSBEinnahmen))
            {               
                sbEinnahmenCb.Checked = true;
            }
           
            if (!string.IsNullOrEmpty(vbGesellschafter.KontenVariablesKapital))
            {              
                variablesKapitalCb.Checked = true;
            }
        }

        /// <summary>
        /// Initialisiert den Gesellschafter. Wird für den Testfall gebraucht.
        /// </summary>
        internal void InitGesellschafter(stamm.Gesellschafter vbGesellschafter, Sachkonten sachkonten)
        {
            // Must be called before the form is shown to take effect; OnShown still reads the
            // Kontenrahmen from the client.
            this.vbGesellschafter = vbGesellschafter;
            this.sachkonten = sachkonten;
        }
        #region Auditor InitializeComponent

        /// <summary>
        /// Der Eingangspunkt für Binding-Erzeugungen
        /// </summary>
        private void CreateBindings()
        {
            // Giving the type first lets the bindings resolve the property names before any
            // instance exists.
            vbGesellschafterBindingSource.DataSource = typeof(Vallalia.Stamm.Gesellschafter);

            vbGesellschafterBindingSource.BeginInit();            
            // The text boxes are read-only, so these bindings in practice only display values.
            this.einlagenTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenEinlagen", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.entnahmenTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenEntnahmen", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.festkapitalTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenFestkapital", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.datenKontoSonderbetriebsausgabenTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenSBAusgaben", false,
                DataSourceUpdateMode.OnPropertyChanged);

            this.datenKontoSonderbetriebseinnahmenTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenSBEinnahmen", false,
                DataSourceUpdateMode.OnPropertyChanged);
          
            this.variablesKapitalTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenVariablesKapital", false,
                DataSourceUpdateMode.OnPropertyChanged);
           
            this.beteiligungTxt.DataBindings.Add("Text", this.vbGesellschafterBindingSource, "KontenVorabgewinn", false,
               DataSourceUpdateMode.OnPropertyChanged);
            
            this.vbGesellschafterBindingSource.EndInit();
        }
        #endregion InitializeComponent Created by Auditor

        private void okBn_Click(object sender, EventArgs e)
        {
            // okBn has no DialogResult in the designer, so the dialog closes only because
            // SetCheckedKontenindizes sets one.
            SetCheckedKontenindizes();
        }

        /// <summary>
        /// Setzt die markierten Konteninformationen
        /// </summary>
        private void SetCheckedKontenindizes()
        {
            // An unticked category leaves the matching property of psqlGesellschafter unchanged.
            if (beteiligungCb.Checked)
            {
                psqlGesellschafter.KontenIndizesBeteiligung = GetIndizes(vbGesellschafter.KontenVorabgewinn);                
            }

            if (einlagenCb.Checked)
            {
                psqlGesellschafter.KontenIndizesEinlagen = GetIndizes(vbGesellschafter.KontenEinlagen);                
            }

            if (entnahmenCb.Checked)
            {
                psqlGesellschafter.KontenIndizesEntnahmen = GetIndizes(vbGesellschafter.KontenEntnahmen);
            }

            if (festkapitalCb.Checked)
            {
                psqlGesellschafter.KontenIndizesFestkapital = GetIndizes(vbGesellschafter.KontenFestkapital);                
            }

            if (sbAusgabenCb.Checked)
            {
                psqlGesellschafter.KontenIndizesSonderbetriebsausgaben = GetIndizes(vbGesellschafter.KontenSBAusgaben);                
            }

            if (sbEinnahmenCb.Checked)
            {
                psqlGesellschafter.KontenIndizesSonderbetriebseinnahmen = GetIndizes(vbGesellschafter.KontenSBEinnahmen);
            }

            if (variablesKapitalCb.Checked)
            {
                psqlGesellschafter.KontenIndizesVariablesKapital = GetIndizes(vbGesellschafter.KontenVariablesKapital);
            }

            // Aus unerfindlichenen Gründen wurde der DialogResult des Buttons nicht gesetzt.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Splits the list on ';', parses each piece as an int and looks it up in sachkonten under
        /// kontenplanNrOld. The Nummer of each account found is added to the result in input order.
        /// Pieces that do not parse, or that match no account, are dropped without notice.
        /// </summary>
        private string GetIndizes(string ktos)
        {
            string value = string.Empty;

            if (!string.IsNullOrEmpty(ktos))
            {
                foreach (string kto in ktos.Split(';'))
                {
                    int intKto = 0;
                    // int.TryParse accepts surrounding whitespace and leading zeros. For example,
                    // " 01800" parses to 1800 and is looked up as "1800".
                    if (int.TryParse(kto, out intKto))
                    {
                        Sachkonto sachkonto = sachkonten.FindKontoByPlan(kontenplanNrOld, intKto.ToString());
                        if (sachkonto != null)
                        {
                            // The first account found starts the result; each later one is
                            // appended through PrependText("; ").
                            if (string.IsNullOrEmpty(value))
                            {
                                value = sachkonto.Nummer.ToString();
                            }
                            else
                            {
                                value += sachkonto.Nummer.ToString().PrependText("; ");
                            }
                        }
                    }
                }
            }
            // Returns an empty string for null or empty input, or when nothing matched; a ticked
            // category then receives that empty string.
            return value;
        }
    }
}
