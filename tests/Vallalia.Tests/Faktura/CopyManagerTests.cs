using System;
using System.Linq;
using DrariRia;
using Vallalia;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Statics;
using Xunit;

namespace Vallalia.Tests.Faktura
{
    /// <summary>"Artikel kopieren" in the article master (062 ArtikelstammDialog) through 045's CopyManager.</summary>
    public class CopyManagerTests
    {
        [Fact]
        public void CopyOfUnitArticleHasOwnDataAndOnlyTheActivePrices()
        {
            var artikel = new EinheitArtikel(new FakturaArtikelBase { MandantId = 7, Art = ArtikelArt.Einheit, Nummer = "A1", Bezeichnung = "Beratung" });
            FakturaArtikelpreisBase preis = artikel.Artikelpreise.AddNew();
            preis.GueltigAb = new DateTime(2026, 1, 1);
            preis.Standard = true;
            preis.Betrag = 95m;
            artikel.Artikelpreise.AddNew().Geloescht = true;

            ArtikelBase kopie = CopyManager.Copy(artikel);

            Assert.IsType<EinheitArtikel>(kopie);
            Assert.NotSame(artikel.DbData, kopie.DbData);
            Assert.Equal("A1", kopie.Nummer);
            Assert.Equal(7, kopie.MandantId);
            Assert.Equal(95m, ((PreisartikelBase)kopie).Artikelpreise.Single().Betrag);
        }
    }
}
