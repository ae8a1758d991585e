/*
 * Supplies lookup-field results for Kostenstellen, or for Kostenträger when asKostentraeger is
 * set, within one Mandant id through IKostenstelleRepository. Search serves free-text lists,
 * SearchById resolves a stored id, SearchUnique resolves a typed number, and Select opens a picker
 * dialog. All four branch on the flag chosen in the constructor. When the base class's
 * AllowEmptyResult is on, a synthetic none entry built in the constructor is added to lists and
 * returned for non-positive ids or for text matching its name.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;

namespace DrariRia.UI.Providers
{
    public class KostenstellenAutoCompleteProvider : AutoCompleteProviderBase, ISelectionAutoCompleteProvider
    {
        private readonly long _mandantId;
        /// <summary>
        /// Fixed at construction; every repository call and the dialog pick the Kostenträger or the
        /// Kostenstellen variant from it.
        /// </summary>
        private readonly bool _asKostentraeger;

        public KostenstellenAutoCompleteProvider(long mandantId, bool asKostentraeger)
        {
            _mandantId = mandantId;
            _asKostentraeger = asKostentraeger;

            // The none entry's label follows the same flag, so Search and SearchUnique, which
            // compare typed text against EmptyResult.Name, react to the matching label.
            EmptyResult = new KostenstelleSearchResult
            {
                Name = asKostentraeger ? "Kein Kostenträger" : "Keine Kostenstelle",
            };
        }

        /// <summary>
        /// Off by default, which makes Search send IgnoreGueltigkeit true; SearchById and
        /// SearchUnique ignore this property and always pass true.
        /// </summary>
        public bool UseGueltigkeit { get; set; }

        /// <summary>
        /// Only forwarded to the selection dialog; the searches here do not filter by it.
        /// </summary>
        public DateTime? Stichtag { get; set; }

        protected override ISearchResult EmptyResult { get; }

        public override IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            // A Mandant id of zero returns an empty list before the repository is resolved, so not
            // even the none entry is appended.
            if (_mandantId == 0)
            {
                return new List<ISearchResult>();
            }

            var repository = ResolveRepository<IKostenstelleRepository>();
            var result = _asKostentraeger
                ? repository.SearchKostentraeger(_mandantId, searchText, maxResults, new KostenstelleSearchParameters()
                {
                    IgnoreGueltigkeit = !UseGueltigkeit,
                })
                : repository.SearchKostenstellen(_mandantId, searchText, maxResults, new KostenstelleSearchParameters()
                {
                    IgnoreGueltigkeit = !UseGueltigkeit,
                });
            if (!AllowEmptyResult)
            {
                return result;
            }

            // Typing "0" or the none label puts the none entry at index 0; any other text appends
            // it after the repository hits.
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
            if (id <= 0)
            {
                return AllowEmptyResult ? EmptyResult : null;
            }

            var repository = ResolveRepository<IKostenstelleRepository>();
            // At most two rows are requested so a unique hit can be told from an ambiguous one:
            // exactly one row returns it, zero or two return null. No zero-Mandant guard precedes
            // this call.
            var result = _asKostentraeger
                ? repository.SearchKostentraeger(_mandantId, null, 2, new KostenstelleSearchParameters
                {
                    Id = id,
                    IgnoreGueltigkeit = true,
                })
                : repository.SearchKostenstellen(_mandantId, null, 2, new KostenstelleSearchParameters
                {
                    Id = id,
                    IgnoreGueltigkeit = true,
                });

            return result.Count != 1 ? null : result.Single();
        }

        public override ISearchResult SearchUnique(string searchText)
        {
            if (_mandantId == 0)
            {
                return null;
            }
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

            // Only a positive integer is looked up as a Nummer; text such as "abc" or "-3" returns
            // null without a query.
            if (!int.TryParse(searchText, out var nummer) || nummer <= 0)
            {
                return null;
            }

            var repository = ResolveRepository<IKostenstelleRepository>();
            var result = _asKostentraeger
                ? repository.SearchKostentraeger(_mandantId, null, 2, new KostenstelleSearchParameters
                {
                    Nummer = nummer,
                    IgnoreGueltigkeit = true,
                })
                : repository.SearchKostenstellen(_mandantId, null, 2, new KostenstelleSearchParameters
                {
                    Nummer = nummer,
                    IgnoreGueltigkeit = true,
                });

            return result.Count != 1 ? null : result.Single();
        }

        public ISearchResult Select(IWin32Window owner, ISearchResult selectedItem)
        {
            // SelectedId is null when nothing is selected yet; the dialog's return value is passed
            // through unchanged.
            return KostenstellenDialogStarter.SelectKostenstelle(owner, _mandantId, _asKostentraeger, new KostenstellenDialogOptions()
            {
                Stichtag = Stichtag,
                SelectedId = selectedItem?.Id,
            });
        }
    }
}
