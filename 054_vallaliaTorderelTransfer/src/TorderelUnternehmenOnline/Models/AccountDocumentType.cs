using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// A document type of a client's accounting documents, as the online service lists them.
    /// </summary>
    public class AccountDocumentType : IAccountDocumentType
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }
        [JsonProperty(PropertyName = "debitCreditIdentifier")]
        public string DebitCreditIndetifier { get; set; }
    }
}
