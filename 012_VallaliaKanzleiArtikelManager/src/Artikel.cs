using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei.ArtikelManager
{
	/// <summary>
	/// Artikel ist die zentrale Klasse des ArtikelManagers
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Nummer}")]
	public class Artikel : ArtikelBase, IDataErrorInfo, IComparable<Artikel>
	{
		/// <summary>
		/// ctor
		/// </summary>
		public Artikel() : base()
		{			
			bestaende = new BindingListView<ArtikelBestand>();
		}

		#region eigene Felder und Properties

		/// <summary>
		/// gibt an, ob der Artikel oder einer seiner Bestände geändert wurde
		/// </summary>
		public override bool Changed
		{
			get
			{
				// The article counts as changed if its own fields or any of its stock entries
				// changed.
				if (base.Changed)
					return true;

				foreach (ArtikelBestand bs in Bestaende)
				{
					if (((BaseObject)bs).Changed)
						return true;
				}

				return false;
			}
			set
			{
				// Setting only resets the article's own flag; stock entries keep theirs, so the
				// getter can still return true.
				base.Changed = value;
			}
		}

		/// <summary>
		/// Bezeichnung der Hauptgruppe
		/// </summary>
		public string Hauptgruppe
		{
			get { return this.Gruppe.Hauptgruppe.Bezeichnung; }
		}

		/// <summary>
		/// Beschreibung des Artikels (Rtf)
		/// </summary>
		[Category("Hidden")]
		[DisplayName("BeschreibungRtf")]
		public override string Beschreibung
		{
			get
			{
				return base.Beschreibung;
			}
			set
			{
				base.Beschreibung = value;
			}
		}

		/// <summary>
		/// Platzhalter für die Beschreibung in Listen
		/// </summary>
		[DisplayName("Beschreibung")]
		public string BeschreibungPlain
		{
			// Fixed text for lists; RenderList replaces it per row with the RTF from Beschreibung
			// when this column is chosen.
			get { return "Inhalt wird beim drucken generiert."; }
		}

		private List<Anlage> anlagen;

		/// <summary>
		/// Liste der Anlagen zum Artikel
		/// </summary>
		[Browsable(false)]
		public List<Anlage> Anlagen
		{
			get { return anlagen; }
			set { anlagen = value; }
		}

		private List<ArtikelVerkaufspreise> verkaufspreise;
		
		/// <summary>
		/// Liste der Verkaufspreise nach Preisgruppen
		/// </summary>
		[Browsable(false)]
		public List<ArtikelVerkaufspreise> Verkaufspreise
		{
			get { return verkaufspreise; }
			set { verkaufspreise = value; }
		}

		private Dictionary<long, ArtikelPersonVerkaufspreis> personenbezogeneVKs;

		/// <summary>
		/// Liste der personenbezogenen Verkaufspreise
		/// </summary>
		public Dictionary<long, ArtikelPersonVerkaufspreis> PersonenbezogeneVerkaufspreise
		{
			get { return personenbezogeneVKs; }
			set { personenbezogeneVKs = value; }
		}

		/// <summary>
		/// aktueller Verkaufspreis (einziger oder Standardpreis aus der Liste der VK)
		/// </summary>
		public decimal Verkaufspreis
		{
			get
			{
				// A single price is used whatever its Standard flag; with several prices the first
				// one marked Standard wins, and with none (or an empty list) the result is zero.
				if (verkaufspreise.Count == 1)
					return verkaufspreise[0].Preis;

				foreach (ArtikelVerkaufspreise vk in verkaufspreise)
				{
					if (vk.Standard)
						return vk.Preis;
				}

				return decimal.Zero;
			}			
		}

		/// <summary>
		/// gibt Verkaufspreis zurück (prüft auf Personeneinstellung und Preisgruppenzugehörigkeit)
		/// </summary>
		public decimal GetVerkaufspreis(long personId, long artikelPreisgruppeId)
		{
			// Fallback when no price group matches; stays zero if no price is marked Standard.
			decimal stdPrice = default(decimal);

			// Personenbezogenen VK prüfen
			if (personId > 0)
			{
				ArtikelPersonVerkaufspreis vks = null;
				// A person-specific price beats every group price, including a single one.
				if (personenbezogeneVKs.TryGetValue(personId, out vks))
					return vks.Preis;
			}

			// genau ein Preis
			if (verkaufspreise.Count == 1)
				return verkaufspreise[0].Preis;

			// bei mehr als 1 VK => gib Verkaufspreis entsprechend der Preisgruppe
			foreach (ArtikelVerkaufspreise vk in verkaufspreise)
			{
				// A group match returns at once, even if a Standard price came earlier; a Standard
				// price after the match is never reached.
				if (vk.PreisgruppeId == artikelPreisgruppeId)
					return vk.Preis;

				if (vk.Standard)
					stdPrice = vk.Preis;
			}

			return stdPrice;
		}

		/// <summary>
		/// Gibt an, ob es personenbezogene Verkaufspreise gibt
		/// </summary>
		[Browsable(false)]
		public bool HasArtikelPersVks
		{
			get;
			set;
		}
		
		private BindingListView<ArtikelBestand> bestaende;

		/// <summary>
		/// Liste der Bestände des Artikels
		/// </summary>
		public BindingListView<ArtikelBestand> Bestaende
		{
			get { return bestaende; }
			set { bestaende = value; }
		}

		/// <summary>
		/// der aktuell in Benutzung befindliche (vermietete) Bestand
		/// </summary>
		public int VermieteterBestand
		{
			get
			{
				int vb = 0;
				foreach (var b in Bestaende)
				{
					// Only external transfers count: out adds, back in subtracts. Example: out 5,
					// back 2 gives 3 rented.
					if (b.BestandTransfer == ArtikelBestandTransfer.KundeAbgang)
						vb += b.Menge;
					else if (b.BestandTransfer == ArtikelBestandTransfer.KundeZugang)
						vb -= b.Menge;
				}

				return vb;
			}
		}

		/// <summary>
		/// der aktuelle Bestand
		/// </summary>
		public int Bestand
		{
			get
			{
				int b = 0;
				foreach (ArtikelBestand bs in Bestaende)
				{
					// Only StockIn and StockOut change the stock; rental transfers are left out
					// here and subtracted in VerfuegbarerBestand.
					if (bs.BestandTransfer == ArtikelBestandTransfer.LieferantZugang)
						b += bs.Menge;
					else if (bs.BestandTransfer == ArtikelBestandTransfer.LieferantAbgang)
						b -= bs.Menge;
				}

				return b;
			}
		}

		/// <summary>
		/// der aktuell noch verfügbare Bestand (= Bestand - VermieteterBestand)
		/// </summary>
		public int VerfuegbarerBestand
		{
			get
			{
				// Example: stock 10, rented 3 gives 7 available; can go negative if more is rented
				// than stocked.
				return this.Bestand - this.VermieteterBestand;
			}
		}
		
		/// <summary>
		/// Artikelname + Nummer
		/// </summary>
		[DisplayName("Artikelbezeichnung mit Nummer")]
		[Category("Hidden")]
		public string ArtikelnameVoll
		{
			get
			{
				return this.Bezeichnung + " (" + this.Nummer + ")";
			}
		}

		/// <summary>
		/// Gruppenname + Nummer
		/// </summary>
		[DisplayName("Gruppenbezeichnung mit Nummer")]
		[Category("Hidden")]
		public string GruppennameVoll
		{
			get
			{
				return this.Gruppe.Bezeichnung + " (" + this.Gruppe.Nummer + ")";
			}
		}

		/// <summary>
		/// Hauptgruppenname + Nummer
		/// </summary>
		[DisplayName("Hauptgruppenbezeichnung mit Nummer")]
		[Category("Hidden")]
		public string HauptgruppennameVoll
		{
			get
			{
				return this.Gruppe.Hauptgruppe.Bezeichnung + " (" + this.Gruppe.Hauptgruppe.Nummer + ")";
			}
		}

		/// <summary>
		/// Id der Hauptgruppe
		/// </summary>
		[Browsable(false)]
		public long HauptgruppeId
		{
			get { return this.Gruppe.HauptgruppeId; }
		}

		/// <summary>
		/// gibt an, ob der Datensatz gelöscht ist
		/// </summary>
		[Browsable(false)]
		public override bool Geloescht
		{
			get
			{
				return base.Geloescht;
			}
			set
			{
				base.Geloescht = value;
			}
		}

		/// <summary>
		/// gibt an, ob der Artikel ungültig ist
		/// </summary>
		[Browsable(false)]
		public override bool IsInvalid
		{
			get
			{
				return base.IsInvalid;
			}
			protected set
			{
				base.IsInvalid = value;
			}
		}

		/// <summary>
		/// Erlöskonto Inland
		/// </summary>
		[DisplayName("Erlöskonto Inland")]
		public override long ErloeskontoInland
		{
			get
			{
				return base.ErloeskontoInland;
			}
			set
			{
				base.ErloeskontoInland = value;
			}
		}

		/// <summary>
		/// Erlöskonto EG Ausland
		/// </summary>
		[DisplayName("Erlöskonto EG Ausland")]
		public override long ErloeskontoEGAusland
		{
			get
			{
				return base.ErloeskontoEGAusland;
			}
			set
			{
				base.ErloeskontoEGAusland = value;
			}
		}

		/// <summary>
		/// Erlöskonto Ausland
		/// </summary>
		[DisplayName("Erlöskonto Ausland")]
		public override long ErloeskontoAusland
		{
			get
			{
				return base.ErloeskontoAusland;
			}
			set
			{
				base.ErloeskontoAusland = value;
			}
		}

		#region Datumfelder + Anzeige

		/// <summary>
		/// Beginndatum des Artikels
		/// </summary>
		[Category("Hidden")]
		public override DateTime BeginnDatum
		{
			get
			{
				return base.BeginnDatum;
			}
			set
			{
				base.BeginnDatum = value;
			}
		}

		/// <summary>
		/// Beginndatum des Artikels ([Datum als string für Anzeige in rtf + CSV])
		/// </summary>
		[DisplayName("Datum Beginn")]
		public string DatumBeginn
		{
			get
			{
				// MinValue stands for no date and shows as an empty cell in lists and exports.
				if (this.BeginnDatum == DateTime.MinValue)
					return String.Empty;
				return this.BeginnDatum.ToShortDateString();
			}			
		}

		/// <summary>
		/// Endedatum des Artikels
		/// </summary>
		[Category("Hidden")]
		public override DateTime EndeDatum
		{
			get
			{
				return base.EndeDatum;
			}
			set
			{
				base.EndeDatum = value;
			}
		}

		/// <summary>
		/// Endedatum des Artikels ([Datum als string für Anzeige in rtf + CSV])
		/// </summary>
		[DisplayName("Datum Ende")]
		public string DatumEnde
		{
			get
			{
				if (this.EndeDatum == DateTime.MinValue)
					return String.Empty;
				return this.EndeDatum.ToShortDateString();
			}
		}

		#endregion // Datumfelder + Anzeige

		#endregion // eigene Felder und Properties

		#region IDataErrorInfo Members

		string IDataErrorInfo.Error
		{
			get { return String.Empty; }
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				// Only Nummer and Bezeichnung are checked; every other column reports no error.
				if (columnName == "Nummer")
				{
					if (String.IsNullOrEmpty(this.Nummer))
						return "Bitte Nummer eingeben!";
				}
				else if (columnName == "Bezeichnung")
				{
					if (String.IsNullOrEmpty(this.Bezeichnung))
						return "Bitte Bezeichnung eingeben!";
				}

				return String.Empty;
			}
		}

		#endregion

		#region IComparable<Artikel> Members

		/// <summary>
		/// Sort by Hauptgruppe > Gruppe > Nummer
		/// </summary>
		public int CompareTo(Artikel other)
		{
			// sortieren nach Hauptgruppe
			int result = this.Hauptgruppe.CompareTo(other.Hauptgruppe);

			// sortieren nach Gruppe, wenn Hauptgruppen gleich
			if (result == 0) result = this.Gruppe.Id.CompareTo(other.Gruppe.Id);

			// sortieren nach Nummer, wenn Gruppen gleich 
			if (result == 0) result = this.Nummer.CompareTo(other.Nummer);

			// return result
			return result;
		}

		#endregion
	}
}
