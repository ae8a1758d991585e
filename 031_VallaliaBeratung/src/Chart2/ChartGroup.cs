using System;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// A group (category on the X axis) of a chart: each series has one value per group, found
    /// through the group's number. The title may hold placeholders, replaced when the chart is
    /// drawn.
    /// </summary>
    [Serializable]
    public class ChartGroup {

        public ChartGroup() {
        }

        public ChartGroup(int nummer, string bezeichnung) {
            this.Nummer = nummer;
            this.Bezeichnung = bezeichnung;
        }

        public int Nummer { get; set; }

        public string Bezeichnung { get; set; }

        public override string ToString() {
            return this.Bezeichnung ?? string.Empty;
        }
    }
}
