/*
 * Orders report objects by Nummer or by GebildetInJahr, ascending or descending, for use with
 * List.Sort.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    internal class AfaIabAuswertungComparer : IComparer<AfaIabBerichtsObject>
    {
        private bool ascending;
        private bool sortByNumber;

        internal AfaIabAuswertungComparer(bool ascending, bool sortByNumber)
        {
            this.ascending = ascending;
            this.sortByNumber = sortByNumber;
        }

        #region IComparer<AfaIabBerichtsObject> Member

        public int Compare(AfaIabBerichtsObject x, AfaIabBerichtsObject y)
        {
            // Descending order comes from swapping the operands, not from negating the result. For
            // example, sorting numbers 3 and 5 descending, Compare(3,5) compares 5 with 3 and
            // returns a positive value, which puts 5 first.
            if (!ascending)
            {
                AfaIabBerichtsObject tmp = x;

                x = y;
                y = tmp;
            }

            if (sortByNumber)
            {
                return x.Nummer.CompareTo(y.Nummer);
            }
            else
            {
                return x.GebildetInJahr.CompareTo(y.GebildetInJahr);
            }
        }

        #endregion
    }
}
