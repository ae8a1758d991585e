using System.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;

namespace Vallalia.Beratung {
    /// <summary>
    ///  Gibt die Registerdaten vom Mandanten zurück
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum MdRegisterWerte {

        /// <summary>
        /// Nummer im Register
        /// </summary>
        Nummer,

        /// <summary>
        /// Registerart
        /// </summary>
        Registerart,

        /// <summary>
        /// Name des AMtsgerichts
        /// </summary>
        Amtsgericht,

        /// <summary>
        /// Datum der Enzragung
        /// </summary>
        [Description("Datum der Eintragung")]
        DatumEintragung,

        /// <summary>
        /// Abteilung
        /// </summary>
        Abteilung,
    }
}
