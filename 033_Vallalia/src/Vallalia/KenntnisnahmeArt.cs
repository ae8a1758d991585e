/*
 * Which notice or licence text a user has confirmed reading; explicit integer values keep stored
 * confirmations stable.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Die Art der Kenntnisnahmemarkierung für die Lizenzbedingungen
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Art der Info oder Anweisung, für welche die Kenntnisnahme bestätigt wird.")]
    public enum KenntnisnahmeArt
    {
        /// <summary>
        /// Zero is the default when the kind of confirmation is not set.
        /// </summary>
        [Description("Unbestimmt")]
        Unbestimmt = 0,

        [Description("Bestätigung der Lizenzbedingungen Elster, idR nur bei der Installation oder Update notwendig.")]
        ElsterLizenz = 1,

        /// <summary>
        /// Unlike the next value, this covers the data-protection instruction itself rather than
        /// information on how it is put into practice.
        /// </summary>
        [Description("Belehrung seitens Elster zum Datenschutz (DSGVO) und weitere Information.")]
        ElsterDatenschutzHinweis = 2,

        [Description("Information der Elster zur Umsetzung der DSGVO und weitere Information.")]
        ElsterInfoUmsetzungDSGVO = 3
    }
}
