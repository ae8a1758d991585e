using System;

namespace DrariRia {
    /// <summary>
    /// One municipality search row.
    /// </summary>
    [Serializable()]
    public class GemeindeSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion
    }

    [Serializable()]
    public class GemeindeSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
    }
}
