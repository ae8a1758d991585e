/*
 * A property-grid editor for adjusting the settings of the evaluation selected on a
 * BausteinEditableAuswertung. It reads the stored evaluation GUID, loads that report through a
 * ReportManager, rebuilds a settings object from the base and inherited settings strings stored on
 * the instance, and shows it in a modal AuswertungSettingsForm. On OK the inherited settings
 * become the edited property value, while the base settings are written straight back onto the
 * instance.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Vallalia.Beratung.Editable;
using Vallalia.Beratung.Wrapper.Auswertungen;

namespace Vallalia.Beratung.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AuswertungSettingsEditor : ParameterEditor
    {
        #region ParameterEditor-Methoden

        /********************************************************************/
        /*  Für den Editor.                                                 */
        /********************************************************************/
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // For any other instance type no dialog is shown, and the incoming value goes
            // unchanged to the base editor.
            if (context.Instance is BausteinEditableAuswertung)
            {
                BausteinEditableAuswertung tObject = context.Instance as BausteinEditableAuswertung;

                Guid auswertungGuid = Guid.Empty;
                // A malformed GUID string throws in the Guid constructor. The empty catch turns
                // that into Guid.Empty, so it is handled like a missing selection below.
                try { if (!String.IsNullOrEmpty(tObject.AuswertungGuid)) auswertungGuid = new Guid(tObject.AuswertungGuid); }
                catch {}

                if (auswertungGuid == Guid.Empty)
                {
                    MessageBox.Show("Bitte zuerst eine Auswertung auswählen.", "Auswertung auswählen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return base.EditValue(context, provider, value); // liefert i.d.R. 'null' zurück.
                }

                // ReportBaseEx-Instanz holen und hoffen, dass das Objekt nicht verändert wird.
                ReportBaseEx report = null;
                ReportSettingsBase settings = null;
                using (ReportManager rm = new ReportManager(tObject.VallaliaLw))
                {
                    report = rm.LoadReport(auswertungGuid);
                    if (report == null)
                    {
                        MessageBox.Show("Die Auswertung konnte nicht geladen werden.", "Auswertung konnte nicht geladen werden", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return base.EditValue(context, provider, value);
                    }

                    // Settings-Instanz aufbereiten.
                    settings = rm.CreateSettings(report);
                    // Base settings are parsed only when present; otherwise the object stays as
                    // CreateSettings returned it. Inherited settings are parsed every time.
                    if (!String.IsNullOrEmpty(tObject.AuswertungBaseSettings)) settings.ParseBaseSettings(tObject.AuswertungBaseSettings);
                    // Wenn die InhSettings ungültig sind, ignorieren (z.B. Neuverwendung eines Baustein-Typs auf späterer Version).
                    settings.ParseInheritedSettings(tObject.AuswertungInhSettings);
                }

                // Einstellungen anzeigen und abfragen.
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                using (AuswertungSettingsForm f = new AuswertungSettingsForm(tObject.VallaliaLw, report, settings))
                {
                    // Only OK commits anything; on cancel the original value is passed on and
                    // nothing is written to the instance.
                    if (editorService.ShowDialog(f) == DialogResult.OK)
                    {
                        // Änderungen übernehmen.
                        value = settings.CreateInheritedSettings();
                        // Base settings are not returned as the value but assigned directly to the
                        // instance, so both strings change together.
                        tObject.AuswertungBaseSettings = settings.CreateBaseSettings(false, false, false);
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }

        public override bool IsDropDownResizable { get { return false; } }

        #endregion
    }
}
