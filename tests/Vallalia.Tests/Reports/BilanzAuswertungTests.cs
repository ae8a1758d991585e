using Vallalia.Bilanz.Auswertung;
using Xunit;

namespace Vallalia.Tests.Reports
{
    /// <summary>
    /// The balance evaluation tree (032 BilanzAuswertung): a balance report takes the positions of the requested
    /// areas, sub-positions included, in outline order.
    /// </summary>
    public sealed class BilanzAuswertungTests
    {
        [Fact]
        public void RequestedAreasYieldTheirPositionsInOutlineOrder()
        {
            var auswertung = new BilanzAuswertung();
            var anlagen = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Anlagevermögen", BilanzBereich = BilanzBereich.Aktiva };
            var sachanlagen = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Sachanlagen", BilanzBereich = BilanzBereich.Aktiva };
            anlagen.AddPosition(sachanlagen);
            var erloese = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Umsatzerlöse", BilanzBereich = BilanzBereich.Ertrag };
            var kapital = new BilanzAuswertungPosition(auswertung) { Bezeichnung = "Eigenkapital", BilanzBereich = BilanzBereich.Passiva };
            auswertung.AddPositionRange(new[] { anlagen, erloese, kapital });

            Assert.Equal(new[] { anlagen, sachanlagen, kapital }, auswertung.GetBilanzBereich(BilanzBereich.Aktiva | BilanzBereich.Passiva));
            Assert.Same(anlagen, sachanlagen.ParentPosition);
            Assert.Null(kapital.ParentPosition);
        }
    }
}
