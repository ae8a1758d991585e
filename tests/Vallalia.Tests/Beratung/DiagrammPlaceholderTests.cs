using Vallalia.Beratung;
using Vallalia.Beratung.Chart2;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    /// <summary>The chart placeholder's value: DiagrammEditor stores the edited chart packed (ConvertFromDiagramm) and reads it
    /// back the next time (ConvertToDiagramm).</summary>
    public class DiagrammPlaceholderTests
    {
        [Fact]
        public void AnEditedChartIsReadBackFromItsPlaceholderValue()
        {
            var diagramm = new Diagramm2();
            diagramm.AddGroup("Umsatz 2025");

            string wert = BausteinKuerzelSonstiges.ConvertFromDiagramm(diagramm);
            Diagramm2 gelesen = BausteinKuerzelSonstiges.ConvertToDiagramm(wert);

            Assert.Equal("Umsatz 2025", Assert.Single(gelesen.ChartGroups).Bezeichnung);
        }
    }
}
