/*
 * Tax rate choice: none at 0, full at 1 and half at 2.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WertespeicherSteuersatz {
        Kein = 0,
		Voll = 1,
		Halb = 2,
	}
}
