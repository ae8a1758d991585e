/*
 * Newtonsoft.Json model of an access token and its expiry, plus an optional refresh token and
 * refresh expiry.
 */
using System;
using Newtonsoft.Json;

namespace Vallalia.Portal.Connection.Api
{
    public class AuthToken
    {
        public AuthToken()
        {
            // The constructor sets the refresh expiry to DateTime.MinValue instead of null, so it
            // stays non-null unless the JSON supplies another value.
            RefreshExpirationUtc = new DateTime?(new DateTime());
        }

        [JsonProperty("token", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Token { get; set; }

        /// <summary>
        /// DisallowNull makes deserialization throw on an explicit JSON null, while a missing
        /// property is allowed.
        /// </summary>
        [JsonProperty("expirationUtc", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime ExpirationUtc { get; set; }

        [JsonProperty("refreshtoken", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string RefreshToken { get; set; }

        [JsonProperty("refreshexpirationUtc", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RefreshExpirationUtc { get; set; }

        /// <summary>
        /// This is true only for a non-blank token, so null, "" and "  " all give false.
        /// </summary>
        public bool HasRefreshToken => !string.IsNullOrWhiteSpace(RefreshToken);
    }
}
