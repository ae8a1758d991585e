using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;
using Newtonsoft.Json;
using System;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    /// <summary>
    /// Fiscal year, account length, chart of accounts and ledgers of a client, as the online service sends them.
    /// </summary>
    public class BasicAccountingInformation : IBasicAccountingInformation
    {
        [JsonProperty(PropertyName = "fiscal_year_start")]
        public DateTime FiscalYearStart { get; set; }
        [JsonProperty(PropertyName = "fiscal_year_end")]
        public DateTime FiscalYearEnd { get; set; }
        [JsonProperty(PropertyName = "account_length")]
        public int AccountLength { get; set; }
        [JsonProperty(PropertyName = "torderel_chart_of_accounts")]
        public int TorderelChartOfAccounts { get; set; }
        [JsonProperty(PropertyName = "ledgers")]
        public Ledgers Ledgers { get; set; }
    }
}
