using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
	/// <summary>
	/// Zugrunde gelegte Konten im Bausteindesigner
	/// </summary>
	/// <remarks>
	/// In dieser Spezialanzeige werden zwei Werte verwendet. 
	/// Zugrunde gelegte Konten sind: einzelnes Konto, Kontenbereich, Kontenart sowie Finanzamtkonten-Gruppe
	/// Zunaechst unterscheidet die sprechende Text-Auswahl im ersten Value
	/// je nach Auswahl wird der ausgewaehlte Wert im zweiten Value in den Converter gestellt. Dort wird der Value
	/// validiert.
	/// </remarks>
	internal class KontenDefinitionEditor: ParameterEditor
	{
		/// <summary>
		/// Codierung
		/// </summary>
		public interface IKontenDefinition
		{
			/// <summary>
			/// zugrunde liegendes Konto
			/// </summary>
			string KontenDefinition { get; set; }

			/// <summary>
			/// Finden des Konto pruefen
			/// </summary>
			string ParaKontenFindung { get; set; }
		}

		private KontenDefinitionControl control;

		/// <summary>
		/// Zeichnet einen Wert ab dem anderer Wert eingesetzt wird
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The editor only acts when the component itself implements IKontenDefinition, such as
			// the expand definition object.
			if (value is string && context.Instance is IKontenDefinition)
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));

				//Kontodefinitions-Control, sofern nicht vorhanden
				if (control == null)
					control = new KontenDefinitionControl();

				//editorService anzeigen lassen
				control.WindowsFormsEditorService = editorService;

				// The property name selects which value pair in the instance is read and written.
				string name = context.PropertyDescriptor.Name;
				//Werte einstellen
				if (KontenDefinitionControl.GetKontenFindungValue((IKontenDefinition) context.Instance, name)==null)
				{
					// A missing Kontenfindung value is first set to the default so that the
					// control never starts with null.
					KontenDefinitionControl.SetKontenFindungValue((IKontenDefinition)context.Instance, name, KontenDefinitionControl.defaultString);
				}
				control.Selected = KontenDefinitionControl.GetKontenFindungValue((IKontenDefinition)context.Instance, name);

				editorService.DropDownControl(control);

				// The chosen Kontenfindung is stored before reading the definition, because
				// changing it clears KontenDefinition in ExpandKontenFindungDefinition.
				KontenDefinitionControl.SetKontenFindungValue((IKontenDefinition)context.Instance, name, control.Selected);

				value = KontenDefinitionControl.GetKontenDefinitionValue((IKontenDefinition) context.Instance, name);
			}

			return base.EditValue(context, provider, value);
		}
	}
}
