using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Vallalia.ComponentModel.Design
{
    /// <summary>
    /// Bearbeitet eine <see cref="Gueltigkeit"/> im Eigenschaftenfenster: klappt ein <see cref="GueltigkeitControl"/>
    /// auf, das an die Gültigkeit gebunden ist; beim Zuklappen werden Von und Bis mit <see cref="IEditableObject.EndEdit"/>
    /// übernommen.
    /// </summary>
    internal class GueltigkeitEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var gueltigkeit = value as Gueltigkeit;
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (gueltigkeit == null || service == null)
                return value;
            using (var control = new GueltigkeitControl())
            {
                gueltigkeit.BeginEdit();
                control.Gueltigkeit = gueltigkeit;
                service.DropDownControl(control);
                control.Gueltigkeit = null;
                gueltigkeit.EndEdit();
            }
            return value;
        }
    }
}
