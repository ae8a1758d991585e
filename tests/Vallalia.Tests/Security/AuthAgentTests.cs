using System;
using Vallalia.Security;
using Xunit;

namespace Vallalia.Tests.Security
{
    /// <summary>
    /// The program password check (AuthAgent, as AuftragProgrammStarter calls it before the invoice module starts).
    /// </summary>
    public class AuthAgentTests
    {
        [Fact]
        public void RechnungsmodulCheckRefusesWithoutThePasswordSystem()
        {
            // No central password component on this machine: the check cannot verify a password, so it must not grant.
            Assert.ThrowsAny<Exception>(() => AuthAgent.Authenticate(null, "/tmp/lic-test-drive", VorgAuthKey.Rechnungsmodul, 1));
        }
    }
}
