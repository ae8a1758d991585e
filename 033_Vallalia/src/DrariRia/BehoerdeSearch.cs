/*
 * Defines a serializable result row and a filter for one kind of search. The row holds the
 * ISearchResult members, address parts and Art; the filter holds a nullable Id, text fields and a
 * SkipRows offset.
 */
using System;

namespace DrariRia {
    [Serializable()]
    public class BehoerdeSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion
        public string PoBox { set; get; }
        public string Street { set; get; }
        public string Zipcode { set; get; }
        public string Location { set; get; }
        public string Art { set; get; }
    }
    [Serializable()]
    public class BehoerdeSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
        public string PoBox { set; get; }
        /// <summary>
        /// One Address string, whereas result rows split the address into Street, Zipcode and
        /// Location.
        /// </summary>
        public string Address { set; get; }
        public int SkipRows { set; get; }
    }
}
