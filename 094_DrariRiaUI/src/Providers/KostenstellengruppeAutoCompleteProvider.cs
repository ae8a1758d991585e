/*
 * Offers lookup results for Kostenstellen groups, or for Kostenträger groups when asKostentraeger
 * is set, in one Mandant id through IKostenstelleRepository. It follows the same pattern as the
 * single-item provider: Search for lists, SearchById for a stored id, SearchUnique for a typed
 * number and Select for a dialog. An optional none entry is controlled by AllowEmptyResult.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Views.Starters;
using System;
using System.Linq;
using System.Windows.Interop;

namespace DrariRia.UI.Providers
{
    public sealed class KostenstellengruppeAutoCompleteProvider : AutoCompleteProviderBase, ISelectionAutoCompleteProvider
    {
        private readonly long _mandantId;
        /// <summary>
        /// Chooses between the Gruppen methods for Kostenträger and for Kostenstellen in every
        /// query and in the dialog.
        /// </summary>
        private readonly bool _asKostentraeger;

        public KostenstellengruppeAutoCompleteProvider(long mandantId, bool asKostentraeger)
        {
            _mandantId = mandantId;
            _asKostentraeger = asKostentraeger;

            EmptyResult = new SearchResult
            {
                Name = asKostentraeger ? "Keine Kostenträgergruppe" : "Keine Kostenstellengruppe",
            };
        }

        protected override ISearchResult EmptyResult { get; }

        public override System.Collections.Generic.IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            // No Mandant-zero guard and no parameters object here: the free text and maxResults
            // are the only filters passed on.
            var repository = ResolveRepository<IKostenstelleRepository>();
            var result = _asKostentraeger
                ? repository.SearchKostentraegerGruppen(_mandantId, searchText, maxResults, null)
                : repository.SearchKostenstellenGruppen(_mandantId, searchText, maxResults, null);
            if (!AllowEmptyResult)
            {
                return result;
            }

            // The none entry goes first for "0" or for its own label, and last otherwise.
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
            // Ids of zero or below never reach the repository; they give the none entry or null,
            // depending on AllowEmptyResult.
            if (id <= 0)
            {
                return AllowEmptyResult ? EmptyResult : null;
            }

            var repository = ResolveRepository<IKostenstelleRepository>();
            // Up to two rows are fetched so a single match can be told from duplicates; anything
            // but exactly one gives null.
            var result = _asKostentraeger
                ? repository.SearchKostentraegerGruppen(_mandantId, null, 2, new KostenstellenGruppeSearchParameters
                {
                    Id = id,
                })
                : repository.SearchKostenstellenGruppen(_mandantId, null, 2, new KostenstellenGruppeSearchParameters
                {
                    Id = id,
                });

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

            // Text that is not a positive int, such as "12a" or "-1", returns null before any
            // query.
            if (!int.TryParse(searchText, out var nummer) || nummer <= 0)
            {
                return null;
            }

            var repository = ResolveRepository<IKostenstelleRepository>();
            var result = _asKostentraeger
                ? repository.SearchKostentraegerGruppen(_mandantId, null, 2, new KostenstellenGruppeSearchParameters
                {
                    Nummer = nummer,
                })
                : repository.SearchKostenstellenGruppen(_mandantId, null, 2, new KostenstellenGruppeSearchParameters
                {
                    Nummer = nummer,
                });

            return result.Count != 1 ? null : result.Single();
        }

        public ISearchResult Select(IWin32Window owner, ISearchResult selectedItem)
        {
            // The current selection is not handed to this dialog; the dialog's result is returned
            // unchanged.
            return KostenstellenDialogStarter.SelectKostenstellenGruppe(owner, _mandantId, _asKostentraeger);
        }
    }
}
