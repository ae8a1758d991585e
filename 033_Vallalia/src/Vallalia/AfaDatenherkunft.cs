using System.ComponentModel;

namespace Vallalia {
	/// <summary>Herkunft der AfA-Daten.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum AfaDatenherkunft {
		/// <summary>Datenübergabe aus einem Vorprogramm.</summary>
		[Description("Aus Vorprogramm")]
		VorProgramm = 0,
		/// <summary>Datenübergabe aus dem Torderel-Pro oder einem anderen Torderel-Vorprogramm.</summary>
		[Description("TORDEREL-Pro oder anderes TORDEREL-Vorprogrann")]
		Torderel = 1,
	}
}
