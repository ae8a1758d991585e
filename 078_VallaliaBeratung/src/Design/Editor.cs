/*
 * Two drop-down editors for string properties in the property grid, both based on ParameterEditor.
 * FormatEditor reads the FormatAttribute on the edited property to choose between decimal and
 * date/time formats, then shows a FormatControl. KontenDefinitionEditor works out the
 * KontenFindung of the edited account definition and opens one of four selection controls for it.
 * In both editors the current string is preselected, the string chosen in the drop-down replaces
 * it, and the result is passed on to base.EditValue.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Vallalia.Framework;
using Vallalia.Beratung.Editable;
using Vallalia.Framework.Forms;
using System.Drawing.Drawing2D;
using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Design
{
	#region FormatEditor

	/// <summary>
	/// Editor zur Auswahl eines Formatstrings
	/// </summary>
	public class FormatEditor : ParameterEditor
	{
		#region FormatAttribute

		/// <summary>
		/// Attribut zur Kennzeichnung des Formattyps der Zelle
		/// </summary>
		public class FormatAttribute : Attribute
		{
			/// <summary>
			/// Konstruktor
			/// </summary>
			/// <param name="typ">Formattyp</param>
			public FormatAttribute(FormatTyp typ)
			{
				this.typ = typ;
			}

			/// <summary>
			/// Set only in the constructor, so an attribute instance always reports the format type
			/// it was declared with.
			/// </summary>
			readonly FormatTyp typ;

			/// <summary>
			/// Formattyp
			/// </summary>
			public FormatTyp Typ
			{
				get { return typ; }
			}
		}

		#endregion

		#region FormatTyp

		/// <summary>
		/// Formattyp
		/// </summary>
		public enum FormatTyp
		{
			/// <summary>
			/// Dezimahlzahl
			/// </summary>
			Decimal,

			/// <summary>
			/// Datum/Uhrzeit
			/// </summary>
			DateTime
		}

		#endregion

		/// <summary>
		/// EditValue-Funktion
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Only string values on BausteinEditableBase instances with a known property
			// descriptor are edited here; any other value reaches the base editor unchanged.
			if (value is string && context.Instance is BausteinEditableBase && context.PropertyDescriptor != null)
			{
				// The attribute on the property decides which format family is offered; a property
				// without FormatAttribute gets no drop-down.
				FormatAttribute fa = context.PropertyDescriptor.Attributes[typeof (FormatAttribute)] as FormatAttribute;
				if (fa != null)
				{
					IWindowsFormsEditorService svc = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
					using (FormatControl ctrl = new FormatControl(fa.Typ))
					{
						ctrl.Selected = (string) value;
						ctrl.WindowsFormsEditorService = svc;
						// DropDownControl returns only once the drop-down closes, so reading
						// Selected afterwards yields the user's choice.
						svc.DropDownControl(ctrl);
						value = ctrl.Selected;
					}
				}
			}
			// Called on every path, so the base editor always has the last word on the returned
			// value.
			return base.EditValue(context, provider, value);
		}
	}

	#endregion

	#region KontenDefinitionEditor

	/// <summary>
	/// Editor zur Auswahl eines Konten-Definitionsstrings
	/// </summary>
	internal class KontenDefinitionEditor : ParameterEditor
	{
		/// <summary>
		/// EditValue-Funktion
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is string)
			{
				IWindowsFormsEditorService svc = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));

				IKontenDefinition kdef = null;
      
				KontenFindung kFindung = KontenFindung.Empty;

				// The definition is either the edited object itself, or, when the instance is just
				// a string, a new object of the component type rebuilt from that string; both
				// interfaces are required for the rebuild.
				if (context.Instance is IKontenDefinition)
					kdef = (IKontenDefinition)context.Instance;
				else if (context.Instance is string && typeof(IKontenDefinition).IsAssignableFrom(context.PropertyDescriptor.ComponentType) && typeof(ExpandConverter.IExpandDefinition).IsAssignableFrom(context.PropertyDescriptor.ComponentType))
				{
					// Activator.CreateInstance with a type needs a public parameterless
					// constructor on the component type.
					kdef = (IKontenDefinition)Activator.CreateInstance(context.PropertyDescriptor.ComponentType);
					((ExpandConverter.IExpandDefinition)kdef).SetFromString((string)context.Instance);
				}

				// Without a definition kFindung stays Empty, no branch below matches, and the
				// value passes through unchanged.
				if (kdef != null)
					kFindung = KontenFindung.GetFindungByErkennung(kdef.ParaKontenFindung);

				// Each KontenFindung has its own selection control; all four branches follow the
				// same preselect, show, read-back pattern.
				if (kFindung == KontenFindung.Kontenart)
				{
					using (KontenartControl ctrl = new KontenartControl())
					{
						ctrl.Selected = (string) value;
						ctrl.WindowsFormsEditorService = svc;
						svc.DropDownControl(ctrl);
						value = ctrl.Selected;
					}
				}
				else if (kFindung == KontenFindung.Kontenbereich)
				{
					using (KontenbereichControl ctrl = new KontenbereichControl())
					{
						ctrl.Selected = (string) value;
						ctrl.WindowsFormsEditorService = svc;
						svc.DropDownControl(ctrl);
						value = ctrl.Selected;
					}
				}
				else if (kFindung == KontenFindung.BilanzPositionsbereich)
				{
					using (PositionbereichControl ctrl = new PositionbereichControl())
					{
						ctrl.Selected = (string) value;
						ctrl.WindowsFormsEditorService = svc;
						svc.DropDownControl(ctrl);
						value = ctrl.Selected;
					}
				}
				else if (kFindung == KontenFindung.BWATextIdBereich)
				{
					using (TextIdBereichControl ctrl = new TextIdBereichControl())
					{
						ctrl.Selected = (string) value;
						ctrl.WindowsFormsEditorService = svc;
						svc.DropDownControl(ctrl);
						value = ctrl.Selected;
					}
				}
			}
			// Reached for every input, including non-string values and unmatched KontenFindung
			// cases.
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// Interface für die Unterstützung der KontenDefinitionEditor-Klasse.
		/// </summary>
		public interface IKontenDefinition
		{
			/// <summary>
			/// Teilstring (Erkennung) für KontenFindung
			/// </summary>
			string ParaKontenFindung { get; }
		}
	}

	#endregion
}
