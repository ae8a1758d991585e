using System.ComponentModel;

using Vallalia.ComponentModel;

namespace DrariRia.Import
{
	/// <summary>
	/// übernahme von Mandaten und IDF-Zugriff auf NAPs in JPersonen und NPersonen.
	/// Erlaubt die Auswahl der Definition des Importverhaltens der Mandantenstammdaten
	/// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum MandantenAdresseUebernahme
	{
		/// <summary>
		/// Nicht festgelegt
		/// </summary>
        [Description("Nicht festgelegt")]
		NichtFestgelegt = 0,
		/// <summary>
		/// Natürliche Person - Person
		/// </summary>
		[Description("Natürliche Person - Person")]
		NatuerlichePersonPerson =  1,

        /// <summary>
        /// Natürliche Person - Unternehmen 
        /// </summary>
		[Description("Natürliche Person - Unternehmen")]
		NatuerlichePersonUnternehmen = 2,

		/// <summary>
		/// Juristische Person
		/// </summary>
		[Description("Juristische Person")]
		JuristischePerson = 3,
	}
}
