using System;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Ein Leistungstyp (LEA) der Kanzlei. Written from its callers (LeaDefinition, Standardauftrag,
	/// LeaTyp, VorgangManager).
	/// </summary>
	[Serializable]
	public class Leistungstyp
	{
		public int Id { get; set; }

		public string Bezeichnung { get; set; }

		/// <summary>Nummer der Leistungsgruppe; 0 = keine.</summary>
		public int GruppeId { get; set; }

		/// <summary>Die Leistungsgruppe, aufgelöst über <see cref="GruppeId"/>.</summary>
		public Leistungsgruppe Parent { get; set; }

		/// <summary>Nummer der Folgeleistung; 0 = keine.</summary>
		public int FolgeleistungId { get; set; }

		public Leistungstyp Folgeleistung { get; set; }

		public bool MengeErforderlich { get; set; }

		public bool BetragErforderlich { get; set; }

		public override string ToString()
		{
			return Bezeichnung;
		}
	}

	/// <summary>
	/// Eine Gruppe von Leistungstypen; Gruppen können in einer übergeordneten Gruppe liegen.
	/// </summary>
	[Serializable]
	public class Leistungsgruppe
	{
		public int Id { get; set; }

		public string Bezeichnung { get; set; }

		/// <summary>Nummer der übergeordneten Gruppe; 0 = keine.</summary>
		public int ParentId { get; set; }

		public Leistungsgruppe Parent { get; set; }

		public override string ToString()
		{
			return Bezeichnung;
		}
	}
}
