/*
 * Payment kinds. Undefiniert is 0 but is declared in the middle of the list, so declaration order
 * differs from numeric order.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum Zahlungskennzeichen {
		Ueberweisung = 1,
		Lastschrift = 2,
		Abbuchungsauftrag = 3,
		Vorauskasse = 4,
		Kreditkarte = 5,
		Undefiniert = 0,
		Scheck = 6,
    }
}
