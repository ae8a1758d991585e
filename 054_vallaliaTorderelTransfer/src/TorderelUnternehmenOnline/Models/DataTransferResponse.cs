using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// The answer to creating a data transfer (DXSO) job: the job's id, which the files and the finishing call name.
    /// </summary>
    public class DataTransferResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
