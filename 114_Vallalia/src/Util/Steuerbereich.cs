/*
 * Lists tax areas with explicit int values from 0 to 9, using Description attributes and the
 * DescriptiveEnumConverter type converter.
 */
using System;
using Vallalia;
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Vallalia.Util
{
	[Serializable]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Steuerbereich : int
	{
		[Description("Keine Belegung")]
		None = 0,

		/// <summary>
		/// Steuersperre alone has no Description attribute in this enum, and its value 1 differs
		/// from Steuersperre = 7 in SteuerschluesselSteuerart.
		/// </summary>
		Steuersperre = 1,

		[Description("Vorsteuer")]
		Vst = 2,

		[Description("Umsatzsteuer")]
		Ust = 3,

		[Description("§13b mit Vorsteuerabzug")]
		MitVstAbzug13b = 4,

		[Description("§13b ohne Vorsteuerabzug")]
		OhneVstAbzug13b = 5,

		[Description("§13a")]
		Vst13a = 6,

		[Description("EU mit Vorsteuerabzug")]
		EuMitVstAbzug = 7,

		[Description("EU ohne Vorsteuerabzug")]
		EuOhneVstAbzug = 8,

		[Description("Sondermeldung")]
		Sondermeldung = 9,
	}
} // end namespace
