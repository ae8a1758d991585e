/*
 * Exclusive liability role of a partner, from 0 to 4, with None as the default.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Gesellschafter Voll- oder Teilhafter")]
	public enum GesellschafterHaftungsart {
		[Description("keine Belegung")]
		None = 0,
		/// <summary>
		/// Vollhafter and Teilhafter have no Description, while every other member here has one.
		/// </summary>
		Vollhafter = 1,
		Teilhafter = 2,
		[Description("mittelbar beteiligte Gesellschafter")]
		MittelbarBeteiligteGesellschafter = 3,
		[Description("ausgeschiedene Gesellschafter und deren Rechtsnachfolger")]
		AusgeschiedeneGesellschafterUndDerenRechtsnachfolger = 4
	}
}
