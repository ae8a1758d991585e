/*
 * Enum editor for the property grid. EditValue builds the list of selectable values, shows it in a
 * DescriptiveEnumControl drop-down and returns the picked value. By default the list holds every
 * value of the current value's enum type. A subclass narrows it by overriding
 * GetStandardEnumValuesSupported to return true and GetStandardEnumValues to supply the set.
 * EnumDescriptionValuePair pairs an enum value with its display text.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Vallalia.Beratung.Design
{
	public class DescriptiveEnumUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			//Service
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
			List<Enum> list = new List<Enum>();

			//Liste mit Enum-Werten erstellen
			if (GetStandardEnumValuesSupported(context))
				list = new List<Enum>(GetStandardEnumValues(context));
			else
			{
				// Value must be a non-null enum here, because its runtime type supplies the full
				// value list.
				foreach (Enum enumValue in Enum.GetValues(value.GetType()))
					list.Add(enumValue);
			}

			// The control is created for each edit and disposed once the drop-down has closed.
			using(DescriptiveEnumControl control = new DescriptiveEnumControl((Enum)value, list, editorService))
			{
				editorService.DropDownControl(control);
                value = control.SelectedValue;
			}

			return base.EditValue (context, provider, value);
		}


		protected virtual IEnumerable<Enum> GetStandardEnumValues(ITypeDescriptorContext context)
		{
			// Only called when GetStandardEnumValuesSupported returns true, so an override of one
			// needs the other: a null here would make the List constructor throw.
			return null;
		}

		protected virtual bool GetStandardEnumValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool IsDropDownResizable
		{
			get { return false; }
		}
	}

	/// <summary>
	/// Daten fuer die Auswahl in der Box
	/// </summary>
	/// <remarks>
	/// Die Bezeichnung wird erstellt aus den DescriptionAttribute der
	/// Enums oder dem Wert selbst
	/// </remarks>
	struct EnumDescriptionValuePair
	{
		private readonly Enum enumValue;
		private readonly string bezeichnung;

        public EnumDescriptionValuePair(Enum enumValue, string bezeichnung)
        {
            this.enumValue = enumValue;
            this.bezeichnung = bezeichnung;
        }

        public Enum EnumValue
        {
            get { return this.enumValue; }
        }
        public string Bezeichnung
        {
            get { return this.bezeichnung; }
        }
    }
}
