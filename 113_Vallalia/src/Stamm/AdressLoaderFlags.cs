using System;

namespace Vallalia.Stamm 
{
    /// <summary>
    /// Gibt an, welche Daten beim Laden der Adressen geladen werden sollen.
    /// </summary>
    [Serializable()]
    [Flags()]
    public enum AdressLoaderFlags
    {
        /// <summary>
        /// Keine Daten werden geladen.
        /// </summary>
        None                = 0x0,
        /// <summary>
        /// Bankverbindungen werden geladen.
        /// </summary>
        Bankverbindungen    = 0x1,
        /// <summary>
        /// Es werden die Kommunikationsdaten (Telefon, Fax, eMail, WWW) geladen
        /// </summary>
        Kommunikationsdaten = 0x2,
        /// <summary>
        /// Es werden die Selektionsarten geladen.
        /// </summary>
        Selektionsarten     = 0x4,
        /// <summary>
        /// Es werden die Verknüpfungen geladen.
        /// </summary>
        Verknuepfungen      = 0x8,
        /// <summary>
        /// Es werden alle verfügbaren Informationen geladen
        /// </summary>
        All = Bankverbindungen | Kommunikationsdaten | Selektionsarten | Verknuepfungen
    }
}
