using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;

namespace Vallalia.Beratung {
    /// <summary>
    ///  Gibt die Werte vom Mandanten zurück
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdRechtsformWerte {

        /// <summary>
        /// Rechtsform
        /// </summary>
        Rechtsform,

        /// <summary>
        /// FRüher Rechtsform
        /// </summary>
        [Description("frühere Rechtsform")]
        FruehereRechtsform,

        /// <summary>
        /// Änderungsdatum der Rechtsform
        /// </summary>
        [Description("Änderungsdatum der Rechtsform")]
        AenderungsdatumRechtsform,
    }
}
