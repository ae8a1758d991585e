/*
 * Resolves countries for a lookup field from a list that is loaded once, in the background, when
 * the provider is created. The constructor's search type picks either the Rewe country list or the
 * general list. It also picks whether the names shown and matched use the nationality wording or
 * the plain country name. Search, SearchById and SearchUnique block until loading finishes, then
 * query the cached list in memory with no further repository calls. AllowEmptyResult adds or
 * returns a none entry as in the other providers.
 */
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia.UI.Models;
using DrariRia.UI.Views.Starters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Interop;

namespace DrariRia.UI.Providers
{
    public class LandAutoCompleteProvider : AutoCompleteProviderBase
    {
        /// <summary>
        /// Default and LaenderRewe show country names, while ForStaatsangehoerigkeit shows
        /// BezeichnungStaatsangehoerigkeit instead; only LaenderRewe changes which list is loaded.
        /// </summary>
        public enum LaenderSearchTypes
        {
            Default = 0,
            ForStaatsangehoerigkeit,
            LaenderRewe
        }

        private readonly bool _useForStaatsangehoerigkeit;

        /// <summary>
        /// Written by the background load and read by the searches once _isLoading is false; null
        /// until then.
        /// </summary>
        private IList<Land> _laender;
        /// <summary>
        /// Starts true so a search issued before the load finishes waits instead of reading a null
        /// list.
        /// </summary>
        private bool _isLoading = true;

        public LandAutoCompleteProvider(LaenderSearchTypes searchTyp = LaenderSearchTypes.Default)
            : base()
        {
            _useForStaatsangehoerigkeit = searchTyp == LaenderSearchTypes.ForStaatsangehoerigkeit;

            InitializeLaender(searchTyp == LaenderSearchTypes.LaenderRewe);
        }

        protected override ISearchResult EmptyResult { get; } = new SearchResult
        {
            Name = "Kein Land",
        };

        private void InitializeLaender(bool laenderRewe)
        {
            // Runs on the thread pool so creating the provider does not wait on the repository;
            // the repository is disposed inside the task.
            Task.Run(() =>
            {
                try
                {
                    using (var repository = ResolveRepository<ILandRepository>())
                    {
                        _laender = laenderRewe ? repository.GetLaenderRewe() : repository.GetLaender();
                    }
                }
                catch
                {
                    // An empty list lets searches return no countries instead of failing; the
                    // exception still goes to the task.
                    _laender = new List<Land>();
                    throw;
                }
                finally
                {
                    // Cleared on success and on failure alike, which releases the waiting loops in
                    // the search methods.
                    _isLoading = false;
                }
            });
        }

        private string GetName(Land land)
        {
            // Decides which text counts as the country's name, both for matching and for the
            // result's Name.
            return land == null ? null : (_useForStaatsangehoerigkeit ? land.BezeichnungStaatsangehoerigkeit : land.Name);
        }

        public override IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            // Blank input returns an empty list at once, without the none entry and without
            // waiting for the load.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return new List<ISearchResult>();
            }

            // Polls every 100 ms until the background load has finished.
            while (_isLoading)
            {
                Thread.Sleep(100);
            }

            // Builds three groups in priority order, each sorted by name: exact name matches,
            // exact ISOCode2 matches, then names containing the text. For "de", a country coded DE
            // lands in the second group and names containing "de" land in the third. The
            // comparer-based union keeps the first occurrence of entries that SearchResultComparer
            // deems equal, so a country found in an earlier group keeps that earlier position.
            var result = _laender
                .Where(x => string.Equals(GetName(x), searchText, StringComparison.OrdinalIgnoreCase))
                .Select(x => new SearchResult
                             {
                                 Id = x.Id,
                                 Number = x.ISOCode2,
                                 Name = GetName(x)
                             }).OrderBy(x => x.Name)
                .Union(_laender
                    .Where(x => string.Equals(x.ISOCode2, searchText, StringComparison.OrdinalIgnoreCase))
                    .Select(x => new SearchResult
                                 {
                                     Id = x.Id,
                                     Number = x.ISOCode2,
                                     Name = GetName(x)
                                 }).OrderBy(x => x.Name))
                .Union(_laender
                    .Where(x => GetName(x)?.ToLower().Contains(searchText.ToLower()) ?? false)
                    .Select(x => new SearchResult
                                 {
                                     Id = x.Id,
                                     Number = x.ISOCode2,
                                     Name = GetName(x)
                                 }).OrderBy(x => x.Name), new SearchResultComparer())
                .Distinct<ISearchResult>()
                .ToList();

            if (!AllowEmptyResult)
            {
                return result;
            }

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

            while (_isLoading)
            {
                Thread.Sleep(100);
            }

            // The id is matched directly against the cached list; an id absent from it yields
            // null.
            var result = _laender
                .Where(x => x.Id == id)
                .Select(x => new SearchResult
                {
                    Id = x.Id,
                    Number = x.ISOCode2,
                    Name = GetName(x)
                }).SingleOrDefault();

            return result;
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

            while (_isLoading)
            {
                Thread.Sleep(100);
            }

            // Only an exact, case-insensitive name match counts here; ISO codes and partial names
            // are not tried.
            var result = _laender
                .Where(x => string.Equals(GetName(x), searchText, StringComparison.OrdinalIgnoreCase))
                .Select(x => new SearchResult
                {
                    Id = x.Id,
                    Number = x.ISOCode2,
                    Name = GetName(x)
                }).SingleOrDefault();

            return result;
        }
    }
}
