using System.ComponentModel;

using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Workflow
{
	/// <summary>
	/// Regelt das Verhalten bei der Ermittlung der Prüfergruppe bzw. Anheftmethode.
	/// </summary>
	public enum CockpitMethodenTypen
	{
		/// <summary>
		/// Es werden keine Cockpits angeboten.
		/// </summary>
		[ShortHelp("Es werden nur Prüfergruppen und keine Cockpits verwendet.")]
		[Description("Keine Cockpits")]
		Keine = 0,
		/// <summary>
		/// Es werden alle Cocpits angeboten. Bei Verwendung eines Cockpits wird aus dessen ZIS-Daten die Prüfergruppe ermittelt.
		/// </summary>
		[ShortHelp("Es werden alle Cockpits angeboten. Bei Verwendung eines Cockpits wird aus dessen ZIS-Daten die Prüfergruppe ermittelt.")]
		[Description("Cockpits für Prüfergruppen")]
		AusHauptMandant = 1,
		/// <summary>
		/// Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet.
		/// Bei Verwendung eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt.
		/// </summary>
		[ShortHelp("Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet. Bei Verwendung eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt.")]
		[Description("Cockpits zur Dokumentenablage")]
		Enova = 2,
		/// <summary>
		/// Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet.
		/// Bei Verwendung eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt.
		/// Außerdem kann einer Aufgabenposition ein Konto zugewiesen werden: Dieses wird dann bei Auswahl der Position automatisch als Gegenkonto verwendet.
		/// </summary>
		[ShortHelp("Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet. Bei Verwendung eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt. Außerdem kann einer Aufgabenposition ein Konto zugewiesen werden: Dieses wird dann bei Auswahl der Position automatisch als Gegenkonto verwendet.")]
		[Description("Cockpits zur Dokumentenablage und Gegenkontoermittlung")]
		EnovaKonten = 3
	}
}
