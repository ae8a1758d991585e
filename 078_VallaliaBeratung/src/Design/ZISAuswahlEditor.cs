/*
 * Lets a property grid edit a ZIS string on a BausteinEditableBase: the string's ids preselect
 * entries in ZISAuswahlForm, and on OK the formatted selection replaces the value before it goes
 * to the base editor.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
	internal class ZISAuswahlEditor : ParameterEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is string && context.Instance is Editable.BausteinEditableBase)
			{
				Editable.BausteinEditableBase be = (Editable.BausteinEditableBase)context.Instance;
				IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				using (ZISAuswahlForm form = new ZISAuswahlForm(be.VallaliaLw, BausteinKuerzelAdresse.GetZISWerteIds((string)value)))
					if (svc.ShowDialog(form) == System.Windows.Forms.DialogResult.OK) value = BausteinKuerzelAdresse.GetZISWerteFormatted(form.Selected);
			}
			// On cancel, or when the value is not a string, the original value is passed on
			// unchanged.
			return base.EditValue(context, provider, value);
		}
	}
}
