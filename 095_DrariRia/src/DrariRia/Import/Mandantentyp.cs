#region Using Directives

using System.ComponentModel;

using Vallalia.ComponentModel;

#endregion

namespace DrariRia.Import
{
	/// <summary>
	/// Beschreibt die unterschiedlichen Mantendantentypen. 
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[System.SerializableAttribute()]
	public enum Mandantentyp
	{
		/// <summary>
		/// keine Übernahme
		/// </summary>
		[Description("keine Übernahme")]
		Keine,
		
		/// <summary>
		/// Person
		/// </summary>
		Person,

		/// <summary>
		/// Unternehmen
		/// </summary>
		Unternehmen,

		/// <summary>
		/// Einzelunternehmen
		/// </summary>
		Einzelunternehmen
	}
}
