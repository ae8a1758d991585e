using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Rechnungswesen.Opos;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    public class OposTests
    {
        [Fact]
        public void OpenItemsOfAccountsAreSummedAndSorted()
        {
            var kunde = new OposKontoSum(1, 10, KontenTypen.Debitor, 5, "10010", "Müller", "D");
            kunde.Belege.Add("R-2", new OposKontoSumBeleg(kunde, 2, "R-2", new DateTime(2024, 2, 1), new DateTime(2024, 3, 1), 1190m, 0m, 1));
            kunde.Belege.Add("r-1", new OposKontoSumBeleg(kunde, 1, "r-1", new DateTime(2024, 1, 5), new DateTime(2024, 2, 5), 500m, 200m, 0));
            var konten = new List<OposKontoSum>
            {
                new OposKontoSum(1, 11, KontenTypen.Kreditor, 6, "70000", "Lieferant", "K"),
                new OposKontoSum(1, 12, KontenTypen.Debitor, 7, "ABC", "Text", "D"),
                kunde,
            };
            konten.Sort();

            Assert.Equal(new[] { "10010", "70000", "ABC" }, konten.Select(k => k.Kontonummer));
            Assert.Equal(new[] { "r-1", "R-2" }, kunde.Belege.Keys);
            Assert.Equal(1490m, kunde.Belege.Values.Sum(b => b.Rest));
            Assert.Throws<ArgumentException>(() => kunde.Belege.Add("R-1", kunde.Belege["r-1"]));
        }

        [Fact]
        public void InvalidAccountsAreRefused()
        {
            Assert.Throws<ArgumentException>(() => new OposKontoSum(0, 10, KontenTypen.Debitor, 5, "1", "", ""));
            Assert.Throws<ArgumentException>(() => new OposKontoSum(1, 0, KontenTypen.Debitor, 5, "1", "", ""));
            Assert.Throws<ArgumentNullException>(() => new OposKontoSumBeleg(null, 1, "R", DateTime.Today, DateTime.Today, 1m, 0m, 0));
        }
    }
}
