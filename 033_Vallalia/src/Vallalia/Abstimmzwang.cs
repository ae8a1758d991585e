using System.ComponentModel;

namespace Vallalia {
	/// <summary>Abstimmzwang-Art.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum Abstimmzwang {
		/// <summary>Monatlicher Abstimmzwang.</summary>
		Monatlich = 1,
		/// <summary>Abschluss-Abstimmzwang.</summary>
		Abschluss = 2,

	}
}
