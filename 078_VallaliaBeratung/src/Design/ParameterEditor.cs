using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Base of the editors of placeholder parameters in the property grid. Each editor overrides
    /// EditValue (a drop-down list or a dialog through the editor service) and hands the value it
    /// ends with to this base, which returns it. The grid shows a button that opens the editor;
    /// a dialog opened through the service works from it as a drop-down does.
    /// </summary>
    public class ParameterEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return value;
        }
    }
}
