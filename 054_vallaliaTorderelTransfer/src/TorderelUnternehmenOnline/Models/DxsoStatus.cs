/*
 * JSON shape that pairs a Dxso job id with its Vallalia.DxsoJobStatus, bound through the lowercase
 * keys id and status.
 */
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class DxsoStatus
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "status")]
        public Vallalia.DxsoJobStatus Status { get; set; }
    }
}
