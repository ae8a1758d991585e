/*
 * Drop-down editor for a decimal array on a BausteinEditableBase instance. It shows a
 * FinanzamtNummernControl preselected with the current array and passes the array chosen there to
 * the base editor. Other values pass through unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Vallalia.Beratung.Editable;

namespace Vallalia.Beratung.Design
{
	internal class FinanzamtNummerEditor : ParameterEditor
	{


		/// <summary>
		/// Steuerelement fuer das Editieren des Parameterwerts
		/// </summary>
		private FinanzamtNummernControl control;


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Decimal[] && context.Instance is BausteinEditableBase)
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));

				//FinanzamtControl erstellen
				if (control == null)
					control = new FinanzamtNummernControl(((BausteinEditableBase)context.Instance).VallaliaLw);

				//editorService anzeigen lassen
				control.Selected = (decimal[])value;
				control.WindowsFormsEditorService = editorService;
				editorService.DropDownControl(control);

				// The choice is only returned, not written through the property descriptor. The
				// control is built once per editor and kept even if VallaliaLw changes.
				value = control.Selected;
			}

			//Weiter
			return base.EditValue(context, provider, value);
		}
	}
}
