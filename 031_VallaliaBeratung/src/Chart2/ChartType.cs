namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Aufzählungstyp - Diagrammtyp
    /// </summary>
    public enum ChartType {
        /// <summary>
        /// lineares Diagramm, Böxplot
        /// </summary>
        LineChart,
        /// <summary>
        /// Balkendiagramm, 2d, gruppiert horizontal
        /// </summary>
        BarChart,
        /// <summary>
        /// Balkendiagramm, 3D, gruppiert horizontal
        /// </summary>
        BarChart3D,
        /// <summary>
        /// Balkendiagramm, 3D, ungruppiert horizontal
        /// </summary>
        Stack3DBarChart,
        /// <summary>
        /// Säulendiagramm, 2d, gruppiert vertikal
        /// </summary>
        ColumnChart,
        /// <summary>
        /// Säulendiagramm, 3D, gruppiert vertikal
        /// </summary>
        ColumnChart3D,
        /// <summary>
        /// Säulendiagramm, 3D, ungruppiert vertikal
        /// </summary>
        Stack3DColumnChart,
        /// <summary>
        /// Flächendiagramm, 2D
        /// </summary>
        AreaChart,
        /// <summary>
        /// kreisdiagramm, 2d
        /// </summary>
        PieChart,
        /// <summary>
        /// Kreisdiagramm, 3D
        /// </summary>
        PieChart3D,
        /// <summary>
        /// lineares Diagramm, 3D
        /// </summary>
        LineChart3D,
        /// <summary>
        /// wie ColumnChart3D, jedoch mit Zylindern als Spalten
        /// </summary>
        CylinderColumnChart3D,
        /// <summary>
        /// wie Stack3DColumnChart, jedoch mit Zylindern als Spalten
        /// </summary>
        CylinderStackColumnChart3D,
        /// <summary>
        /// wie BarChart3D, jedoch mit Zylindern als Spalten
        /// </summary>
        CylinderBarChart3D,
        /// <summary>
        /// wie Stack3DBarChart, jedoch mit Zylindern als Spalten
        /// </summary>
        CylinderStackBarChart3D
    }

}
