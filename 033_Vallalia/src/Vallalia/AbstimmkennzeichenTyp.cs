using System.ComponentModel;

namespace Vallalia {
	/// <summary>Typ des Abstimmkennzeichens.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum AbstimmkennzeichenTyp {
		/// <summary>Standard.</summary>
		Standard = 0,
		/// <summary>Prüffeld.</summary>
		[Description("Prüffeld")]
		Prueffeld = 1,
	}
}
