#region Using Directives

using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

#endregion

namespace DrariRia.Import
{
	/// <summary>
	/// Übernahme von Personen in Mandanten- und/oder IDF-Stammdaten.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[Serializable]
	public enum Persontypen
	{
		/// <summary>
		/// keine Übernahme
		/// </summary>
		[Description("keine Übernahme")]
		Keine,
		
		/// <summary>
		/// Unternehmen
		/// </summary>
		[Description("Unternehmen")]
		JuristischePerson,

		/// <summary>
		/// Person
		/// </summary>
		[Description("Person")]
		NatuerlichePerson
	}
}
