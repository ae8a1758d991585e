using DrariRia;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The check the client editor makes before it saves (MandantManager.CheckSbAccess): a clerk who would lose the client by
    /// the firm releases being saved is warned.
    /// </summary>
    public sealed class MandantSbAccessTests
    {
        [Fact]
        public void ClerkKeepsTheClientOnlyThroughAFirmActiveOnBothSidesOrAsAdministrator()
        {
            var sb = new Sachbearbeiter(new FirmaCollection(new[] { new Firma { Id = 1 }, new Firma { Id = 2 } }), 1);
            sb.Firmen.SetAktiv(1, true);
            var mandant = new Mandant();
            mandant.Firmen.Add(new MandantFirmen { FirmaId = 1, Aktiv = false });
            mandant.Firmen.Add(new MandantFirmen { FirmaId = 2, Aktiv = true });

            // Released only for firm 2, where the clerk is not active.
            Assert.False(MandantManager.CheckSbAccess(mandant, sb));

            mandant.Firmen.SetAktiv(1, true);
            Assert.True(MandantManager.CheckSbAccess(mandant, sb));

            mandant.Firmen.SetAktiv(1, false);
            sb.IsAdmin = true;
            Assert.True(MandantManager.CheckSbAccess(mandant, sb));
        }
    }
}
