using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// A chart as the chart placeholder stores it: its groups (categories), its series with one
    /// value per group, the chart type and where the legend goes. It is saved as XML text.
    /// </summary>
    [Serializable]
    public class Diagramm2 {

        public Diagramm2() {
            this.Typ = ChartType.ColumnChart;
            this.Legende = LegendPosition.Rechts;
            this.Series = new List<ChartSerie>();
            this.ChartGroups = new List<ChartGroup>();
        }

        public ChartType Typ { get; set; }

        public LegendPosition Legende { get; set; }

        public List<ChartSerie> Series { get; set; }

        public List<ChartGroup> ChartGroups { get; set; }

        /// <summary>
        /// The group with the given number, or null.
        /// </summary>
        public ChartGroup FindGroupOverNumber(int nummer) {
            foreach (ChartGroup group in this.ChartGroups) {
                if (group.Nummer == nummer)
                    return group;
            }
            return null;
        }

        /// <summary>
        /// A new group with the next free number, added at the end.
        /// </summary>
        public ChartGroup AddGroup(string bezeichnung) {
            int nummer = 0;
            foreach (ChartGroup group in this.ChartGroups)
                nummer = Math.Max(nummer, group.Nummer);
            ChartGroup result = new ChartGroup(nummer + 1, bezeichnung);
            this.ChartGroups.Add(result);
            return result;
        }

        public string SaveToString() {
            using (StringWriter writer = new StringWriter()) {
                new XmlSerializer(typeof(Diagramm2)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The chart saved by <see cref="SaveToString"/>; null for an empty or unreadable text.
        /// </summary>
        public static Diagramm2 TransformStringToD2(string text) {
            if (string.IsNullOrEmpty(text))
                return null;
            try {
                Diagramm2 result;
                using (StringReader reader = new StringReader(text))
                    result = (Diagramm2)new XmlSerializer(typeof(Diagramm2)).Deserialize(reader);
                // The text holds a copy of the group in each value: point the values back at the
                // chart's own groups, so a renamed group is the same object everywhere.
                foreach (ChartSerie serie in result.Series) {
                    foreach (ChartSerieValue value in serie.Values) {
                        ChartGroup group = value.ChartGroup != null ? result.FindGroupOverNumber(value.ChartGroup.Nummer) : null;
                        if (group != null)
                            value.ChartGroup = group;
                    }
                }
                return result;
            }
            catch (InvalidOperationException) {
                return null;
            }
        }
    }
}
