using System.Collections.Generic;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;
using Newtonsoft.Json;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// A client of the online service with its basic accounting data, once they are requested.
    /// </summary>
    public class Client : SimpleClient, IExtendedClientData
    {
        [JsonProperty(PropertyName = "is_document_management_available")]
        public bool IsDocumentManagementAvailable { get; set; }
        [JsonProperty(PropertyName = "basic_accounting_information")]
        public List<BasicAccountingInformation> BasicAccountingInformations { get; set; }
    }
}
