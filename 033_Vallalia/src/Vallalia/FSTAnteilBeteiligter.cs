using System.ComponentModel;

namespace Vallalia {

	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

	public enum FSTAnteilBeteiligter {
		/// <summary>
		/// Unbekannt (0) is the default before either inheritance or gift is recorded.
		/// </summary>
		Unbekannt = 0,
		/// <summary>
		/// Vererbung
		/// </summary>
		vererbt = 1,
		/// <summary>
		/// Schenkung
		/// </summary>
		verschenkt = 2
	}
}
