using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Xunit;

namespace Vallalia.Tests.Kontenblatt
{
    /// <summary>
    /// The account sheet sorts its lines by the clicked column through BuchungComparer.
    /// </summary>
    public sealed class BuchungComparerTests
    {
        private sealed class Container : ISortedBuchungenContainer
        {
            public int SortCount { get; set; }
            public string SortColumn { get; set; }
            public ListSortDirection SortDirection { get; set; }
            public void Sorting(string columnName, ListSortDirection direction) { }
            public void OnSorted(string columnName, ListSortDirection direction) { }
        }

        private static long[] Sort(string column, ListSortDirection direction, params Buchung[] buchungen)
        {
            var list = new ArrayList(buchungen);
            list.Sort(new BuchungComparer(new Container { SortColumn = column, SortDirection = direction }));
            return list.Cast<Buchung>().Select(b => b.ErfassungsNummer).ToArray();
        }

        [Fact]
        public void CounterAccountSortsLikeExplorerAndDescendingFlips()
        {
            var d = new DateTime(2024, 1, 1);
            var a = new Buchung { ErfassungsNummer = 1, Datum = d, GegenKontoNummer = "1200" };
            var b = new Buchung { ErfassungsNummer = 2, Datum = d, GegenKontoNummer = "9" };
            var c = new Buchung { ErfassungsNummer = 3, Datum = d, GegenKontoNummer = "10" };

            Assert.Equal(new long[] { 2, 3, 1 }, Sort(nameof(Buchung.GegenKontoNummer), ListSortDirection.Ascending, a, b, c));
            Assert.Equal(new long[] { 1, 3, 2 }, Sort(nameof(Buchung.GegenKontoNummer), ListSortDirection.Descending, a, b, c));
        }

        [Fact]
        public void DebitColumnPutsDebitsFirstThenCreditOnlyLinesByCredit()
        {
            var d = new DateTime(2024, 1, 1);
            var h50 = new Buchung { ErfassungsNummer = 1, Datum = d, BetragHaben = 50m };
            var s30 = new Buchung { ErfassungsNummer = 2, Datum = d, BetragSoll = 30m };
            var h20 = new Buchung { ErfassungsNummer = 3, Datum = d, BetragHaben = 20m };
            var s10 = new Buchung { ErfassungsNummer = 4, Datum = d, BetragSoll = 10m };

            Assert.Equal(new long[] { 4, 2, 3, 1 }, Sort(nameof(Buchung.BetragSoll), ListSortDirection.Ascending, h50, s30, h20, s10));
        }

        [Fact]
        public void EqualReconciliationKindsFallBackToDateOrder()
        {
            var a = new Buchung { ErfassungsNummer = 1, Datum = new DateTime(2024, 2, 1), AbstimmArt = Vallalia.AbstimmArt.Manuell };
            var b = new Buchung { ErfassungsNummer = 2, Datum = new DateTime(2024, 4, 1), AbstimmArt = Vallalia.AbstimmArt.Manuell };
            var c = new Buchung { ErfassungsNummer = 3, Datum = new DateTime(2024, 1, 1), AbstimmArt = Vallalia.AbstimmArt.Manuell };
            var d = new Buchung { ErfassungsNummer = 4, Datum = new DateTime(2024, 3, 1), AbstimmArt = Vallalia.AbstimmArt.Manuell };

            Assert.Equal(new long[] { 3, 1, 4, 2 }, Sort(nameof(Buchung.AbstimmArt), ListSortDirection.Ascending, a, b, c, d));
        }
    }
}
