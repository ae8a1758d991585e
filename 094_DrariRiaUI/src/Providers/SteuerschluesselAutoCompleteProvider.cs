/*
 * Looks up Steuerschluessel within one Kontenplan id through ISteuerschluesselRepository, with a
 * Stichtag sent along on every query. The repository method is asynchronous, and each search waits
 * on its Result, so callers block until it completes. The none entry and the two-row uniqueness
 * check follow the same rules as the other providers.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using System;
using System.Linq;

namespace DrariRia.UI.Providers
{
    public class SteuerschluesselAutoCompleteProvider : AutoCompleteProviderBase
    {
        /// <summary>
        /// Leaves KontenplanId at its default of zero unless the property is set afterwards.
        /// </summary>
        [Obsolete("Überladung mit Kontenplan-Id verwenden.")]
        public SteuerschluesselAutoCompleteProvider()
            : base()
        {
        }

        public SteuerschluesselAutoCompleteProvider(long kontenplanId)
            : base()
        {
            KontenplanId = kontenplanId;
        }

        protected override ISearchResult EmptyResult { get; } = new SearchResult
        {
            Name = "Kein StS",
        };

        /// <summary>
        /// Settable after construction, so the Kontenplan can change between searches.
        /// </summary>
        public long KontenplanId { get; set; }

        public DateTime? Stichtag { get; set; }

        public override System.Collections.Generic.IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            var result = ResolveRepository<ISteuerschluesselRepository>()
                .SearchSteuerschluesselsAsync(KontenplanId, searchText, maxResults, new SteuerschluesselSearchParameters
                {
                    Stichtag = Stichtag,
                })
                .Result.OfType<ISearchResult>()
                .ToList();
            if (!AllowEmptyResult)
            {
                return result;
            }

            // The none entry comes first for "0" or its label, and last otherwise.
            if (searchText == "0" || string.Equals(searchText, EmptyResult.Name, StringComparison.OrdinalIgnoreCase))
            {
                // FIX für Bug bei LookUpEdits: es wird das erste Element selektiert
                result.Insert(0, EmptyResult);
            }
            else
            {
                result.Add(EmptyResult);
            }

            return result;
        }

        public override ISearchResult SearchById(long id)
        {
            // Ids of zero or less give the none entry or null without a query.
            if (id <= 0)
            {
                return AllowEmptyResult ? EmptyResult : null;
            }

            // Stichtag is sent together with the id, so the id lookup uses the same date filter as
            // Search.
            var result = ResolveRepository<ISteuerschluesselRepository>()
                .SearchSteuerschluesselsAsync(KontenplanId, null, 2, new SteuerschluesselSearchParameters
                {
                    Stichtag = Stichtag,
                    Id = id,
                })
                .Result.OfType<ISearchResult>()
                .ToList();

            return result.Count != 1 ? null : result.Single();
        }

        public override ISearchResult SearchUnique(string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return null;
            }

            if (AllowEmptyResult &&
                (searchText.Equals(EmptyResult.Number, StringComparison.OrdinalIgnoreCase) ||
                 searchText.Equals(EmptyResult.Name, StringComparison.OrdinalIgnoreCase)))
            {
                return EmptyResult;
            }

            // Only a positive integer is looked up as Nummer; any other text returns null.
            if (!int.TryParse(searchText, out var nummer) || nummer <= 0)
            {
                return null;
            }

            var result = ResolveRepository<ISteuerschluesselRepository>()
                .SearchSteuerschluesselsAsync(KontenplanId, null, 2, new SteuerschluesselSearchParameters
                {
                    Stichtag = Stichtag,
                    Nummer = nummer,
                })
                .Result.OfType<ISearchResult>()
                .ToList();

            // At most two rows are requested: exactly one gives the result, while none or an
            // ambiguous pair give null.
            return result.Count != 1 ? null : result.Single();
        }
    }
}
