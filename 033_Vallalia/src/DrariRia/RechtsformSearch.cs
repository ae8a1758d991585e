/*
 * Serializable filter and result row for one search. The filter selects by nullable Id,
 * Bezeichnung and an Art of type RechtsformenSearchType, with a SkipRows offset. The row stores
 * Bezeichnung and exposes it as Name.
 */
using System;

namespace DrariRia {
    #region RechtsformSearchParameters
    [Serializable()]
    public class RechtsformSearchParameters {
        public int SkipRows { set; get; }
        public long? Id { set; get; }
        public string Bezeichnung { set; get; }
        public RechtsformenSearchType Art { set; get; }
    }
    #endregion

    #region RechtsformSearchResult
    [Serializable()]
    public class RechtsformSearchResult : Vallalia.Data.ISearchResult {
        #region ISearchResult Members
        public long Id { set; get; }
        public string Bezeichnung { set; get; }
        public string Number { get { throw new NotImplementedException();}
        }
        /// <summary>
        /// Read-only, returning Bezeichnung, so setting Bezeichnung is the only way to give Name a
        /// value.
        /// </summary>
        public string Name {
            get {
                return Bezeichnung;
            }
        }
        #endregion
    }
    #endregion
}
