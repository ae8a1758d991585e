/*
 * Offers a property-grid editor that lets the user pick a BeratungsManager table for a
 * BausteinEditableBMTabelle. It also offers a static helper that turns a table chosen in the same
 * dialog into a text block string. The table's origin is stored as a single decimal: -1 for
 * Hmdarchiv, 0 for Archiv, and a positive Mandant number for a Mandant table. EditValue decodes
 * this number to preselect the dialog, and GetSource encodes the selection back into it. When the
 * BM licence is missing, the editor returns early without opening the dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Vallalia.Beratung.Editable;
using System.Windows.Forms;
using Vallalia.Beratung.Wrapper;

namespace Vallalia.Beratung.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BMTabelleSelectEditor : ParameterEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Mandant number of the current origin; written back when a Mandant table is selected.
            uint mand = 0;
            if (context.Instance is BausteinEditableBMTabelle)
            {
                BausteinEditableBMTabelle bms = context.Instance as BausteinEditableBMTabelle;
                // The licence is checked only when the Kuerzel object is a
                // BausteinKuerzelBMTabelle; any other object goes straight on to the dialog.
                if (bms.Kuerzel.Objekt is BausteinKuerzelBMTabelle &&
                    !(bms.Kuerzel.Objekt as BausteinKuerzelBMTabelle).HasBMLizenz(bms.VallaliaLw))
                {
                    MessageBox.Show("Keine BeratungsManager Lizenz gefunden!",
                        "Lizenzprüfung", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return base.EditValue(context, provider, value);
                }

                // Table number 0 and Archiv are the defaults when no table is set, that is, when
                // BMTabelle is zero or below.
                uint tabNr = 0;
                BMTabelleSource source = BMTabelleSource.Archiv;

                if (bms.BMTabelle > 0)
                {
                    tabNr = (uint)bms.BMTabelle;
                    // Decodes the origin. Example: 17 selects Mandant with mand = 17, -1 selects
                    // Hmdarchiv and 0 selects Archiv. Any negative value other than -1 throws.
                    if (bms.BMTabelleHerkunft == -1)
                        source = BMTabelleSource.Hmdarchiv;
                    else if (bms.BMTabelleHerkunft == 0)
                        source = BMTabelleSource.Archiv;
                    else if (bms.BMTabelleHerkunft > 0)
                    {   
                        source = BMTabelleSource.Mandant;
                        mand = (uint)bms.BMTabelleHerkunft;
                    }
                    else
                        throw new ArgumentException("Unbekannte Tabellenherkunft!");
                }
                
       
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                using (BMTabelleSelectForm form = new BMTabelleSelectForm(bms.VallaliaLw, tabNr, source, false))
                {
                    if (service.ShowDialog(form) == DialogResult.OK)
                    {
                        TabelleSimple tab = form.SelectedTabelle;
                        // OK with no table selected resets the table number to 0 and the origin to
                        // 0.
                        if (tab == null)
                        {
                            value = 0m;
                            bms.BMTabelleHerkunft = 0;
                        }
                        else
                        {
                            value = (decimal)tab.Nummer;
                            // mand keeps the Mandant of the previously stored origin. Example: a
                            // stored origin of 17 and a new Mandant table give 17 again. If the
                            // stored origin was not a Mandant, mand is 0 and a Mandant selection
                            // is stored as 0.
                            bms.BMTabelleHerkunft = GetSource(tab.Herkunft, mand);
                        }
                    }
                }
            }
            // When the dialog is cancelled, or the instance is of another type, value reaches the
            // base editor unchanged.
            return base.EditValue(context, provider, value);
        }

        public override bool IsDropDownResizable
        {
            get
        {
            return false;
        }
        }


        /// <summary>
        /// Encodes a source as the stored origin decimal. Any source not listed maps to 0, the same
        /// as Archiv.
        /// </summary>
        private static decimal GetSource(BMTabelleSource source, uint mand)
        {
            switch (source)
            {
                case BMTabelleSource.Hmdarchiv:
                    return -1;
                case BMTabelleSource.Archiv:
                    return 0;
                case BMTabelleSource.Mandant:
                    return mand;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Opens the dialog with no table preselected and the Archiv source. Returns true with the
        /// text block string only when the user confirms with a table selected; otherwise it
        /// returns false and sets baustein to null. An empty laufwerk throws ArgumentException.
        /// </summary>
        public static bool ShowSelectionDialog(IWin32Window owner, string laufwerk, long mandantId, out string baustein)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            using (BMTabelleSelectForm form = new BMTabelleSelectForm(laufwerk, 0u, BMTabelleSource.Archiv, true))
            {
                if (form.ShowDialog(owner) == DialogResult.OK && form.SelectedTabelle != null)
                {
                    BausteinEditableBMTabelle bms = new BausteinEditableBMTabelle(
                        new Bausteintext(TextTyp.Editierbar, new BausteinKuerzelBMTabelle(BausteinKuerzelTyp.SonstBmTabelle)), laufwerk);
                    bms.BMTabelle = (decimal)form.SelectedTabelle.Nummer;
                    // A Mandant of 0 is passed here, so a Mandant table picked through this helper
                    // is stored with origin 0.
                    bms.BMTabelleHerkunft = GetSource(form.SelectedTabelle.Herkunft, 0);
                     
                    baustein = bms.GetBausteinString();
                    return true;
                }
            }
            baustein = null;
            return false;
        }
    }
}
