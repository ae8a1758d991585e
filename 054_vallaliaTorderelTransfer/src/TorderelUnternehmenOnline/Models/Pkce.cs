/*
 * Produces a PKCE code verifier and its S256 challenge together in one call to CreatePkceData.
 */
using System.Security.Cryptography;
using System.Text;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    public class Pkce
    {
        public string CodeVerifier { get; set; }
        public string CodeChallenge { get; set; }

        public static Pkce CreatePkceData()
        {
            var data = new Pkce { CodeVerifier = CryptoRandom.CreateUniqueId(32) };
            using (var sha = SHA256.Create())
            {
                // The challenge is the SHA-256 hash of the verifier's UTF-8 bytes,
                // Base64Url-encoded, so changing CodeVerifier afterwards breaks the pair.
                var challengeBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(data.CodeVerifier));
                data.CodeChallenge = Base64Url.Encode(challengeBytes);
            }
            return data;
        }
    }
}
