using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Common
{
    /// <summary>
    /// Lizenzart
    /// </summary>
    public enum Lizenzarten
    {
        /// <summary>
        /// Zero marks that no license kind was determined; the native call that reads the license
        /// kind documents only 1 to 3 as results.
        /// </summary>
        None = 0,
        /// <summary>
        /// ETL-Lizenz.
        /// </summary>
        ETL = 1,
        /// <summary>
        /// vallalia-Menü.
        /// </summary>
        vallalia = 2,
        /// <summary>
        /// vallaliaMandant.
        /// </summary>
        Mandant = 3,
        /// <summary>
        /// hmSky-Menü.
        /// </summary>
        hmSky = 4
    }

    /// <summary>
    /// Lizenzrückgabewerte (Zweierkomplement).
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum VallaliaLizenzEnum
    {
        /// <summary>
        /// Bei einem externen Funktionsaufruf ist eine Ausnahme ausgelöst.
        /// </summary>
        [Description("Bei einem externen Funktionsaufruf ist eine Ausnahme ausgelöst.")]
        InteropError = 1024,

        /// <summary>
        /// Unbekannter Fehler.
        /// </summary>
        [Description("Unbekannter Fehler.")]
        UnknownError = 1025,

        /// <summary>
        /// Lizenz in Ordnung.
        /// </summary>
        [Description("Lizenz in Ordnung.")]
        LizenzInOrdnung = 1,

        /// <summary>
        /// Lizenzdatei nicht vorhanden oder defekt.
        /// </summary>
        [Description("Lizenzdatei nicht vorhanden oder defekt.")]
        KeineLizenzdatei = 0,

        /// <summary>
        /// Lizenzdatei enthält keine Lizenzen.
        /// </summary>
        [Description("Lizenzdatei enthält keine Lizenzen.")]
        KeineLizenzInLizenzdatei = -1,

        /// <summary>
        /// Gesuchte Lizenz nicht enthalten.
        /// </summary>
        [Description("Gesuchte Lizenz nicht enthalten.")]
        KeineLizenz = -2,

        /// <summary>
        /// Für gesuchte Lizenz keine Unterlizenzen vorhanden.
        /// </summary>
        [Description("Für gesuchte Lizenz keine Unterlizenzen vorhanden.")]
        KeineUnterlizenz = -3,

        /// <summary>
        /// Lizenz bzw. Unterlizenz abgelaufen.
        /// </summary>
        [Description("Lizenz bzw. Unterlizenz abgelaufen.")]
        LizenzAbgelaufen = -4,

        /// <summary>
        /// Zu wenige Lizenzen.
        /// </summary>
        [Description("Zu wenige Lizenzen.")]
        ZuWenigLizenzen = -5,

        /// <summary>
        /// Gesuchte Unterlizenz nicht vorhanden.
        /// </summary>
        [Description("Gesuchte Unterlizenz nicht vorhanden.")]
        UnterlizenzExistiertNicht = -6,

        // guess: appended for VallaliaLizenz (Status, wenn Lizenznehmer, Kundennummer oder Lizenzart nicht ermittelt werden konnten)
        Other = 1026,

        // guess: appended for VallaliaLizenz (CheckPflegeUI: fehlender Pflegevertrag; welchen Wert die native Prüfung dafür liefert, zeigt der Code nicht)
        NoInfo = 1027
    }
}
