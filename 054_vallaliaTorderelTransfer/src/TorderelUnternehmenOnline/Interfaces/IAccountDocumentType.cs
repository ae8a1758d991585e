/*
 * Json.NET mapping for an account document type: its name, category and debit/credit identifier,
 * each bound to a camel-case JSON key.
 */
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    internal interface IAccountDocumentType
    {
        [JsonProperty(PropertyName = "name")]
        string Name { get; set; }
        [JsonProperty(PropertyName = "category")]
        string Category { get; set; }
        [JsonProperty(PropertyName = "debitCreditIdentifier")]
        string DebitCreditIndetifier { get; set; }
    }
}
