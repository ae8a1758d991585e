using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Definiert die Phasen eines Vorgangs, von Erfassung bis Rechnung oder ...
    /// </summary>
    [TypeConverter(typeof(VorgangStatusConverter))]
    public enum VorgangStatus
    {

        /// <summary>
        /// The nonzero values here are character codes: Offen 79 is 'O', Abgerechnet 65 'A', Intern
        /// 73 'I', OhneBerechnung 78 'N', Fertig 70 'F', Unterbrochen 85 'U'. A new status should
        /// keep this scheme, and the numbers must not change once stored.
        /// </summary>
        Undefiniert = 0,

        /// <summary>
        /// Vorgang ist offen
        /// </summary>
        Offen = 79,

        /// <summary>
        /// Vorgang ist schon in Rechnung gestellt
        /// </summary>
        Abgerechnet = 65,

        /// <summary>
        /// Vorgang wird intern und/oder KU geführt
        /// </summary>
        Intern = 73,

        /// <summary>
        /// Vorgang wird ohne Rechnung geführt
        /// </summary>
        OhneBerechnung = 78,

        /// <summary>
        /// Fertig entspricht dem alten OK, nur Vollständig fertig gemacht.
        /// </summary>
        Fertig = 70,
        /// <summary>
        /// Vorgang wird unterbrochen (angehalten, nicht abrechenbar)
        /// </summary>
        Unterbrochen = 85
    }
}
