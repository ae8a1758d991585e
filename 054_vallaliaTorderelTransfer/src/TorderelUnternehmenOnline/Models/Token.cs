/*
 * Mutable token record implementing IToken, holding the access, refresh and id tokens with their
 * lifetimes.
 */
using System;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class Token : IToken
    {
        public string RefreshToken { get; set; }
        /// <summary>
        /// The refresh token expiry is held both as a date and as a count, and nothing here keeps
        /// the two in step.
        /// </summary>
        public DateTime RefreshTokenExpiryDate { get; set; }
        public int RefreshTokenExpiresIn { get; set; }
        public string Idtoken { get; set; }
        public string AccessToken { get; set; }
        public string TokenType { get; set; }
        public int ExpiresIn { get; set; }
    }
}
