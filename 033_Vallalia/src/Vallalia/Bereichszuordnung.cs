/*
 * Document area assignments as an enum with explicit numeric codes, each paired with a Description
 * text; the codes fall into three runs, 111–113, 121–124 and 131–137, with gaps between the runs.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Bereichszuordnung für Dokumente
	/// </summary>
	[Description("Bereichszuordnung")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Bereichszuordnung
	{
		[Description("Saldenlisten")]
		Saldenlisten = 111,

		[Description("OPOS")]
		OPOS = 112,

		[Description("BWA")]
		BWA = 113,

		[Description("Umbuchungen")]
		Umbuchungen = 121,

		/// <summary>
		/// The member name hue differs from its Description text HÜ, so code reading the name and
		/// code reading the description see different strings.
		/// </summary>
		[Description("HÜ")]
		hue = 122,

		[Description("Bilanz")]
		Bilanz = 123,

		[Description("Saldenbilanz")]
		Saldenbilanz = 124,

		[Description("AfA-Listen")]
		AfaListen = 131,

		[Description("SonderAfA")]
		Sonderafa = 132,

		[Description("IAB")]
		IAB = 133,

		[Description("Anlagenspiegel")]
		Anlagenspiegel = 134,

		[Description("Wirtschaftsgüter")]
		Wirtschaftsgueter = 135,

		[Description("steuerliche Auswertungen")]
		stlAuswertungen = 136,

		[Description("Inventarkarte")]
		Inventarkarte = 137,

	}
}
