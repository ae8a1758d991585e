using System;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>Assets taken over from Addison (AddisonImportWg and AddisonImportCollection of 015_VallaliaAnlagLib):
    /// the remaining useful life at the takeover date counts from the depreciation start, and the GDPdU postings
    /// find the asset entry they belong to.</summary>
    public class AddisonUebernahmeTests
    {
        private static AddisonImportWg Wg(long nr, DateTime anschaffung, int nutzungsdauer, string afaBeginn, BetrachtungBilanz betrachtung)
        {
            return new AddisonImportWg(nr, "A.II.3", 480, "Pkw", "Pkw Kombi", anschaffung,
                DateTime.MinValue, "", "Kauf", 1,
                0, 1, "Zentrale",
                0, "",
                "linear", 16.67m,
                nutzungsdauer, nutzungsdauer, 0,
                "", "", DateTime.MinValue,
                0m, 100m,
                0m, 0m, 0m,
                0m, 0m,
                0m,
                "",
                30000m, 30000m,
                30000m, 30000m,
                20000m, 20000m,
                14000m, 14000m,
                0m, 0m,
                0m, 0m,
                0m, 0m,
                6000m, 0m, 16000m, 0m,
                2019, 0, "", afaBeginn,
                betrachtung);
        }

        [Fact]
        public void RemainingUsefulLifeCountsFromTheDepreciationStart()
        {
            // 60 months from March 2019: March 2019 to December 2020 are 22 months, 38 remain.
            var wg = Wg(1, new DateTime(2019, 3, 14), 60, "03.2019", BetrachtungBilanz.HandelsSteueBilanz);
            Assert.Equal(new DateTime(2019, 3, 1), wg.AfaBeginn);
            Assert.Equal(38, wg.GetResnutzungsdauer(new DateTime(2020, 12, 31)));

            // Without a start the acquisition date counts; a used-up life stays at 0.
            var ohneBeginn = Wg(2, new DateTime(2019, 7, 1), 36, "", BetrachtungBilanz.HandelsSteueBilanz);
            Assert.Equal(new DateTime(2019, 7, 1), ohneBeginn.AfaBeginn);
            Assert.Equal(0, ohneBeginn.GetResnutzungsdauer(new DateTime(2023, 12, 31)));
        }

        [Fact]
        public void GdpduPostingGoesToTheTaxEntryElseTheCombinedOne()
        {
            var col = new AddisonImportCollection();
            var hb = Wg(7, new DateTime(2020, 1, 2), 60, "01.2020", BetrachtungBilanz.Handelsbilanz);
            var sb = Wg(7, new DateTime(2020, 1, 2), 60, "01.2020", BetrachtungBilanz.Steuerbilanz);
            var beide = Wg(8, new DateTime(2020, 1, 2), 60, "01.2020", BetrachtungBilanz.HandelsSteueBilanz);
            col.Add(hb);
            col.Add(sb);
            col.Add(beide);
            col.Add(Wg(8, new DateTime(2021, 1, 2), 12, "", BetrachtungBilanz.HandelsSteueBilanz));
            Assert.Equal(3, col.Count);

            col.AddWirtschaftsgutGdpduBuchung(new AddisonGdpduBuchung(7, "Pkw", AfaWgBuchungsart.Teilabgang, new DateTime(2021, 5, 31), 2500m));
            col.AddWirtschaftsgutGdpduBuchung(new AddisonGdpduBuchung(8, "Regal", AfaWgBuchungsart.Zuschreibung, new DateTime(2021, 6, 30), 300m));
            col.AddWirtschaftsgutGdpduBuchung(new AddisonGdpduBuchung(9, "fehlt", AfaWgBuchungsart.Abgang, new DateTime(2021, 6, 30), 1m));

            Assert.Equal(0, hb.GdpduBuchungCollection.Count);
            Assert.Equal(1, sb.GdpduBuchungCollection.Count);
            Assert.Equal(1, beide.GdpduBuchungCollection.Count);
        }
    }
}
