/*
 * Commission groups numbered 0 to 3, with keine at 0 as the default value.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WaKriProvisionsGruppe {
		keine = 0,

		[Description("Teppichwäsche")]
		Teppichwaesche = 1,

		[Description("Außendienst")]
		Aussendienst = 2,
		Reparatur = 3,
	}
}
