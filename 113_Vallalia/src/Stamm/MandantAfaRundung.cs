using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, wie die Rundung der unter Verwendung von Komma-Zahlen
    /// ermittelten monatlichen Afa-Liste an die Währungs-Genauigkeit (2
    /// Kommastellen) angepaßt werden soll, bevor ein innerjährlicher
    /// Übertrag des (exakten) Restbuchwertes auf eine der folgenden Perioden
    /// ausgelöst wird. Fall 'AufundAbgerundet' muß sowohl AufgerundeterRBW
    /// mindestens gleich AbgerundeterRBW sein, als auch muß die Summe der
    /// Abschreibungen beider Versionen < RestwertWohl sein.
    /// </summary>
    [Serializable()]
    public enum MandantAfaRundung : byte
    {
        /// <summary>
        /// Zero is rounding up; member names are used as stored values and must not be renamed.
        /// </summary>
        Aufrunden = 0,
        Abrundem,
        Kaufmaenisch
    }
}
