/*
 * Contract for x-axis settings: visibility, position, title, and optional own column labels.
 */
using System.Collections.Generic;

namespace Vallalia.Beratung.Chart {
    public interface IChartAxisX {

        bool Visible { get; set; }

        ChartAxisPositionEnum Position { get; set; }

        string Titel { get; set; }

        bool AllowOwnBezeichnung { get; set; }

        /// <summary>
        /// Own column labels as numbered IChartXTitle entries.
        /// </summary>
        List<IChartXTitle> OwnBezeichnung { get; set; }

    }

}
