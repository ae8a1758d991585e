using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei.Postbuch
{
	/// <summary>
	/// An entry (Beleg) of a mail book: incoming (<see cref="Posteingang"/>) or outgoing
	/// (<see cref="Postausgang"/>). Filled by PostbuchManager from the mail book tables.
	/// </summary>
	[Serializable]
	public abstract class PostbuchEntry : IPostbuchEntryKey
	{
		public int Id { get; set; }
		public Postbuecher Postbuch { get; set; }
		public virtual bool Eingang { get; set; }
		public DateTime Datum { get; set; }
		public string Betreff { get; set; }
		public int ErstelltVon { get; set; }
		public DateTime ErstelltAm { get; set; }
		public int AktuellerSb { get; set; }
		public uint MandantNr { get; set; }
		public string Adresscode { get; set; }
		public string Auftragscode { get; set; }
		public MonatJahr Zeitraum { get; set; }
		public int BereichNr { get; set; }
		public string Absender { get; set; }
		public string Empfaenger { get; set; }
		public Versandarten Versandart { get; set; }
		public string VersandText { get; set; }
		public decimal Kosten { get; set; }
		public int VorgangId { get; set; }
		public int AnzahlAnlagen { get; set; }
		public int StornoSbNummer { get; set; }
		public DateTime StornoDatum { get; set; }
		public string StornoText { get; set; }
		public string Bemerkung { get; set; }
		public int RechnungNummer { get; set; }
		public int RechnungFirma { get; set; }
		public EintragHerkuenfte Herkunft { get; set; }
		public bool InArbeit { get; set; }
		public int TemplateId { get; set; }
		public DateTime Zustelltag { get; set; }
		public int AnzahlBescheide { get; set; }
		public int BetriebspruefungId { get; set; }
		public SteuerControlBereich FreigabeBriefFlags { get; set; }
	}
}
