using System;
using Vallalia.Bilanz.Berechnung;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Xunit;

namespace Vallalia.Tests.Bilanz
{
    /// <summary>
    /// The balance sheet interface (032 BilanzInterface) hands out one column per kind and month of a fiscal year;
    /// in cache mode the first request loads every month of that year at once.
    /// </summary>
    public sealed class BilanzInterfaceTests
    {
        private static BilanzInterface Create()
        {
            var auswertung = new AuswertungBilanz { Nummer = 3 };
            auswertung.list = new PositionBilanzCollection(auswertung);
            auswertung.list.Add(new PositionBilanz { ID = 10 });
            var zeitraeume = new Zeitraeume();
            zeitraeume.AddZeitraum(new Zeitraum(1, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)));
            return new BilanzInterface("W:", 7, DateTime.MinValue, auswertung, zeitraeume);
        }

        [Fact]
        public void ColumnsAreKeptPerKindAndMonth()
        {
            using (var bi = Create())
            {
                int maerz = bi.AddSpalte(new DateTime(2025, 3, 10));
                Assert.Equal(maerz, bi.AddSpalte(new DateTime(2025, 3, 31)));
                Assert.NotEqual(maerz, bi.AddSpalte(new DateTime(2025, 4, 30)));
                Assert.NotEqual(maerz, bi.AddSteuerbilanzSpalte(new DateTime(2025, 3, 31)));
                // A day outside every fiscal year gets no column.
                Assert.Equal(-1, bi.AddSpalte(new DateTime(2027, 1, 31)));
                Assert.True(bi.IsInterfaceActive);
            }
        }

        [Fact]
        public void APositionWithIdZeroGetsItsColumn()
        {
            using (var bi = Create())
            {
                bi.BilanzAuswertung.Positionen.Add(new PositionBilanz { ID = 0 });
                Assert.Equal(1, bi.AddSpalte(new DateTime(2025, 3, 31)));
            }
        }

        [Fact]
        public void CacheModeLoadsTheWholeFiscalYearAndClosesTheCalculation()
        {
            using (var bi = Create())
            {
                bi.EnableCacheMode();
                // January to December become columns 1 to 12 on the first request.
                Assert.Equal(3, bi.AddSpalte(new DateTime(2025, 3, 15)));
                Assert.Equal(6, bi.AddSpalte(new DateTime(2025, 6, 30)));
                Assert.False(bi.IsInterfaceActive);
            }
        }
    }
}
