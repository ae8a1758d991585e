using System;
using System.IO;
using System.Text;
using Vallalia.Rechnungswesen.DiFin;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// A DiFin filing looks up the receiving bank and the taxonomy it accepts in the routing table on the data drive.
    /// </summary>
    public sealed class DiFinRoutingTests
    {
        [Fact]
        public void RoutingTableFindsBankAndTaxonomyOfAFiling()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "vallalia_difin_" + Guid.NewGuid().ToString("N"));
            string file = RoutingManager.GetRoutingFile(laufwerk, true);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file,
                "<Mappings xmlns=\"http://www.ifpev.de/namespace/mappings\"><Mapping>" +
                "<Umgebung>test</Umgebung><Gueltig_ab>2020-01-01</Gueltig_ab><BLZ>10020030</BLZ><BIC>TESTDEFFXXX</BIC><IFP-ID>IFP7</IFP-ID>" +
                "<Version name=\"2017_1_001\"><URL>https://difin.invalid/in</URL>" +
                "<Taxonomie name=\"HGB_6.4\"><Gueltig_ab>2021-01-01</Gueltig_ab></Taxonomie>" +
                "<Taxonomie name=\"EÜR_1.1\"><Gueltig_ab>2019-01-01</Gueltig_ab><Gueltig_bis>2020-12-31</Gueltig_bis></Taxonomie>" +
                "<Verarbeitungsart>direkt</Verarbeitungsart></Version>" +
                "<Version name=\"2019_1_001\"><URL>https://difin.invalid/new</URL><Taxonomie name=\"HGB_6.3\"><Gueltig_ab>2021-01-01</Gueltig_ab></Taxonomie></Version>" +
                "</Mapping></Mappings>", new UTF8Encoding(false));
            try
            {
                RoutingTable table = RoutingManager.LoadRoutingTabelle(laufwerk, true);

                RoutingEntity bank = table.SearchBank("10020030", "OTHERBIC");
                Assert.Equal("IFP7", bank.IFPId);
                RoutingEntityVersionTaxo taxo = bank.SearchTaxo(new DateTime(2022, 12, 31), false, EBilanzVersionen.HGB_64);
                Assert.Equal("HGB_6.4", taxo.TaxoName);
                Assert.Equal("2017_1_001", taxo.EntityVersion.Name);
                // the 2019 version is not used, nor is a taxonomy past its end date
                Assert.Null(bank.SearchTaxo(new DateTime(2022, 12, 31), false, EBilanzVersionen.HGB_63));
                Assert.Null(bank.SearchTaxo(new DateTime(2022, 12, 31), true, EBilanzVersionen.HGB_62));
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }
    }
}
