using System.Linq;
using Vallalia.Workflow;
using Xunit;

namespace Vallalia.Tests.Workflow
{
    public class BelegFeldCollectionTests
    {
        [Fact]
        public void A_new_order_is_taken_while_two_views_listen_to_the_fields()
        {
            var felder = new BelegFeldCollection();
            int meldungen = 0;
            felder.CollectionChanged += (s, e) => meldungen++;
            felder.CollectionChanged += (s, e) => meldungen++;

            felder.SetReihenfolge(new[] { BelegFeld.Konto, BelegFeld.Datum });

            Assert.Equal(BelegFeld.Konto, felder.ElementAt(0).Id);
            Assert.Equal(BelegFeld.Datum, felder.ElementAt(1).Id);
            Assert.True(meldungen > 0);
        }
    }
}
