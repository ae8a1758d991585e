using DrariRia.UI.Providers;
using Vallalia;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRia
{
    /// <summary>
    /// Account auto-complete (096): with "no account" allowed, id 0 and the typed "Kein Konto" pick the empty entry
    /// without asking the repository.
    /// </summary>
    public class KontoAutoCompleteProviderTests
    {
        [Fact]
        public void EmptySelectionGivesTheNoAccountEntry()
        {
            var provider = new KontoAutoCompleteProvider(1, 1, null) { AllowEmptyResult = true };

            var byId = Assert.IsType<KontoSearchResult>(provider.SearchById(0));
            Assert.Equal("Kein Konto", byId.Name);
            Assert.Equal(KontenTypen.Sachkonto, byId.Typ);
            Assert.Same(byId, provider.SearchUnique("kein konto"));

            provider.AllowEmptyResult = false;
            Assert.Null(provider.SearchById(0));
        }
    }
}
