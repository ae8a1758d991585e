/*
 * Web user kinds with implicit values 0, 1 and 2; None is shown as "Undefiniert".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WebUserType {
         [Description("Undefiniert")]
		None,
		Sachbearbeiter,
        Mandant,
	}
}
