/*
 * Orders Gliederung positions by Nummer when both have SortIdx zero, otherwise by SortIdx alone.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    public class GliederungPositionComparer : IComparer<GliederungPosition>
    {
        /// <summary>
        /// The only instance; the private constructor is called only from the static constructor.
        /// </summary>
        public static readonly GliederungPositionComparer Nummer;

        private readonly CompareMode mode;

        static GliederungPositionComparer()
        {
            Nummer = new GliederungPositionComparer(CompareMode.Nummer);
        }

        private GliederungPositionComparer(CompareMode mode)
        {
            this.mode = mode;
        }

        #region IComparer<GliederungPosition> Members

        /// <summary>
        /// Explicit implementation, so callers use it through IComparer&lt;GliederungPosition&gt;,
        /// e.g. passing Nummer to List.Sort.
        /// </summary>
        int IComparer<GliederungPosition>.Compare(GliederungPosition x, GliederungPosition y)
        {
            if (mode == CompareMode.Nummer)
            {
                if (x.SortIdx == 0 && y.SortIdx == 0)
                {
                    return x.Nummer.CompareTo(y.Nummer);
                }
                else
                {
                    // Once either SortIdx is nonzero, Nummer is ignored; SortIdx 0 against 3
                    // compares 0 to 3 and puts the first position ahead whatever its Nummer.
                    return x.SortIdx.CompareTo(y.SortIdx);
                }
            }
            return 0;
        }

        private enum CompareMode
        {
            None,
            Nummer,
        }

        #endregion
    }
}
