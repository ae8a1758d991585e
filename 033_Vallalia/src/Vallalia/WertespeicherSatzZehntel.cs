/*
 * Fraction setting: none at 0, tenths at 1 and twentieths at 2.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WertespeicherSatzZehntel {
        Keines = 0,
        [Description("10-tel")]
		Zehntel = 1,
        [Description("20-tel")]
		Zwanzigstel = 2,
	}
}
