/*
 * Token response fields with snake-case JSON keys: the refresh, id and access tokens, the token
 * type, and lifetimes given as integer expires_in values.
 */
using Newtonsoft.Json;
using System;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    internal interface IToken
    {
        [JsonProperty(PropertyName = "refresh_token")]
        string RefreshToken { get; set; }
        /// <summary>
        /// The only member here without a JsonProperty, so it carries no snake-case key of its own,
        /// unlike RefreshTokenExpiresIn.
        /// </summary>
        DateTime RefreshTokenExpiryDate { get; set; }
        [JsonProperty(PropertyName = "refresh_token_expires_in")]
        int RefreshTokenExpiresIn { get; set; }
        [JsonProperty(PropertyName = "id_token")]
        string Idtoken { get; set; }
        [JsonProperty(PropertyName = "access_token")]
        string AccessToken { get; set; }
        [JsonProperty(PropertyName = "token_type")]
        string TokenType { get; set; }
        [JsonProperty(PropertyName = "expires_in")]
        int ExpiresIn { get; set; }
    }
}
