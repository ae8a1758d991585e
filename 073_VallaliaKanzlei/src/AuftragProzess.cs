/*
 * Holds a process type and a label as settable, serializable data on top of the inherited
 * AuftragProzessZuordnung members.
 */
using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	/// <summary> Container-Objekt für zusätzliche Prozessinformationen
	/// </summary>
	[Serializable]
	class AuftragProzess : AuftragProzessZuordnung
	{
		[Serializable]
		public enum ProzessArten
		{
			/// <summary>
			/// The explicit numbers keep each member's value fixed even if members are reordered.
			/// </summary>
			Normal = 0,
			Bundesanzeiger = 1,
			Bilanzbereicht = 2,
		}

		#region Members

		ProzessArten art;
		string bezeichnung;

		#endregion

		/// <summary>
		/// Being internal, only this assembly can create instances.
		/// </summary>
		internal AuftragProzess()
		{
		}

		#region Properties
		public string Bezeichnung { get { return bezeichnung; } set { bezeichnung = value; } }

		public ProzessArten Art { get { return art; } set { art = value; } }
		#endregion
	}
}
