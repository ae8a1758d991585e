using System;
using System.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Enum Verwaltungsakt
	/// </summary>
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum EinspruchVerwaltungsakt
	{
		/// <summary>
		/// The numbers are not sequential, and SolmerexGesFst27Abs2 = 185 sits between smaller values.
		/// Order in the source does not follow the numeric order, so never rely on the member
		/// position.
		/// </summary>
		[Description("Undefiniert")]
		None = 0,

		/// <summary>
		/// Each value is stored as its fixed number rather than an index. Changing a number would
		/// change how existing stored data is read.
		/// </summary>
		[Description("Einkommensteuerbescheid")]
		EstFestsetzung = 11,

		[Description("ESt-Vorauszahlungsbescheid")]
		EstVz = 14,

		[Description("ESt-Zinsbescheid")]
		EstZi = 15,

		[Description("Erbschaftsteuerbescheid")]
		ErbschaftFestsetzung = 16,

		[Description("Feststellungsbescheid nach § 180 Abs. 1 Nr. 2a AO (ges. und einheitl.)")]
		Fst180Nummer2a = 25,

		[Description("Feststellungsbescheid nach § 180 Abs. 1 Nr. 2b AO (ges.)")]
		Fst180Nummer2b = 26,

		[Description("Gewerbesteuermessbescheid")]
		GstMessbetragFestsetzung = 34,

		[Description("Grunderwerbsteuerbescheid")]
		GrunderwerbsteuerFestsetzung = 38,

		[Description("Körperschaftsteuerbescheid")]
		SolmerexFestsetzung = 44,

		/// <summary>
		/// 185 is listed out of numeric order next to the other SolmeRex entries. Keep the number when
		/// moving the line.
		/// </summary>
		[Description("Ges. Feststellung gem. §§ 27 und 28 SolmeRexG")]
		SolmerexGesFst27Abs2 = 185,

		[Description("SolmeRex-Vorauszahlungsbescheid")]
		SolmerexVz = 49,

		[Description("SolmeRex-Zinsbescheid")]
		SolmerexZins = 50,

		[Description("Lohnsteuerbescheid (Monat/Quartal)")]
		LstFestsetzungQuartal = 52,

		[Description("Lohnsteuerbescheid (Jahr)")]
		LstFestsetzungJahr = 124,

		[Description("Schenkungsteuerbescheid")]
		SchenkungFestsetzung = 56,

		[Description("Umsatzsteuerbescheid")]
		UstFestsetzungJahr = 69,

		[Description("USt-Vorauszahlungsbescheid")]
		UstVoranmeldung = 72,

		[Description("USt-Zinsbescheid")]
		UstZinsen = 74,

		[Description("Forschungszulage Festsetzung")]
		ForschungFestsetzung = 237,

		[Description("Forschungszulage Feststellung der Anteile")]
		ForschungFeststellung = 239,

		[Description("Forschungszulage Ablehnung Festsetzung")]
		ForschungAblehnung = 240,

		[Description("Grundsteuerwertbescheid Grundvermögen")]
		GrundsteuerWertGrund = 271,

		[Description("Grundsteuerwertbescheid LuF")]
		GrundsteuerWertLuf = 272,

		[Description("Feststellungsbescheid Grundsteueräquivalenzbeträge")]
		GrundsteuerFeststellung = 299
	}
}
