/*
 * Edits a building block's link text in a property grid: the text opens in VerknuepfungForm, built
 * from the block's Lw, collection and object type, and an OK result replaces it before
 * ParameterEditor handles it.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Editor zur Bearbeitung von Verknpfungstexten. Ruft die Verknpfungsformu auf, die zum Parameter
    /// (BMParameter.Beschreibung) passt.
    /// </summary>
    public class VerknuepfungEditor : ParameterEditor
    {
        public override object EditValue(ITypeDescriptorContext context,
          IServiceProvider provider, object value)
        {
            // Only a string value on a BausteinEditableBase opens the dialog; anything else goes
            // unchanged to the base editor.
            if (value is string &&
              context.Instance is Beratung.Editable.BausteinEditableBase)
            {
                Editable.BausteinEditableBase lBaustein =
                   (Editable.BausteinEditableBase)context.Instance;
                IWindowsFormsEditorService edSvc =
                   (IWindowsFormsEditorService)provider.GetService
                   (typeof(IWindowsFormsEditorService));

                using (VerknuepfungForm frmVernk =
                   new VerknuepfungForm(
                      lBaustein.VallaliaLw, lBaustein.Kuerzel.Objekt.Collection,
                      (string)value,
                      lBaustein.Kuerzel.Objekt.Typ))
                {
                    // Any result other than OK keeps the original text.
                    if (edSvc.ShowDialog(frmVernk) == System.Windows.Forms.DialogResult.OK)
                    {
                        value = frmVernk.Vernkuepfung;
                    }
                }
            }
            // Reached in every case, with either the edited or the original value.
            return base.EditValue(context, provider, value);
        }
    }
}
