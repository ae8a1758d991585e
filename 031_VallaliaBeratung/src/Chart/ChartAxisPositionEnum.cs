namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Position der Achse
    /// </summary>
    public enum ChartAxisPositionEnum {

        /// <summary>
        /// untestimmt
        /// </summary>
        Unknow,

        /// <summary>
        /// oben liegend
        /// </summary>
        Top,

        /// <summary>
        /// unten liegend
        /// </summary>
        Bottom,

        /// <summary>
        /// links liegend
        /// </summary>
        Left,

        /// <summary>
        /// rechts liegend
        /// </summary>
        Right

    }

}
