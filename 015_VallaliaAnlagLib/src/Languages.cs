using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Konstanten zum Ändern des Ergebnis-Exports. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Languages
    {
        /// <summary> Standard. </summary>
        [Description("Standard")]
        Default,
    }
}
