/*
 * Describes one entry of basic accounting data as snake-case JSON: the fiscal year bounds, the
 * account length, a chart-of-accounts number and the ledgers.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Newtonsoft.Json;
using System;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces
{
    public interface IBasicAccountingInformation
    {
        [JsonProperty(PropertyName = "fiscal_year_start")]
        DateTime FiscalYearStart { get; set; }
        [JsonProperty(PropertyName = "fiscal_year_end")]
        DateTime FiscalYearEnd { get; set; }
        [JsonProperty(PropertyName = "account_length")]
        int AccountLength { get; set; }
        [JsonProperty(PropertyName = "torderel_chart_of_accounts")]
        int TorderelChartOfAccounts { get; set; }
        /// <summary>
        /// Ledgers is a model class, so its own JSON keys decide how the nested ledgers object is
        /// read.
        /// </summary>
        [JsonProperty(PropertyName = "ledgers")]
        Ledgers Ledgers { get; set; }
    }
}
