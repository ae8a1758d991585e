/*
 * Currency codes with EUR at 0 as the default value, plus two older currencies that the
 * descriptions mark as historical.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum Waehrung {
        [Description("Euro")]
		EUR = 0,
        [Description("DM bis 31.12.2001")]
		DEM = 1,
        [Description("ATS bis 31.12.2001")]
		ATS = 2,
	}
}
