using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;

namespace Vallalia.Beratung.Design
{
	/// <summary>
	/// Konvert-Klasse für zusammengesetzte Values
	/// </summary>
	public class ExpandConverter: StringConverter
	{
		/// <summary>
		/// Implementiert ein beschreibbares Attribut für Klassen,
		/// welche die Expandmethode unterstützen
		/// </summary>
		[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
		public class ExpandDefinitionAttribute: Attribute
		{
			/// <summary>
			/// Must be a type implementing IExpandDefinition with a public parameterless
			/// constructor, because it is created through Activator.CreateInstance.
			/// </summary>
			private readonly Type expandType;

			/// <summary>
			/// Erstellt neues Attribut
			/// </summary>
			/// <param name="expandType">Typ der Expand-Definition</param>
			public ExpandDefinitionAttribute(Type expandType)
			{
				this.expandType = expandType;
			}

			/// <summary>
			/// Typ der Expand-Definition
			/// </summary>
			public Type ExpandType
			{
				get { return expandType; }
			}
		}

		/// <summary>
		/// Definition der Expand-Klassen
		/// </summary>
		/// <remarks>
		/// Die Schnittstelle muss von Klassen für die Expand-Definitionen implementiert werden
		/// </remarks>
		public interface IExpandDefinition
		{
			/// <summary>
			/// Veröffentlicht die zugehörigen Properties
			/// </summary>
			PropertyDescriptor[] GetProperties();

			/// <summary>
			/// Definition von der gegeben Zeichenfolge einstellen
			/// </summary>
			void SetFromString(string definition);

			/// <summary>
			/// Eigenschaften als zusammengesetzten String herausgeben
			/// </summary>
			/// <returns>zusammengesetzter String</returns>
			string SetToString();

			/// <summary>
			/// Alle Informationen kommagetrennt herausgeben
			/// </summary>
			string Display { get; }
		}

		/// <summary>
		/// Basisklasse fuer PropertyDescriptoren
		/// </summary>
		private class ExpandPropertyDescriptor : SimplePropertyDescriptor
		{
			//Context
			private ITypeDescriptorContext context;

			//PropertyInstance
			private IExpandDefinition propertyInstance;

			//Property
			private PropertyDescriptor property;


			/// <summary>
			/// Konstruktor
			/// </summary>
			public ExpandPropertyDescriptor(ITypeDescriptorContext context, IExpandDefinition propertyInstance, PropertyDescriptor property)
				: base(propertyInstance.GetType(), property.Name, property.PropertyType, ((Attribute[])(new ArrayList(property.Attributes)).ToArray(typeof(Attribute))))
			{
				// The context is kept so that each sub-property change can write the whole
				// composite string back to the owning property.
				this.context = context;
				this.propertyInstance = propertyInstance;
				this.property = property;
			}

			/// <summary>
			/// Wert eines Properties abfragen 
			/// </summary>
			public override object GetValue(object component)
			{
				// Reads from the definition object parsed from the string, not from the component
				// the grid passes in.
				return property.GetValue(propertyInstance);
			}

			/// <summary>
			/// Wert eines Properties einstellen 
			/// </summary>
			/// <remarks>
			/// der Zeichenfolge wird anschliessend die Expand-Definition zugewiesen
			/// </remarks>
			public override void SetValue(object component, object value)
			{
				// Sets the sub-property first, then serializes the whole definition and stores it
				// on the outer property, which keeps the outer string in step with what is shown.
				property.SetValue(propertyInstance, value);
				context.PropertyDescriptor.SetValue(context.Instance, propertyInstance.SetToString());
			}
		}

		/// <summary>
		/// Füllwert als Zeichenfolge zurückgeben
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			//Context und Value pruefen
			if (context != null && value is string)
			{
				//Erstelle die ExpandConverterDefinition
				IExpandDefinition converterDefinition = this.CreateExpandConverterDefinition(context);

                // A null result means the property carries no ExpandDefinitionAttribute, and the
                // base string conversion is used instead.
                if (converterDefinition != null)
				{
					//Expand Definition aus der Zeichenfolge bilden
					converterDefinition.SetFromString((string)value);

					//Zusammenfuegen der Eigenschaften an den DisplayWert
					return converterDefinition.Display;
				}
			}

			//Basis abfragen
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// bereitstellen aller zugehörigen Properties
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			//pruefe Context und Value
			if (context != null && (value is string))
			{
				//Erstelle die ExpandConverterDefinition
				IExpandDefinition converterDefinition = this.CreateExpandConverterDefinition(context);

				// A new definition is parsed on every call, so each set of sub-properties is bound
				// to its own instance and not shared.
				if (converterDefinition != null)
				{
					//ExpandDefinition aus den Zeichenfolge laden
					converterDefinition.SetFromString((string)value);

					//PropertiesListe erstellen
					List<PropertyDescriptor> myPropertyColl = new List<PropertyDescriptor>();

					//Alle Properties ermitteln 
					PropertyDescriptor[] descriptorCollection = converterDefinition.GetProperties();

					//Alle Properties markieren 
					foreach (PropertyDescriptor descriptor in descriptorCollection)
						myPropertyColl.Add(new ExpandPropertyDescriptor(context, converterDefinition, descriptor));

					//sammeln
					return new PropertyDescriptorCollection(myPropertyColl.ToArray());
				}
			}

			//Standard
			return base.GetProperties(context, value, attributes);
		}

		/// <summary>
		/// GetPropertyMethodik unterstuetzt
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Always true so the grid shows an expand box, even for properties without an
			// ExpandDefinitionAttribute.
			return true;
		}

		/// <summary>
		/// Standardwerte exklusiv
		/// </summary>
		public  override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Erstellt eine Expand-Definition
		/// </summary>
		private IExpandDefinition CreateExpandConverterDefinition(ITypeDescriptorContext context)
		{
			//context pruefen
			if (context.PropertyDescriptor == null)
				return null;

			//pruefen, ob Attribut vorhanden
			ExpandDefinitionAttribute containerAttribute =
				(context.PropertyDescriptor.Attributes[typeof(ExpandDefinitionAttribute)] as ExpandDefinitionAttribute);

			// Without the attribute there is nothing to expand and the value is treated as a plain
			// string.
			if (containerAttribute == null)
				return null;

			//Instantiieren und zurueckgeben
			return (IExpandDefinition)Activator.CreateInstance(containerAttribute.ExpandType);
		}
	}
}
