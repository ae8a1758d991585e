/*
 * Holds one X-axis title of a chart, a number and a display text, behind properties that pass
 * straight through to their fields.
 */
namespace Vallalia.Beratung.Chart
{
    [System.Serializable]
    public class ChartXTitle : IChartXTitle
    {
        #region IChartXTitle Members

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

        #endregion

        public ChartXTitle()
        {
        }

        /// <summary>
        /// Sets only the text; Nummer stays 0.
        /// </summary>
        public ChartXTitle(string bezeichnung)
        {
           this.Bezeichnung = bezeichnung;
        }

        /// <summary>
        /// Sets only the number; Bezeichnung stays null.
        /// </summary>
        public ChartXTitle(int nummer)
        {
            this.Nummer = nummer;
        }
    }
}
