using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
	/// <summary>
	/// Kontenzuordnung-Art abfragen
	/// </summary>
	[Serializable]
	public enum KontenzuordnungArtEnum
	{
		/// <summary>
		/// 0 - Keine Art
		/// </summary>
		Keine = 0,

		/// <summary>
		/// 11 - Veranlagungsjahr-Art (VTS)
		/// </summary>
		VeranlagungsjahrVTS = 11,

		/// <summary>
		/// 21 - Zeitraum-Art (VTS)
		/// </summary>
		ZeitraumVTS = 21,

		/// <summary>
		/// 31 - Zeitraum-Art (XPath)
		/// </summary>
		ZeitraumXPath = 31,

		/// <summary>Spelling of KontenzuordnungManager.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		ZeitraumXpath = ZeitraumXPath
    }

	/// <summary>
	/// Saldo-Art: Soll-Saldo, Haben-Saldo, nur Soll-Saldo, nur Haben-Saldo
	/// </summary>
	[Serializable]
	public enum KontenzuordnungSaldoEnum
	{
		/// <summary>
		/// Soll-Saldo
		/// </summary>
		SollSaldo = 0,

		/// <summary>
		/// Haben-Saldo
		/// </summary>
		HabenSaldo = 1,

		/// <summary>
		/// Nur Soll-Saldo
		/// </summary>
		NurSollSaldo = 2,

		/// <summary>
		/// Nur Haben-Saldo
		/// </summary>
		NurHabenSaldo = 3
	}

	/// <summary>
	/// Programmart, die die Kontenzuordnung verwendet
	/// </summary>
	[Serializable]
	public enum KontenzuordnungProgrammArtEnum
	{
		/// <summary>
		/// Keine Programmart
		/// </summary>
		Keine = 0,

		/// <summary>
		/// Einkommensteuer
		/// </summary>
		Einkommensteuer = 10,

		/// <summary>
		/// Gewerbesteuer
		/// </summary>
		Gewerbesteuer = 20,

		/// <summary>
		/// Koerperschaftsteuer
		/// </summary>
		Koerperschaftsteuer = 30,

		/// <summary>
		/// Kapitalertragsteuer
		/// </summary>
		Kapitalertragsteuer = 60,

		/// <summary>
		/// IBV-Plausibilität bzw. XBRL
		/// </summary>
		IBV = 80,

		/// <summary>
		/// Ratingunterlagen
		/// </summary>
		Rating = 90,

		/// <summary>
		/// Einnahmen-Überschussrechnung
		/// </summary>
		EUeR = 100,
		Harhvt = 110 // guess: appended for KontenzuordnungManager
	}

	/// <summary>
	/// Kontenzuordnung-Typ abfragen
	/// </summary>
	[Serializable]
	public enum KontenzuordnungTypEnum
	{
		/// <summary>
		/// Typ ist noch nicht gesetzt
		/// </summary>
		Unbekannt = 0,

		/// <summary>
		/// Neu
		/// </summary>
		Neu = 1,

		/// <summary>
		/// Typ Mandant
		/// </summary>
		Mandant = 2,

		/// <summary>
		/// Typ Archiv
		/// </summary>
		Archiv = 3,

		/// <summary>
		/// Mandant und Archiv nicht vorhanden unbekannt
		/// </summary>
		Keine = 4,

		Berechnung = 5, // guess: appended for KontenzuordnungManager
		Leer = 6 // guess: appended for KontenzuordnungManager
	}

	/// <summary>
	/// Kontenzuordnung-Eigenschaft abfragen
	/// </summary>
	[Serializable]
	public enum KontenzuordnungUniqueEnum
	{
		/// <summary>
		/// Nicht einmalige Kontenzuordnung
		/// </summary>
		Nein = 0,

		/// <summary>
		/// Einmalige Kontenzuordnung
		/// </summary>
		Ja = 1
	}

	/// <summary>
	/// Kontenzuordnung-Restriction abfragen
	/// </summary>
	[Serializable]
	public enum KontenzuordnungRestrictionEnum
	{
		/// <summary>
		/// Keine Konten-Restriction
		/// </summary>
		Keine = 0,

		/// <summary>
		/// Nur GuV-Konten bei Kontenzuordnung über die GuV
		/// </summary>
		NurGuvKonten = 1,

		/// <summary>
		/// Nur Bilanzkonten bei Kontenzuordnung über Bilanz
		/// </summary>
		NurBilanzKonten = 2
	}
}
