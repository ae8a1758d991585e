/*
 * Offers a property-grid editor that lets the user pick an evaluation report for a
 * BausteinEditableAuswertung. It also offers a static helper that builds a text block string from
 * a report chosen in the same dialog. Both open AuswertungSelectForm. The editor preselects the
 * report GUID already stored and writes the chosen report's Kennung back as a string. The helper
 * starts with no preselection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Vallalia.Beratung.Editable;
using System.Windows.Forms;
using Vallalia.Beratung.Wrapper.Auswertungen;

namespace Vallalia.Beratung.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AuswertungSelectEditor : ParameterEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance is BausteinEditableAuswertung)
            {
                BausteinEditableAuswertung bms = context.Instance as BausteinEditableAuswertung;
                // Guid.Empty means no preselection. It stays that way when AuswertungGuid is
                // empty, and also when it cannot be parsed, because the exception from the Guid
                // constructor is swallowed.
                Guid guid = Guid.Empty;
                try
                {
                    if (!String.IsNullOrEmpty(bms.AuswertungGuid))
                        guid = new Guid(bms.AuswertungGuid);
                }
                catch {  }

                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                using (AuswertungSelectForm form = new AuswertungSelectForm(bms.VallaliaLw, guid))
                {
                    if (service.ShowDialog(form) == DialogResult.OK)
                    {
                        ReportBaseEx rep = form.SelectedReport;
                        // OK with no report selected clears the reference: value becomes an empty
                        // string and both settings strings are reset.
                        if (rep == null)
                        {
                            value = String.Empty;
                            bms.AuswertungBaseSettings = String.Empty;
                            bms.AuswertungInhSettings = String.Empty;
                        }
                        else
                        {
                            // The settings strings are reset only when a different report is
                            // chosen, so picking the same GUID again keeps them. Example: with no
                            // GUID stored, guid is Guid.Empty, so any picked report clears the
                            // settings.
                            if (guid != rep.Kennung)
                            {
                                bms.AuswertungBaseSettings = String.Empty;
                                bms.AuswertungInhSettings = String.Empty;
                            }
                            value = rep.Kennung.ToString();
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
        /// Throws ArgumentException for a null or empty laufwerk. Returns true with the text block
        /// string only when the user confirms with a report selected; otherwise it returns false
        /// and sets baustein to null.
        /// </summary>
        public static bool ShowSelectionDialog(IWin32Window owner, string laufwerk, out string baustein)
        {
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            using (AuswertungSelectForm form = new AuswertungSelectForm(laufwerk, Guid.Empty))
            {
                if (form.ShowDialog(owner) == DialogResult.OK && form.SelectedReport != null)
                {
                    BausteinEditableAuswertung bms = new BausteinEditableAuswertung(
                        new Bausteintext(TextTyp.Editierbar, new BausteinKuerzelAuswertung(BausteinKuerzelTyp.Auswertung)), laufwerk);
                    bms.AuswertungGuid = form.SelectedReport.Kennung.ToString();
                    baustein = bms.GetBausteinString();
                    return true;
                }
            }
            baustein = null;
            return false;
        }
    }

}
