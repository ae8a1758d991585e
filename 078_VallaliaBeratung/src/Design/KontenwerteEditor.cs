/*
 * Lets a property grid edit a string value through a drop-down KontenwerteControl and passes the
 * user's choice on to the ParameterEditor base.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    class KontenwerteEditor : ParameterEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other value type skips the drop-down and reaches the base unchanged.
            if (value is string)
            {
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                using (KontenwerteControl listBox = new KontenwerteControl())
                {
                    listBox.Selected = (string)value;
                    listBox.WindowsFormsEditorService = edSvc;
                    edSvc.DropDownControl(listBox);
                    // DropDownControl blocks until the drop-down closes, so Selected holds the
                    // final choice here.
                    value = listBox.Selected;
                }
            }
            return base.EditValue(context, provider, value);
        }

    }
}
