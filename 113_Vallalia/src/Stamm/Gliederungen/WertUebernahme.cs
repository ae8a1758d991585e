using System.ComponentModel;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Bestimmt welche Werte in eine Bilanzenposition übernommen werden.
    /// </summary>
    /// 
    [System.Serializable()]
    [System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum WertUebernahme
    {
        /// <summary>
        /// Alle Werte
        /// </summary>
        [System.ComponentModel.Description("Alle Werte")]
        Alle = 0,

        /// <summary>
        /// Nur negative Werte
        /// </summary>
        [System.ComponentModel.Description("Nur negativen Wert")]
        NurNegativenWert = -1,

        /// <summary>
        /// Nur positive Werte
        /// </summary>
        [System.ComponentModel.Description("Nur positiven Wert")]
        NurPositivenWert = 1
    }

}
