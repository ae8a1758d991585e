/*
 * Two property-grid helpers for a table-definition string on a BausteinEditableBase instance.
 * TabellenConverter displays the string as a column count by parsing it into the instance's
 * TabellenDefinition. TabellenEditor opens TabellenForm as a modal dialog and replaces the string
 * with the form's layout. Both fall back to base behaviour for other values or instances.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Globalization;
using System.ComponentModel;
using Vallalia.Beratung.Editable;

namespace Vallalia.Beratung.Design
{
	public class TabellenConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is string && context.Instance is BausteinEditableBase)
			{
				BausteinEditableBase bst = (BausteinEditableBase)context.Instance;
				Tabellarisch.TabellenDefinition def = bst.GetTabellenDefinition();
				// Init parses the string as TextTyp.Normal, filling Spalten; a definition yielding
				// 3 columns shows "3 Spalten festgelegt.", while no columns shows an empty cell.
				def.Init(TextTyp.Normal, (string) value);
				if (def.Spalten.Count > 0)
					return string.Format("{0} Spalten festgelegt.", def.Spalten.Count);
				else
					return string.Empty;
			}
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Marks any standard values as the only permitted entries.
			return true;
		}
	}

	public class TabellenEditor : ParameterEditor
	{
		#region Override Methods from UITypeEditor

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is string && context.Instance is BausteinEditableBase)
			{
				BausteinEditableBase bst = (BausteinEditableBase)context.Instance;
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				using (TabellenForm ctl = new TabellenForm(bst.Kuerzel.TextTyp, value as string, bst))
				{
					// Only an OK result replaces the value; cancelling passes the original string
					// on to the base editor.
					if (editorService.ShowDialog(ctl) == System.Windows.Forms.DialogResult.OK)
					{
						value = ctl.GetTabellenAufbau();

					}
				}
			}
			return base.EditValue(context, provider, value);		
		}

		#endregion
	}
}
