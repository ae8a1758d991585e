using System;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Names the value of a series whose formula (<see cref="ChartSerieValue.UserData"/>) is to be
    /// edited; the handler sets the new formula on it.
    /// </summary>
    public class EditChartSerieEventArgs : EventArgs {

        private readonly ChartSerieValue serieValue;

        public EditChartSerieEventArgs(ChartSerieValue serieValue) {
            if (serieValue == null)
                throw new ArgumentNullException(nameof(serieValue));
            this.serieValue = serieValue;
        }

        public ChartSerieValue SerieValue {
            get { return this.serieValue; }
        }
    }
}
