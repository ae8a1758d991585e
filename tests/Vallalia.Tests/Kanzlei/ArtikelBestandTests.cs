using Vallalia;
using Vallalia.Kanzlei.ArtikelManager;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>Article manager: an article's stock counts supplier receipts and returns; what is out with
    /// customers (rented) is subtracted from the available stock.</summary>
    public class ArtikelBestandTests
    {
        private static void Buche(Artikel artikel, ArtikelBestandTransfer art, int menge)
        {
            artikel.Bestaende.Add(new ArtikelBestand { BestandTransfer = art, Menge = menge });
        }

        [Fact]
        public void RentedStockIsNotAvailable()
        {
            var artikel = new Artikel();
            Buche(artikel, ArtikelBestandTransfer.LieferantZugang, 10);
            Buche(artikel, ArtikelBestandTransfer.LieferantAbgang, 1);
            Buche(artikel, ArtikelBestandTransfer.KundeAbgang, 5);
            Buche(artikel, ArtikelBestandTransfer.KundeZugang, 2);

            Assert.Equal(9, artikel.Bestand);
            Assert.Equal(3, artikel.VermieteterBestand);
            Assert.Equal(6, artikel.VerfuegbarerBestand);
        }
    }
}
