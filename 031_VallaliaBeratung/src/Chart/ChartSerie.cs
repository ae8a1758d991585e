/*
 * Holds one data series of a chart: a number, a label, a color and a list of value groups. Each
 * property reads or writes its field directly, with no validation or copying.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Beratung.Chart
{
    [System.Serializable]
    public class ChartSerie : IChartSerie
    {
        /// <summary>
        /// Starts as an empty list, so values can be added to XGruppen at once; the setter can
        /// still replace it with null.
        /// </summary>
        private List<IChartSerieValues> xGruppen = new List<IChartSerieValues>();
        #region IChartSerie Members

        public int Nummer
        {
            get { return this.nummer; }
            set { this.nummer = value; }
        }
        private int nummer;

        public string Bezeichnung
        {
            get { return this.bezeichnung; }
            set { this.bezeichnung = value; }
        }
        private string bezeichnung;

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
        private Color color;
        
        /// <summary>
        /// The setter stores the caller's list itself, so later changes to that list show up in the
        /// series.
        /// </summary>
        public virtual List<IChartSerieValues> XGruppen
        {
            get { return xGruppen; }
            set { xGruppen = value; }
        }
        #endregion

        public ChartSerie()
        {
        }

        /// <summary>
        /// Sets only Nummer; Bezeichnung stays null and Color stays at its default, empty value.
        /// </summary>
        public ChartSerie(int nummer)
        {
            this.Nummer = nummer;
        }
    }
}
