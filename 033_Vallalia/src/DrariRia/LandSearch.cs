/*
 * Serializable result row and filter for one search keyed by Id, Name and IsoName. The row
 * implements ISearchResult with settable Id and Name plus an extra IsoName. The filter adds a
 * SkipRows offset and makes Id nullable.
 */
using System;

namespace DrariRia {
    [Serializable()]
    public class LandSearchResult : Vallalia.Data.ISearchResult {

        /// <summary>
        /// <see cref="Vallalia.Data.ISearchResult.Id"/>
        /// </summary>
        public long Id { set; get; }

        /// <summary>
        /// <see cref="Vallalia.Data.ISearchResult.Number"/>
        /// </summary>
        public string Number { get { throw new NotImplementedException(); } }

        public string IsoName { set; get; }

        /// <summary>
        /// <see cref="Vallalia.Data.ISearchResult.Name"/>
        /// </summary>
        public string Name { set; get; }
    }

    [Serializable()]
    public class LandSearchParameters {
        public int SkipRows { set; get; }
        public long? Id { set; get; }
        public string Name { set; get; }
        public string IsoName { set; get; }
    }
}
