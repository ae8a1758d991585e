using System.Linq;
using Vallalia.Lizenzen;
using Xunit;

namespace Vallalia.Tests.Online
{
    /// <summary>
    /// The licence list the online service returns (047's clients hand it on as UserLizenzCollection): without the
    /// publisher's public key no signature verifies, so a licence file is refused and grants nothing.
    /// </summary>
    public class OnlineLicenceTests
    {
        [Fact]
        public void LicenceListIsRefused()
        {
            const string file = "<Lizenz userId=\"7\" gültigBis=\"2099-12-31\" ausgestelltAm=\"2026-01-01T08:00:00\">"
                + "<Prog id=\"2\" name=\"Faktura\"><Mand id=\"12\" von=\"2020-01-01\" bis=\"2099-12-31\" Anzahl=\"0\" /></Prog>"
                + "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\" /></Lizenz>";
            var lizenzen = new UserLizenzCollection();

            Assert.Equal(LicenseState.Corrupt, lizenzen.LoadXml(7, file));
            Assert.Equal(LicenseCheckResult.LicenceCorrupt, lizenzen.CheckLizenz(WebFeatureId.Faktura, 12, 1));
            Assert.Empty(lizenzen.GetLicensedMandantenIds(WebFeatureId.Faktura));
            Assert.Equal(0, lizenzen.Count);

            // The service's "empty" licence grants no program.
            Assert.Equal(LicenseState.Empty, lizenzen.LoadXml(7, "empty"));
            Assert.Equal(LicenseCheckResult.ProgNotLicensed, lizenzen.CheckLizenz(WebFeatureId.Faktura, 12, 1));
            Assert.False(lizenzen.Any());
        }
    }
}
