/*
 * Discount groups numbered 0 to 2, with keine at 0 as the default value.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WaKriRabattGruppe {
		keine = 0,

        [Description("Teppichwäsche")]
        Teppichwaesche = 1,
        Lederreinigung = 2,
    }
}
