using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Die Reiserichtung der Rechnungsstellung des Sb
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KalReiseRichtung
    {
        /// <summary>
        /// No direction chosen; zero is the default for new records.
        /// </summary>
        None = 0,
        /// <summary>
        /// The label attribute supplies the text shown in lists.
        /// </summary>
        [Description("Hin")]
        Hin = 1,
        /// <summary>
        /// Label "Rück", since the member name spells the umlaut as ue.
        /// </summary>
        [Description("Rück")]
        Rueck = 2
    }
}
