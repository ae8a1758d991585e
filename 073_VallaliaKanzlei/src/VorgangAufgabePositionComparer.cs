/*
 * Orders VorgangAufgabePosition items by their SortOrder value through the shared static SortOrder
 * instance, whose constructor is private so callers cannot create other modes.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
    public class VorgangAufgabePositionComparer : Comparer<VorgangAufgabePosition>
    {
        public static readonly VorgangAufgabePositionComparer SortOrder = new VorgangAufgabePositionComparer(CompareMode.SortOrder);

        private enum CompareMode
        {
            None,
            SortOrder
        }

        private readonly CompareMode mode;

        private VorgangAufgabePositionComparer(CompareMode mode)
        {
            this.mode = mode;
        }

        public override int Compare(VorgangAufgabePosition x, VorgangAufgabePosition y)
        {
            // The same reference, including both null, gives 0, and a null item sorts before any
            // non-null one.
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            if (this.mode == CompareMode.SortOrder)
            {
                return x.SortOrder.CompareTo(y.SortOrder);
            }

            throw new NotImplementedException();
        }
    }
}
