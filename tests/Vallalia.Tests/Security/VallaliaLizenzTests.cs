using Vallalia.Common;
using Xunit;

namespace Vallalia.Tests.Security
{
    /// <summary>
    /// The licence check of a program part (VallaliaLizenz, as the programs ask it before they open a module).
    /// </summary>
    public class VallaliaLizenzTests
    {
        [Fact]
        public void CheckRefusesWithoutLicenceLibraryAndFile()
        {
            // No licence library and no licence file on this machine: the check must refuse, never grant.
            Assert.Throws<VallaliaLicenseException>(() => VallaliaLizenz.LizenzOk(VallaliaLizenzKey.Umsatzsteuer, "/tmp/lic-test-drive"));
        }
    }
}
