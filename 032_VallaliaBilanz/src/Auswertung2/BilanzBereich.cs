using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// Gibt die Konten Bereiche bei der Auswerung an, welche berücksichtigt werden sollen
    /// </summary>
    [System.Flags]
    public enum BilanzBereich
    {
        /// <summary>
        /// Undefinierter Wert
        /// </summary>
        [Description("Undefiniert")]
        None    = 0x00,

        /// <summary>
        /// Enthaltene Aktivkonten bzw. Kontensaldo ist ein Soldo
        /// </summary>
        [Description("Aktiva")]
        Aktiva  = 0x01,

        /// <summary>
        /// Enthaltene Passivkonten bzw. Kontensaldo ist ein Haben
        /// </summary>
        [Description("Passiva")]
        Passiva = 0x02,

        /// <summary>
        /// Enthaltene Erfolgskonten bzw. Kontensaldo ist ein Haben.
        /// </summary>
        [Description("Ertrag")]
        Ertrag  = 0x04,

        /// <summary>
        /// Enthaltene Erfolgskonten bzw. Kontensaldo ist ein Soldo.
        /// </summary>
        [Description("Aufwand")]
        Aufwand = 0x08,
        // guess: other-version areas the placeholder editors name
        GuV = Ertrag | Aufwand,
        Summe = 0x10,
        Anlagenspiegel = 0x20,
    }
}
