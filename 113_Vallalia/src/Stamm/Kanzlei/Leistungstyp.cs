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

		/// <summary>Nummer des hinterlegten Artikels; leer = keiner.</summary>
		public string ArtikelNr { get; set; }

		/// <summary>Der über <see cref="ArtikelNr"/> geladene Artikel; <c>null</c>, wenn keiner hinterlegt oder nicht geladen.</summary>
		public ArtikelBase Artikel { get; set; }

		/// <summary>Zeitangaben sind für diesen Leistungstyp erlaubt.</summary>
		public bool ZeitEingabe { get; set; }

		public bool ZeitErforderlich { get; set; }

		/// <summary>Einzelbeträge werden für diesen Leistungstyp erfasst.</summary>
		public bool BetragEingabe { get; set; }

		/// <summary>Nachkommastellen der Menge.</summary>
		public int MengeNkSt { get; set; }

		/// <summary>Vorgabe-Auftragscode; leer = keiner.</summary>
		public string StandardAuftragCode { get; set; }

		/// <summary>Nur der Vorgabe-Auftragscode ist erlaubt.</summary>
		public bool StandardAuftragFest { get; set; }

		public bool MandAuftragErforderlich { get; set; }

		public bool AuftragErforderlich { get; set; }

		public bool ZeitraumErforderlich { get; set; }

		public LeistungAufwandMethoden AufwandBerechnung { get; set; }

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
