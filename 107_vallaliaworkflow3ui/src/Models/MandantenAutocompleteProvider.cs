/*
 * Supplies autocomplete suggestions for the workflow model's Mandanten, wrapping each one in a
 * MandantAutoCompleteItem when the provider is constructed. Search ranks candidates in four tiers:
 * exact key, exact name, key-or-name prefix, and key-or-name substring. Each tier is sorted with
 * this class's own Compare, and the search stops at the first tier that pushes the total past
 * maxResults. Fetch maps a raw item back to its wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Workflow;
using Vallalia.Workflow3.Objects;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class MandantenAutocompleteProvider : IAutoCompleteProvider, IComparer<IAutoCompleteItem>
    {
        /// <summary>
        /// Built once in the constructor; Search and Fetch read only this snapshot.
        /// </summary>
        private readonly List<IAutoCompleteItem> _mandanten;

        private readonly WorkflowModel _workflowModel;

        public MandantenAutocompleteProvider(WorkflowModel workflowModel)
        {
            _workflowModel = workflowModel;
            _mandanten = (from m in workflowModel.Mandanten
                                select new MandantAutoCompleteItem(m)).OfType<IAutoCompleteItem>().ToList();
        }

        /// <summary>
        /// For example, with maxResults 5, 2 exact-key hits and 4 exact-name hits, the result is
        /// the 2 key hits plus the first 3 name hits. Each tier excludes items already taken by
        /// earlier tiers, so the Union calls do not collapse duplicates across tiers.
        /// </summary>
        public IList<IAutoCompleteItem> Search(string searchText, int maxResults)
        {
            if (_workflowModel.Mandanten == null)
                return new List<IAutoCompleteItem>();

            List<IAutoCompleteItem> exactKeyMatches = (from i in _mandanten
                                                       where string.Equals(i.Key, searchText, System.StringComparison.InvariantCultureIgnoreCase)
                                                       select i).OrderBy(i => i, this).ToList();

            if (exactKeyMatches.Count > maxResults)
                return exactKeyMatches.Take(maxResults).ToList();

            List<IAutoCompleteItem> exactNameMatches = (from i in _mandanten
                                                        where string.Equals(i.Name, searchText, System.StringComparison.InvariantCultureIgnoreCase) && !exactKeyMatches.Contains(i)
                                                        select i).OrderBy(i => i, this).ToList();

            if (exactNameMatches.Count + exactKeyMatches.Count > maxResults)
                return exactKeyMatches.Union(exactNameMatches.Take(maxResults - exactKeyMatches.Count)).ToList();

            // Exact tiers compare with the invariant culture, while the prefix and substring tiers
            // use the current culture.
            List<IAutoCompleteItem> nameStartsWithMemberMatches = (from i in _mandanten
                                                                   where (i.Key.StartsWith(searchText, System.StringComparison.CurrentCultureIgnoreCase) ||
                                                                            i.Name.StartsWith(searchText, System.StringComparison.CurrentCultureIgnoreCase)) &&
                                                                           !exactKeyMatches.Contains(i) && !exactNameMatches.Contains(i)
                                                                   select i).OrderBy(i => i, this).ToList();

            if (nameStartsWithMemberMatches.Count + exactNameMatches.Count + exactKeyMatches.Count > maxResults)
                return exactKeyMatches.Union(exactNameMatches).Union(nameStartsWithMemberMatches.Take(maxResults - exactNameMatches.Count - exactKeyMatches.Count)).ToList();

            List<IAutoCompleteItem> anyNameMatches = (from i in _mandanten
                                                      where (i.Key.Contains(searchText, System.StringComparison.CurrentCultureIgnoreCase) || i.Name.Contains(searchText, System.StringComparison.CurrentCultureIgnoreCase)) &&
                                                            !exactKeyMatches.Contains(i) && !exactNameMatches.Contains(i) && !nameStartsWithMemberMatches.Contains(i)
                                                      select i).OrderBy(i => i, this).ToList();

            // Because the earlier checks use >, the earlier tiers can fill maxResults exactly and
            // fall through to here. In that case Take receives 0 and no substring matches are
            // added.
            return exactKeyMatches.Union(exactNameMatches).Union(nameStartsWithMemberMatches).Union(anyNameMatches.Take(maxResults - nameStartsWithMemberMatches.Count - exactNameMatches.Count - exactKeyMatches.Count)).ToList();
        }

        public IAutoCompleteItem Fetch(object item)
        {
            // Matches on the wrapped item with Equals and returns null when no wrapper matches.
            return _mandanten.FirstOrDefault(d => d.Item.Equals(item));
        }

        #region IComparer<IAutoCompleteItem> Members

        /// <summary>
        /// Orders by key first and uses the name only to break ties between equal keys.
        /// </summary>
        public int Compare(IAutoCompleteItem x, IAutoCompleteItem y)
        {
            int cKey = LogicalStringComparer.Instance.Compare(x.Key, y.Key);
            if (cKey != 0) return cKey;

            return LogicalStringComparer.Instance.Compare(x.Name, y.Name);
        }

        #endregion
    }
}
