/*
 * Groups report rows that share one open item number and name, and derives the group's totals on
 * each read by summing its rows. Sort replaces Items with a new ordered list, so the order is only
 * set after it is called.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Reporting;
using Vallalia.Fibu.Payments.UI.Model.Suggestions;

namespace Vallalia.Fibu.Payments.UI.Reportings.PaymentSuggestions
{
    internal class ReportGroupModel: ITableGroupModel<ReportItemModel>
    {
        public IList<ReportItemModel> Items { get; private set; } = new List<ReportItemModel>();
        public string OposNumber { get; set; }
        public string OposName { get; set; }

        /// <summary>
        /// Sums are computed on every access, so an empty group yields 0 and later changes to Items
        /// are reflected at once.
        /// </summary>
        public decimal Betrag => Items.Sum(x => x.Betrag);
        public decimal BetragSkonto => Items.Sum(x => x.BetragSkonto);
        public decimal BetragZahlung => Items.Sum(x => x.BetragZahlung);

        public void Sort()
        {
            // Rows without a due date fall back to their invoice date, and the document number
            // breaks ties between equal dates.
            Items = Items.OrderBy(x => x.Faelligkeitsdatum ?? x.Rechnungsdatum).ThenBy(x => x.Belegnummer).ToList();
        }
    }
}
