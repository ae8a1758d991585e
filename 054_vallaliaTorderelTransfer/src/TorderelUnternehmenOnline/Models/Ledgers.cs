/*
 * Flags telling which ledgers are available, read from snake_case JSON keys.
 */
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class Ledgers
    {
        /// <summary>
        /// A flag stays false when its key is absent from the JSON, so an absent key reads the same
        /// as an unavailable ledger.
        /// </summary>
        [JsonProperty(PropertyName = "is_accounts_payable_ledger_available")]
        public bool IsAccountsPayableLedgerAvailable { get; set; }

        [JsonProperty(PropertyName = "is_accounts_receivable_ledger_available")]
        public bool IsAccountsReceivableLedgerAvailable { get; set; }

        [JsonProperty(PropertyName = "is_cash_ledger_available")]
        public bool IsCashLedgerAvailable { get; set; }
    }
}
