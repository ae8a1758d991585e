using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// One reconciliation group of a sheet: the postings marked with its number and its comment.
    /// The group is even when its debits and credits cancel out.
    /// </summary>
    internal sealed class AbstimmKreis
    {
        public AbstimmKreis(int nummer)
        {
            Nummer = nummer;
        }

        public int Nummer { get; }

        public string Kommentar { get; set; }

        public List<Buchung> Buchungen { get; } = new List<Buchung>();

        /// <summary>The column its postings are sorted by (AbstimmGrid shows it in the header); by date as a sheet starts.</summary>
        public string SortColumn { get; set; } = nameof(Buchung.Datum);

        public ListSortDirection SortDirection { get; set; } = ListSortDirection.Ascending;

        public decimal Soll => Buchungen.Sum(b => b.BetragSoll ?? 0M);

        public decimal Haben => Buchungen.Sum(b => b.BetragHaben ?? 0M);

        public decimal Saldo => Soll - Haben;

        public bool IsEven => Buchungen.Count > 0 && Saldo == 0M;

        public override string ToString() => Nummer.ToString();
    }
}
