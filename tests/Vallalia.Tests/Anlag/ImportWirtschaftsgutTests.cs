using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>
    /// An asset taken over from the older Access data (015's ImportWirtschaftsgut): what the user sets before the import.
    /// </summary>
    public class ImportWirtschaftsgutTests
    {
        [Fact]
        public void TheFirstYearRuleSetOnABalanceSheetAssetIsKeptAndNoLongerBlocksTheImport()
        {
            // a balance-sheet asset (not income tax) with no first-year rule of its own and no AfA type yet
            var import = new ImportWirtschaftsgut(new AfaWirtschaftsgut(), new AccessWirtschaftgut { IsEinkommensteuer = false }, 2024, null, System.Guid.Empty);
            Assert.False(import.ReadyToImport);
            Assert.Contains("Behandlung für das erste Jahr", import.FehlerString);

            // the user picks the time-proportional rule
            import.ErstesJahr = AfaErstesJahr.Zeitanteilig;

            Assert.Equal(AfaErstesJahr.Zeitanteilig, import.ErstesJahr);
            Assert.False(import.ReadyToImport);
            Assert.DoesNotContain("Behandlung für das erste Jahr", import.FehlerString);
        }
    }
}
