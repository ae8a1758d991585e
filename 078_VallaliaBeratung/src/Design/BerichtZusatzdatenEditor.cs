/*
 * Drop-down property-grid editor for a decimal value on a BausteinEditableBase instance. It shows
 * a BerichtZusatzdatenControl preselected with the current value, writes the chosen value back
 * through the property descriptor and passes it on to the base editor. Any other value type or
 * instance goes straight to the base editor unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Vallalia.Beratung.Editable;

namespace Vallalia.Beratung.Design
{
	internal class BerichtZusatzdatenEditor : ParameterEditor
	{

		private BerichtZusatzdatenControl control;
		/// <summary>
		/// Holds the VallaliaLw the cached control was built with; the static Equals used for the
		/// check counts two nulls as equal.
		/// </summary>
		private object controlLw;


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Decimal
                    && context.Instance is BausteinEditableBase)
			{
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                BausteinEditableBase baustein = (BausteinEditableBase)context.Instance;

				
                // The control is built per editor instance and reused as long as the
                // VallaliaLw of the edited instance stays the same.
                if (control == null || !Equals(controlLw, baustein.VallaliaLw))
				{
					controlLw = baustein.VallaliaLw;
					control = new BerichtZusatzdatenControl(((BausteinEditableBase)context.Instance).VallaliaLw );
				}

				control.Selected = (decimal) value;
				control.WindowsFormsEditorService = editorService;

				// DropDownControl returns only after the drop-down closes, so control.Selected
				// read afterwards holds the user's choice.
				editorService.DropDownControl(control);

				// The choice is written to the instance through the descriptor here and also
				// returned below.
				context.PropertyDescriptor.SetValue(context.Instance, control.Selected);
				value =  control.Selected;
			}

			return base.EditValue(context, provider, value);
		}
	}
}
