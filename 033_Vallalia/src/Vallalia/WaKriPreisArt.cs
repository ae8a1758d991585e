/*
 * Price kinds numbered 0 to 3: nothing, fixed price, price per square metre and price per metre,
 * each with a German display text.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WaKriPreisArt {
        [Description("Nichts")]
		None = 0,
		Festpreis = 1,
        [Description("Preis pro m²")]
        PreisProQm = 2,
        [Description("Preis pro Meter")]
        PreisProMeter = 3,
    }
}
