/*
 * Declares the filter choices for document lists, such as document type, status, archive state,
 * recharge state, ownership and export target. Where a Description attribute is present, it
 * supplies the display text for that value. Values without one carry only their identifier.
 */
using System.ComponentModel;

namespace vallalia.workflow3.ui.Models
{
    enum Typ { Alle, [Description("Rechn. / Gutschr.")] Belege, Rechnungen, Gutschriften }
    enum ExportZiele { None, Vallalia, Nesy, Torderel, CSV_XML /* guess: appended for 108 Ini.ExportZiel */ }
    enum Status
    {
        Alle,
        [Description("Von mir angelegt")] MeineAngelegten,
        [Description("Meine zu prüfen")] MeineUngeprueft,
        [Description("Meine geprüften")] MeineGeprueft,
        [Description("Ungeprüft")] Ungeprueft,
        [Description("Geprüft")] Geprueft,
        Zugestimmt,
        Abgelehnt,
    }
    enum ArchivStatus
    {
        Alle, Gebucht, Storniert,
        [Description("An Torderel übergeben")]
        Gedatevt
    }
    enum Weiterberechnung
    {
        Alle,
        [Description("Nicht weiterberechnen")] Normal,
        [Description("Weiterberechnen")] Weiterberechnung
    }
    enum Weiterberechnet
    {
        Alle,
        [Description("Nicht weiterberechnet")] Normal,
        [Description("Weiterberechnet")] Weiterberechnet
    }
    enum Zuordnung { Eigene, Alle }
}
