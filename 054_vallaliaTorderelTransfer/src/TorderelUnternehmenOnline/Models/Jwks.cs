/*
 * Model of a JSON Web Key Set: a list of keys, each bound field by field to the lowercase JSON
 * members n, e, kty, kid, x5t and use.
 */
using System.Collections.Generic;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class Jwks //JSON Web Key Set
    {
        /// <summary>
        /// Stays null when the JSON has no keys member, so callers must check before iterating.
        /// </summary>
        [JsonProperty(PropertyName = "keys")]
        public List<JwksKey> Keys { get; set; }
    }

    /// <summary>
    /// Every member is kept as the raw string from JSON, and nothing here decodes or checks it.
    /// </summary>
    [System.Serializable]
    public class JwksKey
    {
        [JsonProperty(PropertyName = "n")]
        public string N { get; set; }

        [JsonProperty(PropertyName = "e")]
        public string E { get; set; }

        [JsonProperty(PropertyName = "kty")]
        public string Kty { get; set; }

        [JsonProperty(PropertyName = "kid")]
        public string Kid { get; set; }

        [JsonProperty(PropertyName = "x5t")]
        public string X5T { get; set; }

        [JsonProperty(PropertyName = "use")]
        public string Use { get; set; }
    }
}
