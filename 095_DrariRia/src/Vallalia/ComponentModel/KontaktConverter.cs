using System;
using System.ComponentModel;
using Vallalia;
using DrariRia;

namespace Vallalia.ComponentModel {
	
	/// <summary>
	/// Ermöglicht die Umwandlung eines Strings in einen <see cref="Kontakt">Kontakt</see> für das
	/// Grid, ohne daß man stets extra Properties bereitstellen muß.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class KontaktConverter : TypeConverter {

		/// <summary>
		/// Wir versuchen eine Konversion von string.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Aus einem <see cref="string">Wert</see> eine <see cref="Kontakt">Instanz</see> erzeugen,
		/// wenn die Ausgangsinstanz "null" ist, sonst die vorhandene Instanz aktualisieren.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			// Without a context, descriptor and instance there is nothing to attach to, so null is
			// returned. Empty text also gives null.
			if (context == null || context.PropertyDescriptor == null || context.Instance == null)
				return null;
			var stringRepresentation = value as string;
			if (string.IsNullOrEmpty(stringRepresentation)) return null;

			var npd = context.PropertyDescriptor as NewCollectionElementDescriptor;
			// A new collection row of a Kontakt type always gets a new instance.
			if (npd != null && typeof(Kontakt).IsAssignableFrom(npd.PropertyType)) {
				return CreateInstanceFromString(stringRepresentation);
			}

			// Otherwise a Kontakt is only created when the property holds none. An existing
			// Kontakt is updated from the text and returned.
			var current = context.PropertyDescriptor.GetValue(context.Instance) as Kontakt;
			if (current == null)
				return CreateInstanceFromString(stringRepresentation);
			UpdateFromString(current, stringRepresentation, CreateInstanceFromString(stringRepresentation).Art);
			return current;
		}

		private static Kontakt CreateInstanceFromString(string value) {
			if (string.IsNullOrEmpty(value)) return null;
			Kontakt k = new Kontakt();
			if (value.Contains("@")) {
				k.Art = Kontaktarten.EMail;
			} else if (value.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1 || value.IndexOf("http", StringComparison.OrdinalIgnoreCase) > -1) {
				k.Art = Kontaktarten.HomePage;
			} else
				k.Art = Kontaktarten.Telefon;
			k.Nummer = value;
			return k;
		}

		private static void UpdateFromString(Kontakt k, string s, Kontaktarten art) {
			k.Art = art;
			if (string.IsNullOrEmpty(s)) k.Nummer = null;
			else k.Nummer = s;

		}

		/// <summary>
		/// Normalerweise wird die Definition der normalen API für die bindings verwendet,
		/// der ComponentModel-Converter abstrahiert Strings noch darüber.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if (destinationType == typeof(string)) {
				Kontakt k = value as Kontakt;
				if (k != null) {
					if (context != null)
						return k.Art +" "+ k.Nummer;
					else
						return k.ToString();
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Eigenschaften gibt es nur für Kontakt-Properties, nicht für neue Sammlungselemente.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
			// Needs a descriptor of a Kontakt type that is not a new collection row.
			return 
				context != null && context.PropertyDescriptor != null 
				&& typeof(Kontakt).IsAssignableFrom(context.PropertyDescriptor.PropertyType)
				&& !typeof(NewCollectionElementDescriptor).IsAssignableFrom(context.PropertyDescriptor.GetType());
		}

		/// <summary>
		/// Da die Art einer Kontaktesverbunden ist, aber unterschiedliche Anzeigbedürfnisse existieren, liefert er die Eigenschaften des Kontakts.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
			Kontakt k = value as Kontakt;
			if (k != null) {
				return BaseObjectConverter.GetProperties(context, k, attributes);
			}
			return PropertyDescriptorCollection.Empty;
		}
	}
}
