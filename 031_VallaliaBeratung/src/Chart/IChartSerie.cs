using System.Collections.Generic;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Schnitstelle auf eine Reihe des Diagramm
    /// </summary>
    public interface IChartSerie {

        /// <summary>
        /// Reihennummer
        /// </summary>
        int Nummer { get; set; }

        /// <summary>
        /// Reihenbezeichnung
        /// </summary>
        string Bezeichnung { get; set; }

        /// <summary>
        /// Reihenfarbe
        /// </summary>
        System.Drawing.Color Color { get; set; }

        /// <summary>
        /// Spaltenwerte
        /// </summary>
        List<IChartSerieValues> XGruppen { get; set; }

    }

}
