using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Vallalia.Security;
using Xunit;

namespace Vallalia.Tests.Security
{
    /// <summary>
    /// The admin password of a protected mandant (MandantSecurity.ComputeAdminPassHash, as AuthServerClient.VerifyMandantAdminPassword
    /// and UserAgent.AuthorizeMandantAdmin check it against the mandant's stored hash).
    /// </summary>
    public class MandantSecurityTests
    {
        private static SecureString Secure(string text)
        {
            var result = new SecureString();
            foreach (char c in text) result.AppendChar(c);
            return result;
        }

        [Fact]
        public void OnlyTheWholePasswordMatchesTheStoredHash()
        {
            byte[] stored = MandantSecurity.ComputeAdminPassHash(7, Secure("geheim"));

            Assert.Equal(stored, MandantSecurity.ComputeAdminPassHash(7, Secure("geheim"), stored));
            Assert.NotEqual(stored, MandantSecurity.ComputeAdminPassHash(7, Secure("gxxxxx"), stored));
            Assert.NotEqual(stored, MandantSecurity.ComputeAdminPassHash(8, Secure("geheim"), stored));
        }

        [Fact]
        public void TheSamePasswordIsStoredSaltedAndAHashStoredBeforeStillMatches()
        {
            Assert.NotEqual(MandantSecurity.ComputeAdminPassHash(7, Secure("geheim")), MandantSecurity.ComputeAdminPassHash(7, Secure("geheim")));

            byte[] storedBefore;
            using (var sha = SHA512.Create())
                storedBefore = sha.ComputeHash(BitConverter.GetBytes(7L).Concat(Encoding.UTF8.GetBytes("geheim")).ToArray());
            Assert.Equal(storedBefore, MandantSecurity.ComputeAdminPassHash(7, Secure("geheim"), storedBefore));
            Assert.NotEqual(storedBefore, MandantSecurity.ComputeAdminPassHash(7, Secure("gxxxxx"), storedBefore));
        }
    }
}
