/*
 * Declares a bindable pager with page index, number and size, a PageSizes list, PagingTextFormat
 * and PagingText, the current ItemsSource and count, and a loading flag. It also has a swappable
 * IPageItemsLoader and item add, update and remove limited to IPresentationEntity.
 */
using System.Collections;
using System.Runtime.CompilerServices;

using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Core.UI.Entities
{
    public interface IPagingData : INotifyPropertyChanged
    {
        int PageIndex { get; set; }
        int MaxPageIndex { get; }
        int PageNumber { get; }
        int PageSize { get; set; }

        ICollection<KeyValuePair<int, string>> PageSizes { get; }
        string PagingTextFormat { get; set; }
        string PagingText { get; }

        IEnumerable ItemsSource { get; }
        int ItemsCount { get; }
        bool IsLoading { get; }
        void Reload();
        /// <summary>
        /// reloadItems defaults to true, so a one-argument call also requests a reload.
        /// </summary>
        void SetItemsLoader(IPageItemsLoader loader, bool reloadItems = true);

        void UpdateItem<T>(T item) where T : IPresentationEntity;
        void RemoveItem<T>(T item) where T : IPresentationEntity;
        void AddItem<T>(T item) where T : IPresentationEntity;
    }
}
