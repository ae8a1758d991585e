using System;
using System.IO;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The E-Bilanz asset schedule: a gross table from the taxonomy, an asset with entered values, and the cross
    /// calculation along the taxonomy's aggregation rules reports an entered closing value that does not add up.
    /// </summary>
    public sealed class XbrlAnlagenspiegelTests
    {
        private const string Taxonomie =
            "<XBRL><TAXO Category=\"gaap\">" +
            "<cube_.nt.ass.gross Level=\"1\">Anlagenspiegel</cube_.nt.ass.gross>" +
            "<dim_changes.nt.ass.gross Level=\"2\">Positionen</dim_changes.nt.ass.gross>" +
            "<bs.ass.fixAss.tan Level=\"3\">Sachanlagen</bs.ass.fixAss.tan>" +
            "<piTitle.nt.ass.gross Level=\"2\">Wertentwicklung</piTitle.nt.ass.gross>" +
            "<g.beginning Level=\"3\" org=\"grossCost.beginning\" dtype=\"10\" ar=\"1\" at=\"gross\">AK/HK Anfang</g.beginning>" +
            "<g.addition Level=\"3\" org=\"gross.addition\" dtype=\"10\" ar=\"1\" at=\"gross\">Zugang</g.addition>" +
            "<g.release Level=\"3\" org=\"gross.release\" dtype=\"10\" ar=\"2\" at=\"gross\">Abgang</g.release>" +
            "<g.end Level=\"3\" org=\"gross\" dtype=\"10\">AK/HK Ende</g.end>" +
            "</TAXO></XBRL>";

        [Fact]
        public void CrossCalculationReportsAClosingValueThatDoesNotAddUp()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "vallalia_anlsp_" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(laufwerk, "WINHMD", "DATEN", "xbrl");
            Directory.CreateDirectory(dir);
            try
            {
                string xml = Path.Combine(laufwerk, "taxo.xml");
                File.WriteAllText(xml, Taxonomie);
                using (var file = new XbrlFile(Path.Combine(dir, "de_xbrl_65.hbf"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    file.Save(xml);
                XBRLNames names = XBRLNames.GetXbrlNames(laufwerk, EBilanzVersionen.E509R32);

                var tabelle = (XbrlAnlagenspiegelTabelleBrutto)XbrlAnlagenspiegelTabelle.CreateAnlagenspiegel(
                    names, XBRLCategoryTypes.GAAP, BuchungBilanzTypen.Handelsbilanz, "Handelsrecht");
                tabelle.Initialize();
                XbrlAnlagenspiegelPositionWg wg = tabelle.Positionen[0].AddWirtschaftsgut(1, 100, "PKW", 0, 0);
                wg.SetValueInternal(tabelle.EntwAKHKAnfang, 1000m, false, false);
                wg.SetValueInternal(tabelle.EntwAKHKZugang, 500m, false, false);
                wg.SetValueInternal(tabelle.EntwAKHKAbgang, 200m, false, false);
                wg.SetValueInternal(tabelle.EntwAKHKEnde, 1200m, false, true);

                Assert.Equal(1300m, wg.GetValueCalculation(tabelle.EntwAKHKEnde));
                Assert.Single(wg.GetErrorText(tabelle.EntwAKHKEnde));
                Assert.Empty(wg.GetErrorText(tabelle.EntwAKHKZugang));
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }
    }
}
