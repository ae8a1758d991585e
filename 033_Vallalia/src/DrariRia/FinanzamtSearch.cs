/*
 * Serializable result row and filter for one search. The row adds postal parts to the
 * ISearchResult members; the filter has a nullable Id, Name, PoBox, one Address string and a
 * SkipRows offset.
 */
using System;

namespace DrariRia {
    [Serializable()]
    public class FinanzamtSearchResult : Vallalia.Data.ISearchResult {

        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion

        public string PoBox { set; get; }
        public string Street { set; get; }
        public string Zipcode { set; get; }
        public string Location { set; get; }
    }

    [Serializable()]
    public class FinanzamtSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
        public string PoBox { set; get; }
        public string Address { set; get; }
        public int SkipRows { set; get; }
    }
}
