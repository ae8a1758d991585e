#region Using Directives

using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

#endregion

namespace DrariRia.Import
{
	/// <summary>
	/// Liste der Fehlerbehandlung im Einlesen.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[Serializable()]
	public enum FehlerAuswahl
	{
		/// <summary>
		/// Fehler ignorieren
		/// </summary>
		[Description("Ignorieren")]
		Ignorieren,

		/// <summary>
		/// Datensatz überspringen
		/// </summary>
		[Description("Überspringen")]
		Ueberspringen
	}
}
