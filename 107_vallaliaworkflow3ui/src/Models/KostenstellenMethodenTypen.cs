using System.ComponentModel;
using Vallalia.Common.OsTools.Attributes;

namespace vallalia.workflow3.ui.Models
{
    public enum KostenstellenMethodenTypen
    {
        [Description("Keine Kostenstellen")]
        [ShortHelp("Es werden keine Kostenstellen verwendet und in der Belegeingabe nicht angeboten.")]
        Keine = 0,
        [ShortHelp("In der Belegeingabe werden die Kostenstellen des jeweiligen Mandanten zur Eingabe angeboten.")]
        [Description("Aus Mandant wählen")]
        AusHauptMandant = 1,
        /// <summary>
        /// Example: with prefix "SOLMEREX", cockpit "SOLMEREX4711" yields cost centre 4711. A cockpit without
        /// the prefix yields no cost centre.
        /// </summary>
        [ShortHelp("Die Kostenstelle wird automatisch aus der Cockpit-Nummer erzeugt, wenn diese mit dem folgenden " +
                   "Präfix beginnt. Der Präfix ist nicht Teil der Kostenstellennummer.")]
        [Description("Aus Cockpit")]
        Enova = 2,
    }
}
