/*
 * Serializable result row and filter for one search. The row carries only the ISearchResult
 * members; the filter has a nullable Id, Name, an int Number and a SkipRows offset.
 */
using System;

namespace DrariRia {
    [Serializable()]
    public class PrueffeldSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion
    }
    [Serializable()]
    public class PrueffeldSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
        public int Number { set; get; }
        public int SkipRows { set; get; }
    }
}
