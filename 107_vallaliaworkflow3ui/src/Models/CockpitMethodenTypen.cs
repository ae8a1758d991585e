/*
 * Enumerates four ways of using cockpits; each value carries a Description for display and a
 * ShortHelp text, and the explicit numbers 0 to 3 fix each option's integer value.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Attributes;

namespace vallalia.workflow3.ui.Models
{
    public enum CockpitMethodenTypen
    {
        /// <summary>
        /// Zero is the enum default, so an unassigned value means no cockpits are used.
        /// </summary>
        [Description("Keine Cockpits")]
        [ShortHelp("Es werden nur Prüfergruppen und keine Cockpits verwendet.")]
        Keine = 0,
        /// <summary>
        /// This is the only cockpit option that offers every cockpit without filtering by process
        /// position.
        /// </summary>
        [ShortHelp("Es werden alle Cockpits angeboten. Bei Verwendung eines Cockpits wird aus dessen ZIS-Daten " +
                   "die Prüfergruppe ermittelt.")]
        [Description("Cockpits für Prüfergruppen")]
        AusHauptMandant = 1,
        /// <summary>
        /// Enova and EnovaKonten filter cockpits the same way; they differ only in the account
        /// assignment.
        /// </summary>
        [ShortHelp("Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen " +
                   "enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet. Bei Verwendung " +
                   "eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt.")]
        [Description("Cockpits zur Dokumentenablage")]
        Enova = 2,
        /// <summary>
        /// This is the highest value, and its help text is Enova's with the counter-account rule
        /// added.
        /// </summary>
        [ShortHelp("Es werden nur Cockpits angeboten, die jeweils eine der unten ausgewählten Prozess-Positionen " +
                   "enthalten. An diese wird dann beim Buchen das Dokument zusätzlich angeheftet. Bei Verwendung " +
                   "eines Cockpits wird auch aus dessen ZIS-Daten die Prüfergruppe ermittelt. Außerdem kann einer " +
                   "Aufgabenposition ein Konto zugewiesen werden: Dieses wird dann bei Auswahl der Position " +
                   "automatisch als Gegenkonto verwendet.")]
        [Description("Cockpits zur Dokumentenablage und Gegenkontoermittlung")]
        EnovaKonten = 3,
    }
}
