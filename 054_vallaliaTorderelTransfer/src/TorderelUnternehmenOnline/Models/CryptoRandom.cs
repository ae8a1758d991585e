using System.Security.Cryptography;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// Random values for the sign-in (PKCE verifier, nonce, state).
    /// </summary>
    public static class CryptoRandom
    {
        /// <summary>
        /// A URL-safe text of the given number of random bytes.
        /// </summary>
        public static string CreateUniqueId(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return Base64Url.Encode(bytes);
        }
    }
}
