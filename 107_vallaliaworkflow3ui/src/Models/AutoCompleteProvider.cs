/*
 * Searches a list of autocomplete items in ranked tiers and maps a selected object back to its
 * item. Search and Fetch share one list, loaded through the getter on first use and then kept.
 * Search takes exact key matches, then exact name matches, then key-or-name prefixes, then
 * substrings, sorting each tier with Compare, and returns early once a tier pushes the count past
 * maxResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Interfaces;
using vallalia.workflow3.ui.Interfaces;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class AutoCompleteProvider : IAutoCompleteProvider, IComparer<IAutoCompleteItem>
    {
        public AutoCompleteProvider(IMandantContainer mandantContainer, Func<IMandantContainer, List<IAutoCompleteItem>> dataGetter)
        {
            _mandantContainer = mandantContainer;
            _dataGetter = dataGetter;
        }

        public IList<IAutoCompleteItem> Search(string searchText, int maxResults)
        {
            // A null result from the getter becomes an empty list, so later calls neither reload
            // nor dereference null.
            if (_data == null)
                _data = _dataGetter(_mandantContainer);
            if (_data == null)
                _data = new List<IAutoCompleteItem>();

            // The test is strictly greater, so with exactly maxResults key matches the search goes
            // on, but every later tier then gets Take(0).
            var equalsKey = _data.Where(i => string.Equals(i.Key, searchText, StringComparison.InvariantCultureIgnoreCase)).OrderBy(i => i, this).ToList();
            if (equalsKey.Count > maxResults)
                return equalsKey.Take(maxResults).ToList();

            var equalsName = _data.Where(i => string.Equals(i.Name, searchText, StringComparison.InvariantCultureIgnoreCase) && !equalsKey.Contains(i)).OrderBy(i => i, this).ToList();
            // Example: maxResults 5, 2 key matches and 4 name matches give 6 > 5, so the result is
            // the 2 key matches plus the first 3 name matches.
            if (equalsName.Count + equalsKey.Count > maxResults)
                return equalsKey.Union(equalsName.Take(maxResults - equalsKey.Count)).ToList();

            var beginsWith = _data.Where(i => (i.Key.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase) || i.Name.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)) && !equalsKey.Contains(i) && !equalsName.Contains(i)).OrderBy(i => i, this).ToList();
            if (beginsWith.Count + equalsName.Count + equalsKey.Count > maxResults)
                return equalsKey.Union(equalsName).Union(beginsWith.Take(maxResults - equalsName.Count - equalsKey.Count)).ToList();

            var rest = _data.Where(i => (i.Key.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ||
                i.Name.Contains(searchText, StringComparison.CurrentCultureIgnoreCase)) && !equalsKey.Contains(i) && !equalsName.Contains(i) && !beginsWith.Contains(i)).OrderBy(i => i, this).ToList();

            // Reaching this point means the earlier tiers total at most maxResults, so the
            // remaining slots go to substring matches.
            return equalsKey.Union(equalsName).Union(beginsWith).Union(rest.Take(maxResults - beginsWith.Count - equalsName.Count - equalsKey.Count)).ToList();
        }

        public IAutoCompleteItem Fetch(object item)
        {
            if (_data == null)
                _data = _dataGetter(_mandantContainer);
            if (_data == null)
                _data = new List<IAutoCompleteItem>();
            // Items are matched by Equals on the wrapped object; with no match, a new
            // AutoCompleteKonto is built around item cast to KontoModel.
            return _data.FirstOrDefault(d => d.Item.Equals(item)) ?? new AutoCompleteKonto(item as KontoModel);
        }

        public int Compare(IAutoCompleteItem x, IAutoCompleteItem y)
        {
            // Orders by Key, and by Name only when the keys compare equal.
            var r = LogicalStringComparer.Instance.Compare(x.Key, y.Key);
            if (r != 0)
                return r;
            return LogicalStringComparer.Instance.Compare(x.Name, y.Name);
        }

        private readonly IMandantContainer _mandantContainer;
        private readonly Func<IMandantContainer, List<IAutoCompleteItem>> _dataGetter;
        private List<IAutoCompleteItem> _data;
    }
}
