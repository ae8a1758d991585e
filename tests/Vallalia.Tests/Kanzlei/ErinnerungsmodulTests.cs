using System;
using Vallalia.Common;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The reminder module as MessagePoster starts it: found by its type name, asked LicenseOk, then Start.
    /// </summary>
    public class ErinnerungsmodulTests
    {
        [Fact]
        public void PosterFindsTheModuleAndStartRefusesWithoutLicence()
        {
            // MessagePoster resolves the module by this name; no licence library here, so Start must refuse.
            Type type = Type.GetType("Vallalia.Kanzlei.Erinnerungsmodul, Vallalia", false);
            Assert.Equal(typeof(Erinnerungsmodul), type);
            Assert.Throws<VallaliaLicenseException>(() => Erinnerungsmodul.Start("/tmp/erg-test-drive"));
        }
    }
}
