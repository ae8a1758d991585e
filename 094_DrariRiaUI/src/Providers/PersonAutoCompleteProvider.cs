/*
 * Finds persons for a lookup field through IPersonRepository, filtered by the public properties
 * MandantId, PersonArt, IgnoreNatuerlich and IgnoreJuristisch. Every query builds its parameters
 * through GetSearchParameters, so these filters apply to lists, id lookups and unique lookups
 * alike. Each call resolves its own repository and disposes it when done.
 */
using Vallalia;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using System;
using System.Linq;

namespace DrariRia.UI.Providers
{
    public class PersonAutoCompleteProvider : AutoCompleteProviderBase
    {
        public PersonAutoCompleteProvider()
            : base()
        {

        }

        protected override ISearchResult EmptyResult { get; } = new PersonSearchResult
        {
            Name = "Keine Person",
        };

        public bool IgnoreNatuerlich { get; set; }

        public bool IgnoreJuristisch { get; set; }

        public long? MandantId { get; set; }

        public PersonArt? PersonArt { get; set; }

        public override System.Collections.Generic.IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            using (var repository = ResolveRepository<IPersonRepository>())
            {
                var result = repository.SearchPersonen(searchText, maxResults, GetSearchParameters())
                                       .OfType<ISearchResult>()
                                       .ToList();
                if (!AllowEmptyResult)
                {
                    return result;
                }

                // Typing "0" or the none label puts the none entry first; any other text appends
                // it.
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
        }

        public override ISearchResult SearchById(long id)
        {
            // Non-positive ids skip the repository and give the none entry or null.
            if (id <= 0)
            {
                return AllowEmptyResult ? EmptyResult : null;
            }

            using (var repository = ResolveRepository<IPersonRepository>())
            {
                // At most two rows are requested; exactly one is returned, while zero or two mean
                // there is no unique person and give null.
                var result = repository.SearchPersonen(null, 2, GetSearchParameters(id: id));

                return result.Count != 1 ? null : result.Single();
            }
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

            using (var repository = ResolveRepository<IPersonRepository>())
            {
                // The unique lookup passes the text as a name rather than as a parsed number, so
                // any non-blank text reaches the repository.
                var result = repository.SearchPersonen(null, 2, GetSearchParameters(name: searchText));

                return result.Count != 1 ? null : result.Single();
            }
        }

        /// <summary>
        /// Combines the call-specific id or name with the current filter properties; a call that
        /// omits id or name passes null for that criterion.
        /// </summary>
        private PersonSearchParameters GetSearchParameters(long? id = null, string name = null)
        {
            return new PersonSearchParameters
            {
                Id = id,
                Name = name,
                MandantId = MandantId,
                Art = PersonArt,
                IgnoreJuristische = IgnoreJuristisch,
                IgnoreNatuerliche = IgnoreNatuerlich,
            };
        }
    }
}
