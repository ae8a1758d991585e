/*
 * Provides a drop-down editor for decimal parameters that are picked as a Bescheid line. The kind
 * of Bescheid is looked up from the edited block's VallaliaLw and its Kuerzel object type. The
 * choice is read back after the drop-down closes, and the result then goes on to the base editor.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using System.Windows.Forms.Design;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Beratung.Editable;
using System.Windows.Forms;

namespace Vallalia.Beratung.Design
{
    internal class BescheidZeilenEditor : ParameterEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editable = context.Instance as BausteinEditableBase;
            // Any value that is not a decimal, or a context that is not a BausteinEditableBase,
            // reaches the base editor unchanged.
            if (value is decimal && editable != null)
            {
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                var bescheim = BausteinKuerzelBescheide.GetBescheidTyp(editable.VallaliaLw, editable.Kuerzel.Objekt.Typ);
                using (var editor = new BescheidZeilenControl(bescheim))
                {
                    editor.Selected = (decimal)value;
                    editor.WindowsFormsEditorService = svc;
                    // DropDownControl blocks until the drop-down closes, so Selected holds the
                    // user's final pick on the next line.
                    svc.DropDownControl(editor);
                    value = editor.Selected;
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
