/*
 * Kind of firm, from 0 to 3, with Unbekannt as the default; no member has a Description.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum FirmenArt {
		Unbekannt = 0,
		Steuerkanzlei = 1,
		Unternehmen = 2,
		Hausverwaltung = 3
	}
}
