/*
 * Serves pages from an in-memory list of editable payment items, so a pager can ask for the total
 * count and then one slice at a time. The generic and non-generic page methods return the same
 * lazy sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Core.UI.Entities;

namespace Vallalia.Fibu.Payments.UI.Paging
{
    internal sealed class EditablePaymentItemPageItemsLoader : IPageItemsLoader<IEditablePaymentItem>
    {
        private readonly List<IEditablePaymentItem> _items;

        public EditablePaymentItemPageItemsLoader(List<IEditablePaymentItem> items)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public int GetItemsCount()
        {
            return _items.Count;
        }

        public IEnumerable<IEditablePaymentItem> GetPageItems(int pageIndex, int pageSize)
        {
            // The page starts after pageIndex * pageSize items. For example, index 2 with size 10
            // yields items 20–29, and an index past the end yields an empty sequence.
            return _items.Skip(pageIndex * pageSize).Take(pageSize);
        }

        IEnumerable IPageItemsLoader.GetPageItems(int pageIndex, int pageSize)
        {
            return GetPageItems(pageIndex, pageSize);
        }
    }
}
