namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Schnitstelle auf die  y-Achse für eine Reihe des Diagramm
    /// </summary>
    public interface IChartAxisY {

        /// <summary>
        /// Titel auf die y-Achse ist sichtbar
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Position der Achse
        /// </summary>
        ChartAxisPositionEnum Position { get; set; }

        /// <summary>
        /// Y-Achsentitel
        /// </summary>
        string Titel { get; set; }

    }

}
