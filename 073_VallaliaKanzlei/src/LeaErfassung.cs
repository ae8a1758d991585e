// Aus dem Aufrufer (NotizManager.LoadLeaErfassungen) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine Lea-Erfassung (Leistungserfassung), die zu einem Vorgang gebucht wurde.
	/// </summary>
	[Serializable]
	public class LeaErfassung : LeaErfassungBase
	{
		/// <summary>Der Vorgang, zu dem die Erfassung gehört.</summary>
		public Notiz Vorgang { get; set; }

		/// <summary>Die Benutzerkennung, die die Erfassung angelegt hat.</summary>
		public string ErstelltVon { get; set; }

		/// <summary>Der erfassende Sachbearbeiter; null, wenn er nicht geladen ist.</summary>
		public DrariRia.Sachbearbeiter Sachbearbeiter { get; set; }
	}
}
