using System;

namespace DrariRia
{
    /// <summary>
    /// Filters of a bank search; a null filter is not applied.
    /// </summary>
    [Serializable]
    public class BankSearchParameters
    {
        public long? Id { get; set; }
        public string Bic { get; set; }
        public long? Bankleitzahl { get; set; }
        /// <summary>
        /// Number of leading result rows to skip, for paging; zero starts at the first row.
        /// </summary>
        public int SkipRows { get; set; }
    }
}
