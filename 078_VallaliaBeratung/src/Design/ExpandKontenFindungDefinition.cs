/*
 * Holds a two-part account selection, the kind of lookup and the value chosen for it, which
 * ExpandConverter shows as expandable sub-properties of one string property. SetFromString splits
 * the stored string on the separator into the two properties. SetToString joins them back, and
 * Display gives the comma-separated text for the collapsed grid row. Changing the lookup kind
 * clears the chosen value, so a value does not outlive the kind it was picked for. GetProperties
 * exposes both properties in a fixed order for the converter to wrap.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
	internal class ExpandKontenFindungDefinition : ExpandConverter.IExpandDefinition, KontenDefinitionEditor.IKontenDefinition
	{
		//Wert der ausgewaehlt wird: art/ bereich/ einzel
		private string kontenFindung = string.Empty;
		//ausgewaehlter Wert
		private string kontenDefinition = string.Empty;

		//Splitterzeichen
		private const string Splitter = "|:|";

		/// <summary>
		/// je nach ausgewaehlter Art wird das passende Konto eingesetzt
		/// */ einzelnes Konto
		/// */ Kontobereich
		/// */ Kontenart
		/// */ Finanzamtkonten-Gruppe
		/// </summary>
		[System.ComponentModel.Category("Auswahl")]
		[System.ComponentModel.DisplayName("1. Auswahl über")]
		[System.ComponentModel.Description("Art der Bereichsauswahl")]
		[Vallalia.ComponentModel.PropertyOrder(1)]
		[KontenFindungConverter.KontenFindungAttribute(KontenFindungTypes.Empty | KontenFindungTypes.Kontenart | KontenFindungTypes.Kontenbereich)]
		[TypeConverter(typeof(KontenFindungConverter))]
		public string ParaKontenFindung
		{
			get { return kontenFindung; }
			set
			{
				// Assigning the same kind again keeps the current value; only a real change resets
				// it.
				if (kontenFindung != value)
				{
					kontenFindung = value;
					KontenDefinition = string.Empty;
				}
			}
		}

		[System.ComponentModel.Category("Auswahl")]
		[System.ComponentModel.DisplayName("2. Auswahl")]
		[System.ComponentModel.Description("Wählen Sie aus was herangezogen werden soll.")]
		[Vallalia.ComponentModel.PropertyOrder(2)]
		[TypeConverter(typeof(ExclusiveValuesConverter))]
		[Editor(typeof(KontenDefinitionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string KontenDefinition
		{
			get { return kontenDefinition; }
			set { kontenDefinition = value; }
		}

		public string Display
		{
			get
			{
				// Example: kind "X" with an empty value gives "X, "; when both parts are empty the
				// result is "".
				if (!string.IsNullOrEmpty(ParaKontenFindung) || !string.IsNullOrEmpty(KontenDefinition))
					return ParaKontenFindung + ", " + KontenDefinition;

				return string.Empty;
			}
		}
		/// <summary>
		/// veroeffentlicht aktuell gueltigen Properties
		/// </summary>
		public System.ComponentModel.PropertyDescriptor[] GetProperties()
		{
			System.ComponentModel.PropertyDescriptorCollection myPropCollection = System.ComponentModel.TypeDescriptor.GetProperties(this);
			return new PropertyDescriptor[] {
																												myPropCollection["ParaKontenFindung"], 
																												myPropCollection["KontenDefinition"]
																											};
		}

		public void SetFromString(string definition)
		{
			if (string.IsNullOrEmpty(definition))
				return;

			// Example: "X|:|12" yields kind "X" and value "12". Any other part count, such as a
			// string without the separator, leaves both properties unchanged.
			string[] splitted = definition.Split(new string[] { Splitter }, StringSplitOptions.None);
			if (splitted.Length == 2)
			{
				// The kind is set before the value because changing the kind empties the value;
				// the reverse order would lose the parsed value.
				ParaKontenFindung = splitted[0];
				KontenDefinition = splitted[1];
			}
		}

		public string SetToString()
		{
			// Inverse of SetFromString: two empty parts still give "|:|", which splits back into
			// two empty parts.
			return ParaKontenFindung + Splitter + KontenDefinition;
		}
	}
}
