/*
 * User profile claims as snake-case JSON fields: the subject, the full, given and family names,
 * the e-mail address and its verified flag.
 */
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    internal interface IUserInfo
    {
        [JsonProperty(PropertyName = "sub")]
        string Sub { get; set; }
        [JsonProperty(PropertyName = "name")]
        string Name { get; set; }
        [JsonProperty(PropertyName = "given_name")]
        string GivenName { get; set; }
        [JsonProperty(PropertyName = "family_name")]
        string FamilyName { get; set; }
        [JsonProperty(PropertyName = "email")]
        string Email { get; set; }
        /// <summary>
        /// Declared as a string, not a bool, so the flag is kept as text.
        /// </summary>
        [JsonProperty(PropertyName = "email_verified")]
        string EMailVerified { get; set; }
    }
}
