using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;

namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    /// <summary>
    /// Welches Overlay soll im Psv auf Tabelle angezeigt werden.
    /// </summary>
    enum SolmeRexOverlayAreasTabelle
    {
        /// <summary>
        /// No overlay shown; the table edit bar stays visible.
        /// </summary>
        None,
        /// <summary>
        /// Die Auswahl des Buchungsgruppen-Overlay. Der gesamte Steuerelementebereich wird überlagert (includiert das Journal). Die TabbleeditBar wird überlagert.
        /// </summary>
        Buchungsgruppe,
        /// <summary>
        /// Die Bemessungsgrundlagenbearbeiten. Der gesamte Steuerelementebereich wird überlagert (includiert das Journal). Die TabbleeditBar wird überlagert.
        /// </summary>
        Bemessungsgrundlage,
        /// <summary>
        /// Steht in der Tabellenliste rechts. Bei einem Split-Kontakt wird für den TabbleneditOverlay angezeigt.
        /// </summary>
        TabellenBilden
    }

}
