/*
 * Contract for one numbered column group of a series, holding its IChartValue entries.
 */
using System.Collections.Generic;

namespace Vallalia.Beratung.Chart {
    public interface IChartSerieValues {

        int Nummer { get; set; }

        /// <summary>
        /// Werte einer Spalte
        /// </summary>
        List<IChartValue> Values { get; set; }

    }

}
