using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Typ der Methode später auszuführender Methode für die Übernahme der angezeigten Daten in die Reihengruppen
    /// </summary>
    /// <param name="Diagramm">Diagramm</param>
    /// <param name="serie">Reihe</param>
    /// <param name="group">Spaltengruppe</param>
    /// <returns>Ergebnis</returns>
    public delegate DialogResult SetChartValues(IDiagramm Diagramm, IChartSerie serie, IChartSerieValues group);

}
