using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Synchronisationsrichtungen für Personen-Adressdaten.
	/// </summary>
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum AdressePersonSynchroRichtung
	{
		/// <summary>
		/// Keine Synchronisation.
		/// </summary>
		[Description("keine Synchronisation")]
		Keine = 0,
		/// <summary>
		/// Nur neuere Daten von VB-Stamm (die alten, die im VB-Stamm i.d.R bleiben) in den PG-Stamm (die neuen, die überschrieben werden) übertragen.
		/// </summary>
		[Description("nur PG-Stamm aus VB-Stamm aktualisieren")]
		NurNeu = 1,
		/// <summary>
		/// Nur alte Daten von PG-Stamm (die neuen, die im PG-Stamm i.d.R bleiben) in den VB-Stamm (die alten, die überschrieben werden) übertragen.
		/// </summary>
		[Description("nur VB-Stamm aus PG-Stamm aktualisieren")]
		NurAlt = 2
	}
}
