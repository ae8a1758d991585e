/*
 * Minimal client record from JSON: a string id, a name, and the consultant and client numbers as
 * integers.
 */
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    public interface ISimpleClient
    {
        [JsonProperty(PropertyName = "id")]
        string Id { get; set; }
        /// <summary>
        /// Consultant maps from consultant_number and Number from client_number.
        /// </summary>
        [JsonProperty(PropertyName = "consultant_number")]
        int Consultant { get; set; }
        [JsonProperty(PropertyName = "client_number")]
        int Number { get; set; }
        [JsonProperty(PropertyName = "name")]
        string Name { get; set; }
    }
}
