/*
 * Autocomplete provider for Tabellengruppen that hands searching and loading to the management
 * instance given at construction. Search is limited to the current Mandant, SearchById loads one
 * entry, and SearchUnique builds on Search to pick a single match.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using DrariRia.UI.Providers;

namespace Vallalia.Rechnungswesen.Kostenstellen.Provider
{
    internal class TabellenGruppeAutoCompleteProvider : AutoCompleteProviderBase
    {
        private readonly SolmerexBuchhaltungBaseManagement management;
        public TabellenGruppeAutoCompleteProvider(SolmerexBuchhaltungBaseManagement management)
        {
            if (management == null)
            {
                throw new System.ArgumentNullException(nameof(management));
            }
            this.management = management;
        }

        public override IList<ISearchResult> Search(string searchText, int maxResults = 10)
        {
            // With no Mandant, or a Mandant id of 0, an empty list is returned and management is
            // not queried.
            long? mandantId = management?.Mandant?.Id ?? 0;
            if (mandantId == 0)
                return new List<ISearchResult>();
            return management.SearchTabellenGruppe(searchText, maxResults, false).OfType<ISearchResult>().ToList();
        }

        public override ISearchResult SearchById(long id)
        {
            // Ids of zero or below are treated as no selection and return null without loading
            // anything.
            if (id <= 0)
                return null;
            return management.LoadTabellenGruppe(id, false);
        }

        public override ISearchResult SearchUnique(string searchText)
        {
            // A single hit among the first 10 counts as unique. With several hits, numeric text
            // picks the first result whose Number parses to the same integer, so "7" selects "007"
            // but not "17".
            IList<ISearchResult> fined = Search(searchText, 10);
            if (fined.Count == 1)
                return fined.Single();
            int nummer;
            if (fined.Count > 1 && int.TryParse(searchText, out nummer))
                return fined.FirstOrDefault(x => int.TryParse(x.Number, out int counter) && counter == nummer);
            return null;
        }

        protected override ISearchResult EmptyResult => null;
    }
}
