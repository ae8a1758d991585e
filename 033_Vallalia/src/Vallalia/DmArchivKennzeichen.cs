using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Header für Dokumentverwaltung
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum DmArchivKennzeichen
	{
		/// <summary>
		/// Standard gelieferte Vallalia Archivinhalte
		/// </summary>
		VALLALIA = 0x00,

		/// <summary>
		/// Kanzlei spezifische Archivinhalte
		/// </summary>
		Kanzlei = 0x01,

		/// <summary>
		/// Mandanten spezifische Archivinhalte
		/// </summary>
		Mandant = 0x02,
	}
}
