/*
 * Generic form of the tiered autocomplete search over a cached list of T, with two optional hooks.
 * Search and Fetch share _data, which is loaded once through _dataGetter on first use, and a null
 * load becomes an empty list. SearchInt ranks exact key, exact name, prefix and substring matches,
 * each sorted by Compare. When a _moreDings predicate exists and slots remain, it then adds items
 * that only that predicate accepts. FetchInt maps a stored object back to its item and otherwise
 * asks _creator to build one.
 */
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.OsTools.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.Ui.Utility;
using Vallalia.Workflow;
using Vallalia.Common.OsTools;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class AutoCompleteProvider<T> : IAutoCompleteProvider, IComparer<IAutoCompleteItem> where T : class, IAutoCompleteItem
    {
        private readonly MandantContainer _mandantContainer;

        /// <summary>
        /// Optional factory used by FetchInt when no cached item wraps the requested object.
        /// </summary>
        private readonly Func<object, T> _creator;

        private List<T> _data;

        /// <summary>
        /// Optional extra match test, given an item and the search text; it feeds only the last
        /// search tier.
        /// </summary>
        private readonly Func<T, string, bool> _moreDings;

        private readonly Func<MandantContainer, List<T>> _dataGetter;

        public AutoCompleteProvider(MandantContainer mandantContainer, Func<MandantContainer, List<T>> dataGetter, Func<T, string, bool> moreDings = null, Func<object, T> creator = null)
        {
            _mandantContainer = mandantContainer;
            _dataGetter = dataGetter;
            _moreDings = moreDings;
            _creator = creator;
        }

        public IList<IAutoCompleteItem> Search(string searchText, int maxResults)
        {
            // OfType turns the List<T> into the interface element type that the contract requires.
            return SearchInt(searchText, maxResults).OfType<IAutoCompleteItem>().ToList();
        }

        public IAutoCompleteItem Fetch(object item)
        {
            return FetchInt(item);
        }

        public int Compare(IAutoCompleteItem x, IAutoCompleteItem y)
        {
            // x?.Key passes a null key instead of dereferencing a null item; how nulls order is
            // left to LogicalStringComparer.
            int result = LogicalStringComparer.Instance.Compare(x?.Key, y?.Key);
            return result != 0 ? result : LogicalStringComparer.Instance.Compare(x?.Name, y?.Name);
        }

        private ICollection<T> SearchInt(string searchText, int maxResults)
        {
            if (_data == null)
            {
                _data = _dataGetter(_mandantContainer);
            }
            if (_data == null)
            {
                _data = new List<T>();
            }
            // Key equality ignores case under invariant rules, while the prefix and substring
            // tiers below use the current culture.
            var exakte = _data.Where((i) => string.Equals(i.Key, searchText, StringComparison.InvariantCultureIgnoreCase)).OrderBy((i) => (IAutoCompleteItem)i, this).ToList();
            if (exakte.Count > maxResults)
            {
                return exakte.Take(maxResults).ToList();
            }
            var exaktName = _data.Where((i) =>
                string.Equals(i.Name, searchText, StringComparison.InvariantCultureIgnoreCase) && !exakte.Contains(i))
                .OrderBy((i) => (IAutoCompleteItem)i, this).ToList();
            if (exaktName.Count + exakte.Count > maxResults)
            {
                return exakte.Union(exaktName.Take(maxResults - exakte.Count)).ToList();
            }
            var startsWithString = _data.Where(
                    (i) =>
                        (i.Key.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase) ||
                         i.Name.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)) && !exakte.Contains(i) &&
                        !exaktName.Contains(i))
                .OrderBy((i) => (IAutoCompleteItem)i, this).ToList();
            if (startsWithString.Count + exaktName.Count + exakte.Count > maxResults)
            {
                return exakte.Union(exaktName).Union(startsWithString.Take(maxResults - exaktName.Count - exakte.Count)).ToList();
            }
            var contains = _data.Where(
                    (i) =>
                        (i.Key.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ||
                         i.Name.Contains(searchText, StringComparison.CurrentCultureIgnoreCase)) && !exakte.Contains(i) &&
                        !exaktName.Contains(i) && !startsWithString.Contains(i)).OrderBy((i) => (IAutoCompleteItem)i, this)
                .ToList();
            // Without _moreDings the search ends here. Example: maxResults 10 and tiers of 1, 2, 3
            // and 6 items give 12 > 10, so only the first 4 substring matches are kept.
            if (contains.Count + startsWithString.Count + exaktName.Count + exakte.Count > maxResults || _moreDings == null)
            {
                return exakte.Union(exaktName).Union(startsWithString).Union(contains.Take(maxResults - startsWithString.Count - exaktName.Count - exakte.Count)).ToList();
            }
            // Items from earlier tiers are excluded, so the predicate only adds entries that are
            // not yet in the result.
            var dingsLgr = _data.Where(
                    (i) => _moreDings(i, searchText) && !exakte.Contains(i) &&
                        !exaktName.Contains(i) && !startsWithString.Contains(i) && !contains.Contains(i)).OrderBy((i) => (IAutoCompleteItem)i, this)
                .ToList();
            return exakte.Union(exaktName).Union(startsWithString).Union(contains).Union(dingsLgr.Take(maxResults - contains.Count - startsWithString.Count - exaktName.Count - exakte.Count)).ToList();
        }

        private T FetchInt(object item)
        {
            if (_data == null)
            {
                _data = _dataGetter(_mandantContainer);
            }
            if (_data == null)
            {
                _data = new List<T>();
            }
            var ret = _data.FirstOrDefault((d) => d.Item.Equals(item));
            // With no cached match and no creator, the result is null.
            return ret ?? _creator?.Invoke(item);
        }
    }
}
