using System;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// The value of a series in one group. <see cref="UserData"/> holds the formula the user set
    /// (placeholders allowed); <see cref="Value"/> is what it gave when the chart was drawn.
    /// </summary>
    [Serializable]
    public class ChartSerieValue {

        public ChartSerieValue() {
        }

        public ChartSerieValue(ChartGroup chartGroup, string userData) {
            this.ChartGroup = chartGroup;
            this.UserData = userData;
        }

        public ChartGroup ChartGroup { get; set; }

        public decimal Value { get; set; }

        public string UserData { get; set; }
    }
}
