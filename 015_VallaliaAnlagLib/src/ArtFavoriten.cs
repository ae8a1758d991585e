using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary> Muster-Favoriten an/ausschalten und sortieren. </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum ArtFavoriten
    {
        /// <summary> Alle Masken. </summary>
        Alle,
        /// <summary> Ändern Einstellungen im Mandanten. </summary>
        Mandant,
        /// <summary> Ändern Einstellungen je Benutzer/Sachbearbeiter. </summary>
        Sachbearbeiter,
    }
}
