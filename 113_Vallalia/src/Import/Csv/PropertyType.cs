/*
 * Pairs a value type with a German hint text describing the input a property expects; the static
 * instances serve as shared descriptors that a PropertyBase carries, and subclasses such as
 * PropertyTypeEnum can replace the text after construction.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Import.Csv
{
	/// <summary>
	/// Represents a property type.
	/// </summary>
	public class PropertyType
	{
		/// <summary>
		/// Inside typeof a name is looked up as a type, so typeof(Int16) means System.Int16 and not
		/// this field; the same holds for the other fields named after system types.
		/// </summary>
		public static readonly PropertyType Int16 = new PropertyType(typeof(Int16), "Eigenschaft erwartet eine Ganzzahl.");
		public static readonly PropertyType Int32 = new PropertyType(typeof(Int32), "Eigenschaft erwartet eine Ganzzahl.");
		public static readonly PropertyType Int64 = new PropertyType(typeof(Int64), "Eigenschaft erwartet eine Ganzzahl.");
		public static readonly PropertyType Decimal = new PropertyType(typeof(Decimal), "Eigenschaft erwartet einen numerischen Wert.");
		public static readonly PropertyType String = new PropertyType(typeof(String), "Eigenschaft erwartet Text.");
		public static readonly PropertyType DateTime = new PropertyType(typeof(DateTime), "Eigenschaft erwartet ein Datum.");
		public static readonly PropertyType Boolean = new PropertyType(typeof(Boolean), "Eigenschaft erwartet Ja/Nein (Wahr/Falsch).");
		/// <summary>
		/// Konto and Sachkonto differ only in value type and text; both texts say matching uses the
		/// account number of the chosen chart of accounts.
		/// </summary>
		public static readonly PropertyType Konto = new PropertyType(typeof(Konto), "Eigenschaft erwartet Konto.\r\nAls Vergleich wird bei Sachkonten die Kontonummer laut ausgewähltem Kontenplan herangezogen.");
		public static readonly PropertyType Sachkonto = new PropertyType(typeof(Sachkonto), "Eigenschaft erwartet Sachkonto.\r\nAls Vergleich wird die Kontonummer laut ausgewähltem Kontenplan herangezogen.");
		public static readonly PropertyType Steuerschluessel = new PropertyType(typeof(Steuerschluessel), "Eigenschaft erwartet Steuerschlüssel.\r\nAls Vergleich wird die Steuerschlüsselnummer herangezogen.");
		public static readonly PropertyType Land = new PropertyType(typeof(Land), "Eigenschaft erwartet Land.\r\nSucht laut Name oder ISO 3166 in den Länderstammdaten. ");
		public static readonly PropertyType Kostenstelle = new PropertyType(typeof(Kostenstelle), "Eigenschaft erwartet Kosteenstelle. ");
		public static readonly PropertyType AfaArt = new PropertyType(typeof(AfaArt), "Eigenschaft erwartet AfaArt. ");
		public static readonly PropertyType WgKonto = new PropertyType(typeof(WgKonto), "Eigenschaft erwartet WgKonto. ");
		public static readonly PropertyType BuchungTextbaustein = new PropertyType(typeof(BuchungTextbaustein), "Eigenschaft erwartet BuchungTextbaustein. ");

		private readonly Type valueType;
		/// <summary>
		/// Not readonly so that a subclass can set it after the base constructor has run, through
		/// the protected setter.
		/// </summary>
		private string infoText;

		/// <summary>
		/// Constructs a new instance of <see cref="PropertyType"/>.
		/// </summary>
		/// <param name="valueType">Type of the value.</param>
		public PropertyType(Type valueType, String infoText)
		{
			this.valueType = valueType;
			this.infoText = infoText;
		}

		/// <summary>
		/// Gets the type of the value.
		/// </summary>
		/// <value>The type of the value.</value>
		public Type ValueType
		{
			get { return valueType; }
		}

        /// <summary>
        /// Gets or sets the InfoText.
        /// </summary>
        /// <value>The Infotext.</value>
	    public string InfoText
	    {
            get { return infoText; }
            // Protected, so only subclasses can rewrite the text; other code sees it as read-only.
            protected set { infoText = value; }
	    }
	}
}
