using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Check
{
    /// <summary>
    /// Values run from 1 to 8 without Flags, so each value names exactly one property. Funktion and
    /// Steuerbereich have no Description, while the others carry a longer German label.
    /// </summary>
    public enum CheckedSachkontoPropertyTypes
    {
        None = 0, 
        /// <summary>
        /// Bezeichnung Fibu
        /// </summary>
        [Description("Kontobezeichnung Fibu")]
        BezeichnungFibu = 1,
        /// <summary>
        /// Hauptkonto
        /// </summary>
        [Description("Hauptkonto")]
        HauptKonto = 2,
        /// <summary>
        /// Funktion
        /// </summary>
        Funktion = 3, 
        /// <summary>
        /// BilanzGuv
        /// </summary>
        [Description("Kontenzuordnung Bilanz")]
        BilanzGuv = 4,
        /// <summary>
        /// BilanzGuv43
        /// </summary>
        [Description("Kontenzuordnung 4/3")]
        BilanzGuv43 = 5,
        /// <summary>
        /// Steuerbereich
        /// </summary>
        Steuerbereich = 6,
        /// <summary>
        /// Steuerschluessel
        /// </summary>
        [Description("Steuerschlüssel")]
        Steuerschluessel = 7,
        /// <summary>
        /// DavonPositionen
        /// </summary>
        [Description("Davon-Positionen")]
        DavonPositionen = 8
    }
}
