/*
 * Nine price groups with zero-based values, so Preisgruppe1 is 0 and Preisgruppe9 is 8.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WaKriPreisGruppe {
        /// <summary>
        /// The display text is one-based while the value is zero-based, so a stored 4 is shown as
        /// "Preisgruppe 5".
        /// </summary>
        [Description("Preisgruppe 1")]
		Preisgruppe1 = 0,
        [Description("Preisgruppe 2")]
		Preisgruppe2 = 1,
        [Description("Preisgruppe 3")]
		Preisgruppe3 = 2,
        [Description("Preisgruppe 4")]
		Preisgruppe4 = 3,
        [Description("Preisgruppe 5")]
		Preisgruppe5 = 4,
        [Description("Preisgruppe 6")]
		Preisgruppe6 = 5,
        [Description("Preisgruppe 7")]
		Preisgruppe7 = 6,
        [Description("Preisgruppe 8")]
		Preisgruppe8 = 7,
        [Description("Preisgruppe 9")]
		Preisgruppe9 = 8,
	}
}
