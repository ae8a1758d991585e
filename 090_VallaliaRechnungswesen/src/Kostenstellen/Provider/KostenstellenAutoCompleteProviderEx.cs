/*
 * Extends the Kostenstellen autocomplete provider for a Mandant id, passing the Kostentraeger flag
 * to the base, and creates two empty result dictionaries keyed by search text and by id.
 */
using System.Collections.Generic;
using Vallalia.Data;
using DrariRia.UI.Providers;

namespace Vallalia.Rechnungswesen.Kostenstellen.Provider
{
    internal class KostenstellenAutoCompleteProviderEx : KostenstellenAutoCompleteProvider
    {
        private readonly Dictionary<string, ISearchResult> lastResultsByText;
        private readonly Dictionary<long, ISearchResult> lastResultsById;

        public KostenstellenAutoCompleteProviderEx(long mandantId, bool asKostentraeger) : base(mandantId, asKostentraeger)
        {
            lastResultsByText = new Dictionary<string, ISearchResult>();
            lastResultsById = new Dictionary<long, ISearchResult>();
        }
    }
}
