/*
 * Classifies the comments attached to a note, from manual entries to logged changes, links and Lea
 * records; Unbekannt = 0 is the default.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Notiz Kommentar Typ
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum NotizKommentarTyp
    {
        Unbekannt = 0,
        Manuell,
        FachbereichGeaendert,
        StatusGeaendert,
        PersonHinzu,
        PersonWeg,
        /// <summary>
        /// The Hinzu and Weg members come in add and remove pairs, for example SbHinzu (6) and
        /// SbWeg (7), so code reacting to one usually has to handle both.
        /// </summary>
        SbHinzu,
        SbWeg,
        AnhangHinzu,
        [Description("Termin erstellt oder verknüpft")]
        TerminErstellt,
        Weitergeleitet,
        Geloescht,
        Wiederhergestellt,
        VorgangLink,
        PostbuchLink,
        BescheidLink,
        MandAuftragLink,
        [Description("Eine Lea-Erfassung für den Vorgang")]
        LeaErfassung
    }
}
