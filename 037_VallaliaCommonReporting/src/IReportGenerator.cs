using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Reporting
{
    /// <summary>
    /// Describes one report: its identity by SbNumber and SbName, its page size and the per-page
    /// layout hooks. The PageSize property is a System.Windows.Size and not the PageSize enum of
    /// this namespace. reservedHeight must hold the space kept free for the sections.
    /// </summary>
    public interface IReportGenerator
    {
        /// <summary>
        /// Die Seitengröße des Berichts.
        /// </summary>
        Size PageSize { get; }

        /// <summary>
        /// Die eindeutige Kennungsnummer dieses Berichts.
        /// </summary>
        int SbNumber { get; }

        /// <summary>
        /// Der eindeutige Name dieses Berichts.
        /// </summary>
        string SbName { get; }

        /// <summary>
        /// Erstelle das Seitenlayout für den aktuellen Bericht
        /// </summary>
        /// <param name="creator">Bezug zur PageCreator-Instanz</param>
        /// <param name="reservedHeight">Muss die reservierte Platz für die Sections enthalten.</param>
        /// <returns>Das Seiten-Grid</returns>
        Grid CreatePageLayout(PageCreator creator, out double reservedHeight);

        /// <summary>
        /// Finalisiere die aktuelle Seite.
        /// </summary>
        /// <param name="creator">Bezug zur PageCreator-Instanz</param>
        /// <param name="layoutGrid">Bezug zum Layout Grid</param>
        void FinalizePage(PageCreator creator, Grid layoutGrid);

        /// <summary>
        /// Holt eine Liste von ValueParseProviders, welche global während der Paginierung verwendet werden.
        /// </summary>
        /// <returns>Eine IEnumerable von <see cref="IValueParseProvider"/>.</returns>
        IEnumerable<IValueParseProvider> GetValueParseProviders();
    }
}
