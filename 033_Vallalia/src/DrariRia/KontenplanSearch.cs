/*
 * Serializable filter and result row for one search. The filter has a nullable Id, Name, Number
 * and a SkipRows offset; the row carries only the ISearchResult members.
 */
using System;

namespace DrariRia {
    [Serializable()]
    public class KontenplanSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
        /// <summary>
        /// An int here, while the result row's Number is a string.
        /// </summary>
        public int Number { set; get; }
        // Paging
        public int SkipRows { set; get; }
    }
    [Serializable()]
    public class KontenplanSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion
    }
}
