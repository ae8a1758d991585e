/*
 * Pages through an in-memory list of payment preview items. A pager reads the total from
 * GetItemsCount, then asks for slices, and the non-generic page call forwards to the generic one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Ui.Paging;
using Vallalia.Data.Rechnungswesen.Models;

namespace Vallalia.Fibu.Payments.UI.Paging
{
    internal sealed class PaymentPreviewPageItemsLoader : IPageItemsLoader<PaymentPreviewDataItem>
    {
        private readonly IList<PaymentPreviewDataItem> _items;

        public PaymentPreviewPageItemsLoader(IList<PaymentPreviewDataItem> items)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public IEnumerable<PaymentPreviewDataItem> GetPageItems(int pageIndex, int pageSize)
        {
            // The list is not copied, and the sequence is evaluated only when enumerated. For
            // example, index 1 with size 25 returns items 25–49, or fewer on the last page.
            return _items.Skip(pageIndex * pageSize).Take(pageSize);
        }

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }

        public int GetItemsCount()
        {
            return _items.Count;
        }
    }
}
