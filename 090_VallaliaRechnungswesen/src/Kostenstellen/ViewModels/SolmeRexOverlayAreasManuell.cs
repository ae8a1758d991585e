using Vallalia.Rechnungswesen.Kostenstellen.ViewModels;

namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    /// <summary>
    /// Welches Overlay soll im Psv auf Manuell angezeigt werden.
    /// </summary>
    enum SolmeRexOverlayAreasManuell
    {
        /// <summary>
        /// No overlay shown.
        /// </summary>
        None,
        /// <summary>
        /// Tabellenzeile wird angezeigt um sie zu bearbeiten.
        /// </summary>
        TabellenBearbeiten,
        /// <summary>
        /// Steht in der Tabellenliste rechts. Bei einem Split-Kontakt wird für den TabbleneditOverlay angezeigt.
        /// </summary>
        TabellenBilden
    }

}
