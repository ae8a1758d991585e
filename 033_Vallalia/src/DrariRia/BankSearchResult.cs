using System;

namespace DrariRia {
    /// <summary>
    /// One bank search row: the bank's id, its number and its name.
    /// </summary>
    [Serializable()]
    public class BankSearchResult : Vallalia.Data.ISearchResult {
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
    }
}
