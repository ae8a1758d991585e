/*
 * Error body as Json.NET maps it: the JSON key error fills Code, error_description fills
 * Description, alongside the error URI and request id.
 */
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    internal interface IError
    {
        [JsonProperty(PropertyName = "error_uri")]
        string Uri { get; set; }
        [JsonProperty(PropertyName = "request_id")]
        string RequestId { get; set; }
        [JsonProperty(PropertyName = "error")]
        string Code { get; set; }
        [JsonProperty(PropertyName = "error_description")]
        string Description { get; set; }
    }
}
