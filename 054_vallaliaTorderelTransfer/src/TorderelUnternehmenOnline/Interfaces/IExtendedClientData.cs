/*
 * Extra client data read from JSON: a flag for whether document management is available, plus a
 * list of basic accounting information entries.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

 namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    public interface IExtendedClientData
    {
        [JsonProperty(PropertyName = "is_document_management_available")]
        bool IsDocumentManagementAvailable { get; set; }
        /// <summary>
        /// Each element of the JSON array becomes one BasicAccountingInformation.
        /// </summary>
        [JsonProperty(PropertyName = "basic_accounting_information")]
        List<BasicAccountingInformation> BasicAccountingInformations { get; set; }
    }
}
