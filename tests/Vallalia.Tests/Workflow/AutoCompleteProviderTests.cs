using System.Collections.Generic;
using System.Linq;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui.Interfaces;
using Xunit;

namespace Vallalia.Tests.Workflow
{
    public class AutoCompleteProviderTests
    {
        private sealed class Eintrag : IAutoCompleteItem
        {
            public Eintrag(string key, string name) { Key = key; Name = name; }
            public string Key { get; }
            public string Name { get; }
            public object Item => this;
        }

        [Fact]
        public void Search_ranks_exact_key_before_prefix_before_contained_text()
        {
            var daten = new List<Eintrag>
            {
                new Eintrag("9", "Bürobedarf 12"), new Eintrag("120", "Zinsen"), new Eintrag("1", "Kasse"), new Eintrag("12", "Bank"),
            };
            var provider = new AutoCompleteProvider<Eintrag>(null, _ => daten);

            var keys = provider.Search("12", 10).Select(i => i.Key).ToList();

            Assert.Equal(new[] { "12", "120", "9" }, keys);
            Assert.Same(daten[1], provider.Fetch(daten[1]));
        }

        [Fact]
        public void Account_search_fills_max_results_tier_by_tier_and_drops_the_rest()
        {
            var daten = new List<IAutoCompleteItem>
            {
                new Eintrag("1200", "Bank"), new Eintrag("7", "bank"), new Eintrag("1", "Bank"), new Eintrag("5", "Bankgebühren"),
            };
            var provider = new AutoCompleteProvider(null, _ => daten);

            var keys = provider.Search("bank", 2).Select(i => i.Key).ToList();

            Assert.Equal(new[] { "1", "7" }, keys);
        }
    }
}
