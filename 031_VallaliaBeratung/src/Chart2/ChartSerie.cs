using System;
using System.Collections.Generic;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// A series of a chart: its title (placeholders allowed) and one value per group.
    /// </summary>
    [Serializable]
    public class ChartSerie {

        public ChartSerie() {
            this.Values = new List<ChartSerieValue>();
        }

        public ChartSerie(string bezeichnung)
            : this() {
            this.Bezeichnung = bezeichnung;
        }

        public string Bezeichnung { get; set; }

        public List<ChartSerieValue> Values { get; set; }

        /// <summary>
        /// The value of this series in the group with the given number, or null.
        /// </summary>
        public ChartSerieValue FindValue(int gruppenNummer) {
            foreach (ChartSerieValue value in this.Values) {
                if (value.ChartGroup != null && value.ChartGroup.Nummer == gruppenNummer)
                    return value;
            }
            return null;
        }

        public override string ToString() {
            return this.Bezeichnung ?? string.Empty;
        }
    }
}
