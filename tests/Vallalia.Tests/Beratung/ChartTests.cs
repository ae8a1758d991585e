using System.Drawing;
using Vallalia.Beratung.Chart;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class ChartTests
    {
        [Fact]
        public void ChangedSeriesAreTrackedByNumber()
        {
            var umsatz = new ChartSerie(1) { Bezeichnung = "Umsatz", Color = Color.Blue };
            var kosten = new ChartSerie(2) { Bezeichnung = "Kosten" };
            var changed = new ChartSerieChangedCollection();

            changed.Add(umsatz);
            var eintrag = changed.Add(kosten);

            Assert.Equal(2, changed.Count);
            Assert.Same(kosten, eintrag.Serie);
            Assert.True(changed.Exists(umsatz));
            Assert.Equal(1, changed.GetIndex(2));
            Assert.Same(umsatz, changed.GetData(1).Serie);

            changed.Remove(umsatz);
            changed.Remove(7);

            Assert.False(changed.Exists(1));
            Assert.Equal(-1, changed.GetIndex(umsatz));
            Assert.Null(changed.GetData(1));
            Assert.Single(changed);
        }
    }
}
