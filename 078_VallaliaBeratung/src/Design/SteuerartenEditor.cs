/*
 * A property-grid drop-down editor for string-array values: it shows a SteuerArtenControl preset
 * with the current array and hands the control's resulting selection to the base ParameterEditor.
 * Any other value type goes straight to the base editor.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;



namespace Vallalia.Beratung.Design
{
	class SteuerartenEditor : ParameterEditor
	{
		
		#region Override Methods from UITypeEditor

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is string[])
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				using (SteuerArtenControl ctl = new SteuerArtenControl())
				{
					ctl.Selected = value as string[];
					ctl.WindowsFormsEditorService = editorService;
					// DropDownControl blocks until the drop-down closes, so Selected read
					// afterwards holds the user's final choice.
					editorService.DropDownControl(ctl);
					value = ctl.Selected;
				}
			}	
			return base.EditValue(context, provider, value);
		}
		#endregion
	}
}
