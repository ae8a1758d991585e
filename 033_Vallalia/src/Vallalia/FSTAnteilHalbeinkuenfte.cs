using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Feststellungserklaerung - Anteil Halbeinkuenfte")]
	public enum FSTAnteilHalbeinkuenfte {
		/// <summary>
		/// The codes 1 to 3 appear inside the descriptions, so a number change must also update the
		/// matching text.
		/// </summary>
		Unbekannt = 0,
		/// <summary>
		/// 1=PersG mit beteiligten Körperschaften
		/// </summary>
		[Description("1=PersG mit beteiligten Körperschaften")]
		PersGMitBeteiligtenKoerperschaften = 1,
		/// <summary>
		/// 2=Körperschaft
		/// </summary>
		[Description("2=Körperschaft")]
		Koerperschaft = 2,
		/// <summary>
		/// 3=PersG ohne beteiligten Körperschaften
		/// </summary>
		[Description("3=PersG ohne beteiligten Körperschaften")]
		PersGOhneBeteiligtenKoerperschaften = 3,

		/// <summary>
		/// Andere jumps to 6, and 4 and 5 are unused. Do not reuse them.
		/// </summary>
		Andere = 6

	}
}
