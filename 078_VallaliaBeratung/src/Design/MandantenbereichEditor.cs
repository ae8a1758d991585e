/*
 * Lets a property grid edit a string Mandantenbereich value of a Baustein through a drop-down
 * MandantenbereichControl. The chosen value is then returned through the ParameterEditor base.
 */
using System;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    class MandantenbereichEditor : ParameterEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            
            // Both checks are needed: a non-string value or a different instance type leaves the
            // value untouched and goes straight to the base.
            if (value is string && context.Instance is Editable.BausteinEditableBase)
            {
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                Editable.BausteinEditableBase baustein = (Editable.BausteinEditableBase)context.Instance;
                KontenFindung findung = KontenFindung.GetFindungByErkennung(baustein.ParaKontenFindung);

                using (MandantenbereichControl listBox = new MandantenbereichControl())
                {
                    listBox.Selected = (string)value;
                    listBox.WindowsFormsEditorService = edSvc;
                    edSvc.DropDownControl(listBox);
                    // Read after DropDownControl returns, once the drop-down has closed.
                    value = listBox.Selected;
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
