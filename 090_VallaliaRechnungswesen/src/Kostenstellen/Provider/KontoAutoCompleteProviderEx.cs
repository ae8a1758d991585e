/*
 * Extends the Konto autocomplete provider for one Wirtschaftsjahr, passing it to the base and
 * creating two empty result dictionaries, one keyed by search text and one by id.
 */
using System.Collections.Generic;
using Vallalia.Data;
using DrariRia;
using DrariRia.UI.Providers;

namespace Vallalia.Rechnungswesen.Kostenstellen.Provider
{
    internal class KontoAutoCompleteProviderEx : KontoAutoCompleteProvider
    {
        private readonly Dictionary<string, ISearchResult> lastResultsByText;
        private readonly Dictionary<long, ISearchResult> lastResultsById;

        public KontoAutoCompleteProviderEx(Wirtschaftsjahr wj) : base(wj)
        {
            lastResultsByText = new Dictionary<string, ISearchResult>();
            lastResultsById = new Dictionary<long, ISearchResult>();
        }
    }
}
