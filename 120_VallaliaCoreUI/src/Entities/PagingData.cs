using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Core.UI.ViewModels;

namespace Vallalia.Core.UI.Entities
{
    /// <seealso cref="Vallalia.Core.UI.Entities.IPagingData" />
    public sealed class PagingData : Bindable, IPagingData
    {
        private IPageItemsLoader _itemsLoader;
        private int _pageIndex;
        private int _pageSize;
        private string _pagingTextFormat;
        private IEnumerable _itemsSource;
        private int _itemsCount;
        private bool _isLoading;
        private readonly object _loadingLock = new object();
        private bool _reloadRequested;

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingData"/> class.
        /// </summary>
        public PagingData()
            : this(50)
        {
        }

        /// <summary>
        /// A page size of 0 means all records. MaxPageIndex is then 0 and the whole count is shown
        /// as one page.
        /// </summary>
        public ICollection<KeyValuePair<int, string>> PageSizes { get; } =
            new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "Alle Datensätze"),
                new KeyValuePair<int, string>(50, "50 Datensätze"),
                new KeyValuePair<int, string>(100, "100 Datensätze"),
                new KeyValuePair<int, string>(250, "250 Datensätze"),
                new KeyValuePair<int, string>(500, "500 Datensätze"),
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingData"/> class.
        /// </summary>
        /// <param name="initialPageSize">Size of the initial page.</param>
        public PagingData(int initialPageSize = 50)
        {
            _pageSize = initialPageSize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingData" /> class.
        /// </summary>
        /// <param name="loader">The loader.</param>
        /// <param name="reloadItems">if set to <c>true</c> [reload items].</param>
        public PagingData(IPageItemsLoader loader, bool reloadItems = true)
            : this(50)
        {
            SetItemsLoader(loader, reloadItems);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingData" /> class.
        /// </summary>
        /// <param name="loader">The loader.</param>
        /// <param name="reloadItems">if set to <c>true</c> [reload items].</param>
        /// <param name="initialPageSize">Size of the initial page.</param>
        public PagingData(IPageItemsLoader loader, bool reloadItems = true, int initialPageSize = 50)
            : this(initialPageSize)
        {
            SetItemsLoader(loader, reloadItems);
        }

        /// <summary>
        /// Sets the items loader.
        /// </summary>
        /// <param name="loader">The loader.</param>
        /// <param name="reloadItems">if set to <c>true</c> [reload items].</param>
        /// <exception cref="System.ArgumentNullException">loader</exception>
        public void SetItemsLoader(IPageItemsLoader loader, bool reloadItems = true)
        {
            try
            {
                IsLoading = true;
                _itemsLoader = loader ?? throw new ArgumentNullException(nameof(loader));
                ItemsCount = _itemsLoader.GetItemsCount();
                // The field is set directly because the setter would check the range against the
                // old count and start a background reload.
                _pageIndex = 0;

                NotifyPropertyChanged("PageIndex");

                if (reloadItems)
                    Reload(true);
            }
            finally
            {
                // IsLoading is cleared even when the loader throws.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Updates the item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        public void UpdateItem<T>(T item)
            where T : IPresentationEntity
        {
            // The item is matched by Id. If no item matches, the list is copied unchanged but
            // still reassigned, so ItemsSourceChanged is raised anyway.
            var oldItem = ItemsSource.Cast<T>().FirstOrDefault(x => x.Id == item.Id);

            ItemsSource = Replace(ItemsSource.Cast<T>(), oldItem, item);
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        public void RemoveItem<T>(T item)
            where T : IPresentationEntity
        {
            // Except uses default equality rather than Id, returns a lazy query, and also drops
            // duplicate elements.
            var oldCount = ItemsSource.Cast<T>().Count();
            ItemsSource = Remove(ItemsSource.Cast<T>(), item);
            // ItemsCount changes by the number of items that left the loaded page. The comparison
            // skips the setter's MaxPageIndex and PagingText notifications when nothing changed.
            var newCount = ItemsSource.Cast<T>().Count();
            if (newCount != oldCount)
            {
                ItemsCount += newCount - oldCount;
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        public void AddItem<T>(T item)
            where T : IPresentationEntity
        {
            // Concat is lazy, so ItemsSource becomes a query over the previous sequence.
            var oldCount = ItemsSource.Cast<T>().Count();
            ItemsSource = Add(ItemsSource.Cast<T>(), item);
            var newCount = ItemsSource.Cast<T>().Count();
            if (newCount != oldCount)
            {
                ItemsCount += newCount - oldCount;
            }
        }

        private IEnumerable<TDomainObject> Add<TDomainObject>(IEnumerable<TDomainObject> source, TDomainObject newItem)
        {
            return source == null ? new List<TDomainObject> {newItem} : source.Concat(new[] {newItem});
        }

        private IEnumerable<TDomainObject> Remove<TDomainObject>(IEnumerable<TDomainObject> source, TDomainObject removeItem)
        {
            return source == null ? new List<TDomainObject>() : source.Except(new[] { removeItem });
        }

        /// <summary>
        /// Builds a new list and replaces every element that equals oldItem, not only the first
        /// one. A null source throws.
        /// </summary>
        private IEnumerable<T> Replace<T>(IEnumerable<T> source, T oldItem, T newItem)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var list = new List<T>(source);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(oldItem))
                {
                    list[i] = newItem;
                }
            }

            return list;
        }

        /// <summary>
        /// Occurs when the items source changes.
        /// </summary>
        public event EventHandler ItemsSourceChanged;

        private void RaiseItemsSourceChanged(EventArgs e)
        {
            ItemsSourceChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the index of the page.
        /// </summary>
        /// <value>
        /// The index of the page.
        /// </value>
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                // Out-of-range values are ignored without an exception. For example, 120 items at
                // size 50 gives MaxPageIndex 2; with size 0 only index 0 is accepted.
                if (value < 0 || value > MaxPageIndex)
                    return;

                if (_pageIndex == value)
                    return;

                _pageIndex = value;

                NotifyPropertyChanged("PageIndex");
                NotifyPropertyChanged("PageNumber");
                NotifyPropertyChanged("PagingText");

                // The setter returns before the page is loaded. ItemsSource is then set from a
                // thread-pool thread.
                ReloadAsync();
            }
        }

        /// <summary>
        /// Gets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        public int PageNumber { get { return PageIndex + 1; } }

        /// <summary>
        /// Gets the index of the max page.
        /// </summary>
        /// <value>
        /// The index of the max page.
        /// </value>
        public int MaxPageIndex { get { return PageSize > 0 ? Math.Max(0, (int)Math.Ceiling((double)ItemsCount / PageSize) - 1) : 0; } }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <value>
        /// The size of the page.
        /// </value>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                if (_pageSize == value)
                    return;

                // A negative size is clamped to 0, which means all records. The equality check
                // above runs on the raw value, before clamping.
                _pageSize = Math.Max(0, value);
                // The index is reset because the old index may exceed the new MaxPageIndex.
                _pageIndex = 0;

                NotifyPropertyChanged("PageSize");
                NotifyPropertyChanged("PageIndex");
                NotifyPropertyChanged("PageNumber");
                NotifyPropertyChanged("MaxPageIndex");
                NotifyPropertyChanged("PagingText");

                ReloadAsync();
            }
        }

        /// <summary>
        /// Gets or sets the paging text format.
        /// </summary>
        /// <value>
        /// The paging text format.
        /// </value>
        public string PagingTextFormat
        {
            get { return _pagingTextFormat; }
            set
            {
                SetProperty(ref _pagingTextFormat, value);
                NotifyPropertyChanged("PagingText");
            }
        }

        /// <summary>
        /// Gets the paging text.
        /// </summary>
        /// <value>
        /// The paging text.
        /// </value>
        public string PagingText
        {
            get
            {
                // Example: 120 items, size 50, index 2 gives "Datensatz 101 - 120 / 120, Seite 3 /
                // 3". With 0 items both start and end are 0 and the page shows as 1 / 1.
                var start = Math.Min(ItemsCount, PageIndex * PageSize + 1);
                var end = PageSize == 0 ? ItemsCount : Math.Min(ItemsCount, (PageIndex + 1) * PageSize);
                // A custom format receives the same five arguments in order: start, end, total
                // count, page number and page count.
                var textFormat = string.IsNullOrWhiteSpace(PagingTextFormat)
                                    ? "Datensatz {0:N0} - {1:N0} / {2:N0}, Seite {3:N0} / {4:N0}"
                                    : PagingTextFormat;

                return string.Format(textFormat, start, end, ItemsCount, PageNumber, MaxPageIndex + 1);
            }
        }

        /// <summary>
        /// Gets the items to page.
        /// </summary>
        /// <value>
        /// The items to page.
        /// </value>
        public IEnumerable ItemsSource
        {
            // Never returns null, so callers can enumerate without a check.
            get { return _itemsSource ?? Enumerable.Empty<object>(); }
            set
            {
                SetProperty(ref _itemsSource, value);
                // Raised on every assignment, even when SetProperty sees the same reference.
                RaiseItemsSourceChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the items count.
        /// </summary>
        /// <value>
        /// The items count.
        /// </value>
        public int ItemsCount
        {
            get { return _itemsCount; }
            private set
            {
                SetProperty(ref _itemsCount, value);
                NotifyPropertyChanged("MaxPageIndex");
                NotifyPropertyChanged("PagingText");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loading.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is loading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoading
        {
            get { return _isLoading; }
            private set
            {
                // No equality check, so every assignment notifies.
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Reloads this pagingData.
        /// </summary>
        public void Reload()
        {
            Reload(false);
        }

        /// <summary>
        /// Requires a loader set through SetItemsLoader.
        /// </summary>
        private void Reload(bool ignoreIsLoading)
        {
            // The public Reload and background reloads made while a load runs are remembered and
            // run once that load ends, so a page change made during a load fetches the new page.
            lock (_loadingLock)
            {
                if (!ignoreIsLoading && IsLoading)
                {
                    _reloadRequested = true;
                    return;
                }

                _reloadRequested = false;
                IsLoading = true;
            }

            try
            {
                ItemsSource = _itemsLoader.GetPageItems(pageIndex: PageIndex, pageSize: PageSize);
            }
            finally
            {
                bool reloadAgain;
                lock (_loadingLock)
                {
                    IsLoading = false;
                    reloadAgain = _reloadRequested;
                }

                if (reloadAgain)
                    ReloadAsync();
            }
        }

        private void ReloadAsync()
        {
            // The task is not awaited, so an exception from the loader never reaches the caller
            // that changed PageIndex or PageSize.
            Task.Factory.StartNew(Reload);
        }
    }
}
