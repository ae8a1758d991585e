using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung {

    /// <summary>
    /// Herkunft des Logos
    /// </summary>
    [Editor(typeof(DescriptiveEnumUITypeEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum LogoHerkunft {

        /// <summary>
        /// Automatische Auswahl
        /// </summary>
        [Description("Automatisch")]
        Auto,

        /// <summary>
        /// Logo des Mandanten
        /// </summary>
        [Description("Mandantenlogo")]
        Mandant,

        /// <summary>
        /// Logo der Kanzlei
        /// </summary>
        [Description("Kanzleilogo")]
        Kanzlei,
    }
}
