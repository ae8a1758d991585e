/*
 * Enumerations for transfer job states, manager kinds and import types; DxsoImportType carries its
 * own string converter and EnumMember wire names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// Members take the implicit values 0 through 6 in declared order, so inserting or reordering
    /// one shifts every later number.
    /// </summary>
    public enum JobStatus
    {
        DataTransfer,
        Processing,
        DataTransferSuccessfully,
        DataTransferHasNotBeenProcessed,
        DataTransferHasBeenProcessedPartially,
        DataTransferHasBeenSuccessfullyCanceld,
        DataTransferHasNotBeenCancelled
    }
    public enum TorderelManagerTyp
    {
        VallaliaFaktura=0,
        VallaliaKasse=1,
        VallaliaWorkflow=2,
        VallaliaConnectOnline=3
    }

    [Serializable]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DxsoImportType
    {
        Unknown,
        [EnumMember(Value = "accountsPayableLedgerImport")]
        AccountsPayableLedgerImport,
        [EnumMember(Value = "accountsReceivableLedgerImport")]
        AccountsReceivableLedgerImport,
        [EnumMember(Value = "cashLedgerImport")]
        CashLedgerImport
    }
}
