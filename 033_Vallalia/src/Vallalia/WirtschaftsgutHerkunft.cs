/*
 * Selection modes for which assets are drawn in, numbered without gaps from 0 to 18. Each member's
 * Description text spells out its meaning, and several come in pairs where a Zeitraum variant
 * limits the same filter to a period.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[Description("Bestimmt woher/welche WG's herangezogen werden sollen")]
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum WirtschaftsgutHerkunft
	{
		[Description("Alle WG")]
		Alle = 0,

		[Description("WG ohne IAB")]
		WgOhneIAB = 1,

		[Description("WG mit IAB")]
		WgMitIAB = 2,

		/// <summary>
		/// The member names use Sb and Hb, while the Description text uses HR and SR for the same
		/// comparison.
		/// </summary>
		[Description("WG HR = SR")]
		SbGleichHb = 3,

		[Description("WG HR <> SR")]
		SbUngleichHb = 4,

		[Description("WG innerhalb des Zeitraumes")]
		ZeitraumAlle = 5,

		[Description("WG mit IAB innerhalb des Zeitraumes")]
		ZeitraumMitIAB = 6,

		[Description("WG ohne IAB innerhalb des Zeitraumes")]
		ZeitraumOhneIAB = 7,

		/// <summary>
		/// Selection is the only member whose Description refers to an account selection rather
		/// than to a property of the assets.
		/// </summary>
		[Description("Laut Konten Auswahl")]
		Selection = 8,

		[Description("WG mit S-AfA erlaubt")]
		WgSAfaErlaubt = 9,

		[Description("S-AfA erlaubt innerhalb des Zeitraumes")]
		ZeitraumSAfaErlaubt = 10,

		[Description("WG ohne gebildete IAB's")]
		AlleOhneGebildeteIAB = 11,

		[Description("WG ohne gebildete IAB's innerhalb des Zeitraumes")]
		ZeitraumAlleOhneGebildeteIAB = 12,

		[Description("gebildete IAB's ohne WJ Hinzurechnung")]
		AlleIabOhneWjHinzurechnung = 13,

		[Description("gebildete IAB's ohne WJ Hinzurechnung innerhalb des Zeitraumes")]
		ZeitraumAlleIabOhneWjHinzurechnung = 14,

		[Description("neue WG innerhalb des Zeitraumes")]
		ZeitraumNeu = 15,

		[Description("WG mit Vollabgang innerhalb des Zeitraumes")]
		ZeitraumVollabgang = 16,

		[Description("WG ohne temporäre")]
		AlleOhneTemporaere = 17,

		/// <summary>
		/// ZugewiesenAktuellesWJ is the highest code, 18.
		/// </summary>
		[Description("IAB im aktuellen Zeitraum einem Wirschaftsgut zugewiesen")]
		ZugewiesenAktuellesWJ = 18,
	}
}
