using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Mögliche Suchtypen. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum Suchtyp
    {
        /// <summary> Kein Typ. </summary>
        Kein,
        /// <summary> Stern am Beginn. </summary>
        SternBeginn,
        /// <summary> Stern am Ende. </summary>
        SternEnde,
        /// <summary> Stern an beiden Enden. </summary>
        SternBeide,
        /// <summary> Exakte Suche. </summary>
        Exakt
    }
}
