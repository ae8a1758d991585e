using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Adressentypen
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Adressentypen
    {
        /// <summary>
        /// Standard
        /// </summary>
        [Description("Standard")]
        Default = 0,
        /// <summary>
        /// Empfängeradresse
        /// </summary>
        [Description("Empfängeradresse")]
        Empfaenger=1
    }

    
}
