/*
 * Splits items from an IPageItemsLoader into pages and exposes the current page, page size, item
 * count and a display text for bindings. SetItemsLoader reads the total count and resets to the
 * first page; changing PageIndex or PageSize starts a reload on a thread-pool task, which asks the
 * loader for that page and publishes it through ItemsSource. An IsLoading counter guarded by
 * _loadingLock serializes loads: a reload asked for while one runs only sets a flag, and the
 * running load starts another when it ends. Page size 0 means all items on one page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Vallalia.Common.Ui.Paging
{
    public sealed class PagingData : IPagingData, INotifyPropertyChanged
    {
        private IPageItemsLoader _itemsLoader;
        private int _pageIndex;
        private int _pageSize;
        private string _pagingTextFormat;
        private IEnumerable _itemsSource;
        private int _itemsCount;
        private int _isLoading;
        private readonly object _loadingLock = new object();
        private bool _reloadRequested;
        /// <summary>
        /// Key 0 stands for all records on one page, matching how MaxPageIndex and PagingText treat
        /// a page size of 0.
        /// </summary>
        public ICollection<KeyValuePair<int,string>> PageSizes { get; } = new List<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int,string>(0, "Alle Datensätze"),
                new KeyValuePair<int,string>(50, "50 Datensätze"),
                new KeyValuePair<int,string>(100, "100 Datensätze"),
                new KeyValuePair<int,string>(250, "250 Datensätze"),
                new KeyValuePair<int,string>(500, "500 Datensätze"),
            };

        public PagingData()
            : this(50)
        {
        }

        public PagingData(int initialPageSize = 50)
        {
            _pageSize = initialPageSize;
        }

        public PagingData(IPageItemsLoader loader, bool reloadItems = true)
            : this(50)
        {
            SetItemsLoader(loader, reloadItems);
        }

        public PagingData(IPageItemsLoader loader, bool reloadItems = true, int initialPageSize = 50)
            : this(initialPageSize)
        {
            SetItemsLoader(loader, reloadItems);
        }



        public void SetItemsLoader(IPageItemsLoader loader, bool reloadItems = true)
        {
            try
            {
                // Raising the counter first makes any reload started meanwhile defer. If the
                // loader is null or throws, finally still lowers the counter.
                IsLoading = true;

                _itemsLoader = loader ?? throw new ArgumentNullException(nameof(loader));

                // The count is read only here, so later changes at the loader are not seen until
                // SetItemsLoader is called again.
                ItemsCount = _itemsLoader.GetItemsCount();

                // Set directly instead of through the setter, so no background reload starts;
                // Reload(true) below loads synchronously on this thread, bypassing the counter
                // already raised.
                _pageIndex = 0;
                OnPropertyChanged(nameof(PageIndex));

                if (reloadItems)
                {
                    Reload(true);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        public event EventHandler ItemsSourceChanged;
        private void RaiseItemsSourceChanged(EventArgs e)
        {
            ItemsSourceChanged?.Invoke(this, e);
        }

        public int PageIndex
        {
            get => _pageIndex;
            set
            {
                // Out-of-range values are ignored silently; with page size 0 only index 0 is
                // accepted.
                if (value < 0 || value > MaxPageIndex)
                {
                    return;
                }

                if (_pageIndex == value)
                {
                    return;
                }

                _pageIndex = value;

                OnPropertyChanged(nameof(PageIndex));
                OnPropertyChanged(nameof(PageNumber));
                OnPropertyChanged(nameof(PagingText));

                // Loads on a thread-pool task, so ItemsSource and its events arrive off the
                // calling thread. Deferred while another load runs.
                ReloadAsync();
            }
        }

        public int PageNumber => PageIndex + 1;

        /// <summary>
        /// Example: 120 items at size 50 give Ceiling(2.4) - 1 = 2; 0 items give Max(0, -1) = 0.
        /// </summary>
        public int MaxPageIndex => PageSize <= 0 ? 0 : Math.Max(0, (int)Math.Ceiling(ItemsCount / (double) PageSize) - 1);

        public int PageSize
        {
            get => _pageSize;
            set
            {
                if (_pageSize == value)
                {
                    return;
                }

                // A negative size is clamped to 0, meaning all items on one page.
                _pageSize = Math.Max(0 , value);
                // The old index may exceed the new maximum, so the view restarts at the first
                // page.
                _pageIndex = 0;

                OnPropertyChanged(nameof(PageSize));
                OnPropertyChanged(nameof(PageIndex));
                OnPropertyChanged(nameof(PageNumber));
                OnPropertyChanged(nameof(MaxPageIndex));
                OnPropertyChanged(nameof(PagingText));

                ReloadAsync();
            }
        }

        public string PagingTextFormat
        {
            get => _pagingTextFormat;
            set
            {
                if (_pagingTextFormat == value)
                {
                    return;
                }

                _pagingTextFormat = value;

                OnPropertyChanged(nameof(PagingTextFormat));
                OnPropertyChanged(nameof(PagingText));
            }
        }

        public string PagingText
        {
            get
            {
                // Example: 120 items, size 50, index 2 give 101 to Min(120, 150) = 120. With 0
                // items both ends are 0; with size 0 the range is 1 to ItemsCount.
                var itemFrom = Math.Min(ItemsCount, PageIndex * PageSize + 1);
                var itemTo = PageSize == 0 ? ItemsCount : Math.Min(ItemsCount, (PageIndex + 1) * PageSize);

                // A custom format receives the same five arguments: first item, last item, item
                // count, page number and page count.
                return string.Format(string.IsNullOrWhiteSpace(PagingTextFormat) ? "Datensatz {0:N0} - {1:N0} / {2:N0}, Seite {3:N0} / {4:N0}" : PagingTextFormat, itemFrom, itemTo,
                    ItemsCount,  PageNumber, MaxPageIndex + 1);
            }
        }

        public IEnumerable ItemsSource
        {
            // Never null, so bindings can always enumerate it.
            get => _itemsSource ?? Enumerable.Empty<object>();
            set
            {
                // Reference comparison: a loader returning the same instance raises no
                // notification.
                if (_itemsSource == value)
                {
                    return;
                }

                _itemsSource = value;

                OnPropertyChanged(nameof(ItemsSource));
                RaiseItemsSourceChanged(EventArgs.Empty);
            }
        }

        public int ItemsCount
        {
            get => _itemsCount;
            private set
            {
                if (_itemsCount == value)
                {
                    return;
                }

                _itemsCount = value;

                OnPropertyChanged(nameof(ItemsCount));
                OnPropertyChanged(nameof(MaxPageIndex));
                OnPropertyChanged(nameof(PagingText));
            }
        }

        public bool IsLoading
        {
            // A counter rather than a flag, so the raise in SetItemsLoader and the one in
            // Reload(true) are both counted.
            get => _isLoading > 0;
            private set
            {
                lock (_loadingLock)
                {
                    // Lowering at zero is ignored, so the counter never goes negative. The lock is
                    // reentrant, so Reload can call this setter while already holding it.
                    if (!value && _isLoading <= 0)
                    {
                        return;
                    }
                    _isLoading += value ? 1 : -1;
                }
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        private void ReloadAsync()
        {
            // Returns at once; the load runs on a thread-pool thread.
            Task.Factory.StartNew(Reload);
        }

        public void Reload()
        {
            Reload(false);
        }

        /// <summary>
        /// ignoreIsLoading lets a caller that already raised the counter load anyway. Every other
        /// call made while a load runs is deferred until that load ends.
        /// </summary>
        private void Reload(bool ignoreIsLoading)
        {
            // Checking IsLoading and setting the flag under one lock keeps a load that ends in
            // between from missing the request.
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
                // PageIndex and PageSize are read when the load runs, so a deferred reload uses
                // the latest values.
                ItemsSource = _itemsLoader.GetPageItems(PageIndex, PageSize);
            }
            finally
            {
                bool reloadAgain;
                lock (_loadingLock)
                {
                    IsLoading = false;
                    // If another raise is still counted, as during SetItemsLoader, no reload
                    // starts here and the flag stays set for a later Reload.
                    reloadAgain = _reloadRequested && !IsLoading;
                }

                if (reloadAgain)
                {
                    // Started after the lock is released, as a new background load.
                    ReloadAsync();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Raised on whichever thread made the change, which for reloads and IsLoading can be a
            // thread-pool thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
