/*
 * Describes a recurring flat charge as a data contract. Only members marked DataMember are
 * serialized by DataContract serialization, so Adresscode and Kundennummer stay out of it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
	[Serializable]
	[DataContract(IsReference = true)]
	public class LizenzPauschale
	{
		public LizenzPauschale()
		{
			// DateTime.MaxValue means the charge has no end; ToString relies on this.
			this.EndeDatum = DateTime.MaxValue;
		}

		[DisplayName("Nummer"), DataMember]
		public int ID
		{
			get; set;
		}

		public string Adresscode
		{
			get; set;
		}

		[DisplayName("Abrechnung für"), DataMember]
		public string AbrechnungFuer
		{
			get; set;
		}

		public string Kundennummer
		{
			get; set;
		}

		[DataMember]
		public string Artikelnummer
		{
			get; set;
		}

		[DataMember]
		public string Bezeichnung
		{
			get; set;
		}

		[DisplayName("Fällig am"), DataMember]
		public DateTime FaelligAm
		{
			get; set;
		}

		[DisplayName("ZR-Beginn"), DataMember]
		public DateTime ManZRBeginn
		{
			get; set;
		}

		[DisplayName("Endet am"), DataMember]
		public DateTime EndeDatum
		{
			get; set;
		}

		[DataMember, DisplayName("Betrag")]
		public decimal Betrag1
		{
			get; set;
		}

		public override string ToString()
		{
			// Line breaks in Bezeichnung become spaces; the end date, formatted day.month.year, is
			// appended only when it lies before MaxValue.
			return this.Artikelnummer + " " + this.Bezeichnung.Replace("\r\n", " ").Trim() + (EndeDatum < DateTime.MaxValue ? String.Format(" (endet am {0:dd.MM.yyyy})", EndeDatum) : String.Empty);
		}
	}
}
