using System;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// An order's work-item totals per clerk as the order manager fills them, one AddLeaData call per clerk row of the
    /// grouped query, and read back as the order list shows them.
    /// </summary>
    public class AuftragLeaCollectionTests
    {
        [Fact]
        public void FirstDateIsTheEarliestRealDateWhenAClerkHasNoDatedEntry()
        {
            var lea = new AuftragLeaCollection(new Mandantenauftrag { Adresscode = "m100", Auftragscode = "est" });
            lea.AddLeaData(7, 1, 0m, 1m, DateTime.MinValue, DateTime.MinValue);
            lea.AddLeaData(8, 2, 50m, 3m, new DateTime(2024, 3, 1), new DateTime(2024, 3, 5));

            Assert.Equal(new DateTime(2024, 3, 1), lea.DatumErsterVorgang);
            Assert.Equal(new DateTime(2024, 3, 5), lea.DatumLetzterVorgang);
        }

        [Fact]
        public void TotalsIncludeDataAddedAfterTheyWereRead()
        {
            var lea = new AuftragLeaCollection(new Mandantenauftrag { Adresscode = "m100", Auftragscode = "est" });
            lea.AddLeaData(7, 1, 10m, 1m, new DateTime(2024, 3, 1), new DateTime(2024, 3, 1));
            Assert.Equal(1, lea.VorgCount);

            lea.AddLeaData(8, 2, 50m, 3m, new DateTime(2024, 3, 2), new DateTime(2024, 3, 5));

            Assert.Equal(3, lea.VorgCount);
            Assert.Equal(4m, lea.Stunden);
            Assert.Equal(60m, lea.Aufwand);
        }
    }
}
