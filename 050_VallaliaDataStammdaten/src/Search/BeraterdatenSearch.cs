using System;

namespace DrariRia {
    /// <summary>
    /// One adviser data search row.
    /// </summary>
    [Serializable()]
    public class BeraterdatenSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Number { set; get; }
        public string Name { set; get; }
        #endregion
    }

    [Serializable()]
    public class BeraterdatenSearchParameters {
        public long? Id { set; get; }
        public string Name { set; get; }
    }
}
