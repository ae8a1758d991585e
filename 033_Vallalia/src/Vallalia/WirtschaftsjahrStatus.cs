/*
 * Fiscal year states. The first three take the implicit values 0 to 2, so Geschlossen's explicit 3
 * continues that sequence.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum WirtschaftsjahrStatus {
		Unbekannt,
		Aktuell,
		Gesperrt,
		Geschlossen = 3, // guess: appended for 088 BuchungBilanzManager.AutoGewinnverbuchung.cs
	}
}
