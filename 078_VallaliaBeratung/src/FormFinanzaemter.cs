/*
 * A dialog for choosing either tax offices or tax types, limited to the entries the client at
 * bausteinAdresse is linked to through baustein.GetFinanzaemterMandant. OnShown binds the combo
 * box to the enum values. Each change of selection fills the multi-select list from a cached list
 * that is built the first time that kind is chosen. After OK, whichever of SelectedFinanzamt or
 * SelectedSteuerart matches the active kind returns the chosen keys, and the other returns an
 * empty array. Exceptions raised while filling the list are shown through ExceptionHandler.
 */
using System;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Beratung.Objects;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    internal partial class FormFinanzaemter : PositionedForm
    {
        /// <summary>
        /// Supplied by the caller and used only to filter the lists in artCb_SelectedValueChanged.
        /// </summary>
        private readonly Baustein baustein;
        private readonly BausteinAdresse bausteinAdresse;
        private readonly BausteinFinanzaemter finanzaemter;

        /// <summary>
        /// Caches that stay null until their kind is first selected, then are reused for the
        /// lifetime of the dialog.
        /// </summary>
        private List<BausteinFinanzamt> mandFinanzaemter;
        private List<SteuerArtCollection.SteuerArt> mandSteuerarten;
        
        public FormFinanzaemter(Baustein baustein, BausteinAdresse bausteinAdresse, BausteinFinanzaemter finanzaemter)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont; 
            // Enter triggers okBn and Escape triggers abbrBn.
            this.AcceptButton = okBn;
            this.CancelButton = abbrBn;

            this.baustein = baustein;
            this.bausteinAdresse = bausteinAdresse;
            this.finanzaemter = finanzaemter;
        }

        internal enum SelectedFinTyps : byte
        {
            Finanzamt, 
            Steuerart
        }

        public SelectedFinTyps SelectedTyp
        {
            // Depends on artCb being bound to the SelectedFinTyps values in OnShown.
            get { return (SelectedFinTyps)artCb.SelectedValue; }
        }

        public string[] SelectedSteuerart
        {
            get 
            {
                // Returns an empty array, not null, when tax offices are the active kind.
                if (SelectedTyp != SelectedFinTyps.Steuerart)
                    return new string[0];

                List<string> ret = new List<string>();
                for (int i = 0; i < listBox.SelectedItems.Count; i++)
                    ret.Add(((SteuerArtCollection.SteuerArt)listBox.SelectedItems[i]).Kuerzel);
                return ret.ToArray();
            }
        }

        public decimal[] SelectedFinanzamt
        {
            get
            {
                if (SelectedTyp != SelectedFinTyps.Finanzamt)
                    return new decimal[0];                
 
                List<decimal> ret = new List<decimal>();
                for (int i = 0; i < listBox.SelectedItems.Count; i++)
                    ret.Add(((BausteinFinanzamt)listBox.SelectedItems[i]).Nummer);
                return ret.ToArray();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Binding here selects the first enum value, Finanzamt, and raises
            // SelectedValueChanged, which fills the list for the first time.
            artCb.DataSource = Enum.GetValues(typeof(SelectedFinTyps));
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            // Closes without setting DialogResult, so a modal caller gets Cancel.
            this.Close();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // The caller should check for OK before reading the Selected properties.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void artCb_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.SelectedTyp == SelectedFinTyps.Steuerart)
                {
                    if (mandSteuerarten == null)
                    {
                        List<SteuerArtCollection.SteuerArt> arten = new List<SteuerArtCollection.SteuerArt>();
                        // Keeps the order of SteuerArtCollection, and the break adds each tax type
                        // at most once even when several of the client's offices share it.
                        // GetFinanzaemterMandant is called again for every tax type.
                        foreach (SteuerArtCollection.SteuerArt col in new SteuerArtCollection())
                        {
                            foreach (BausteinPersonFinanzamt pf in baustein.GetFinanzaemterMandant(bausteinAdresse))
                            {
                                if (col.Art == pf.SteuerArt)
                                {
                                    arten.Add(col);
                                    break;
                                }
                            }
                        }
                        mandSteuerarten = arten;
                    }
                    listBox.DataSource = mandSteuerarten;
                    listBox.DisplayMember = "Bezeichnung";
                    listBox.ValueMember = "Kuerzel";
                }
                else if (this.SelectedTyp == SelectedFinTyps.Finanzamt)
                {
                    if (mandFinanzaemter == null)
                    {
                        List<BausteinFinanzamt> aemter = new List<BausteinFinanzamt>();
                        // Applies the same filter to the offices passed in, matching on office
                        // number instead of tax type.
                        foreach (BausteinFinanzamt fin in finanzaemter)
                        {
                            foreach (BausteinPersonFinanzamt pf in baustein.GetFinanzaemterMandant(bausteinAdresse))
                            {
                                if (fin.Nummer == pf.FinanzamtsNummer)
                                {
                                    aemter.Add(fin);
                                    break;
                                }
                            }
                        }
                        mandFinanzaemter = aemter;
                    }
                    listBox.DataSource = mandFinanzaemter;
                    listBox.DisplayMember = "Name";
                    listBox.ValueMember = "Nummer";
                }

            }
            catch (Exception ex)
            {
                // If loading fails, the error is shown and the list keeps its previous contents.
                ExceptionHandler.Show(this, ex);                
            }
        }
    }
}
