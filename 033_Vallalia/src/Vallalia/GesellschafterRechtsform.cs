/*
 * Legal form of a partner: natural person (1), partnership (2) or corporation (3), with
 * Undefiniert (0) as the default.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum GesellschafterRechtsform {
		Undefiniert = 0,
		[Description("Natürliche Person")]
		NatuerlichePerson = 1,
		Personengesellschaft = 2,
		[Description("Körperschaft")]
		Koerperschaft = 3
	}
}
