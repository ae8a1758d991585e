/*
 * Three ways of handling Kostenstellen, each with a Description label and ShortHelpAttribute help
 * text.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Workflow
{
    /// <summary>
    /// The members have the implicit values Keine = 0, AusHauptMandant = 1 and Enova = 2, so
    /// reordering them changes their numbers.
    /// </summary>
    public enum KostenstellenMethodenTypen
    {
        [Description("Keine Kostenstellen"), ShortHelpAttribute("Es werden keine Kostenstellen verwendet und in der Belegeingabe nicht angeboten.")]
        Keine,
        [Description("Aus Mandant wählen"),
         ShortHelpAttribute(
             "In der Belegeingabe werden die Kostenstellen des jeweiligen Mandanten zur Eingabe angeboten.")]
        AusHauptMandant,
        /// <summary>
        /// The help text says the Cockpit number must start with a prefix that is then dropped from
        /// the Kostenstelle number.
        /// </summary>
        [Description("Aus Cockpit"),
         ShortHelpAttribute(
             "Die Kostenstelle wird automatisch aus der Cockpit-Nummer erzeugt, wenn diese mit dem folgenden Präfix beginnt. Der Präfix ist nicht Teil der Kostenstellennummer.")]
        Enova
    }
}
