/*
 * Orders ILeaErfassung items in one of two fixed modes, exposed as the shared instances
 * AdresscodeAscDatumDesc and DatumDesc. The constructor is protected, so any other mode can only
 * come from a subclass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [CLSCompliant(false)]
    public class LeaComparer<T> : IComparer<T> where T : ILeaErfassung
    {
		/// <summary>
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected enum CompareModes
        {
			/// <summary>
			/// 
			/// </summary>
			Undefined,
			/// <summary>
			/// 
			/// </summary>
			AdresscodeAscDatumDesc,
			/// <summary>
			/// 
			/// </summary>
			DatumDesc
        }

        /// <summary>
        /// 
        /// </summary>
        public static readonly LeaComparer<T> AdresscodeAscDatumDesc = new LeaComparer<T>(CompareModes.AdresscodeAscDatumDesc);
		
		/// <summary>
		/// 
		/// </summary>
		public static readonly LeaComparer<T> DatumDesc = new LeaComparer<T>(CompareModes.DatumDesc);

		/// <summary>
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LeaComparer(CompareModes mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// The mode is chosen at construction and never changes; with Undefined, every comparison
        /// of two non-null items throws NotImplementedException.
        /// </summary>
        private readonly CompareModes mode = CompareModes.Undefined;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Null checks at the top of the method.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Null checks at the top of the method.")]
		int IComparer<T>.Compare(T x, T y)
        {
			// Null items sort before all others, and two nulls compare as equal.
			if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }

            switch (this.mode)
            {
                case CompareModes.AdresscodeAscDatumDesc:
                    // Adresscode is compared case-insensitively in ascending order, and ties fall
                    // through to the date.
                    int res = string.Compare(x.Adresscode, y.Adresscode, true);
                    if (res == 0)
                    {
                        // The arguments are swapped to sort by BeginnDatum in descending order: if
                        // x starts later than y, the result is negative, so x comes first.
                        return DateTime.Compare(y.BeginnDatum, x.BeginnDatum);
                    }
                    return res;
                case CompareModes.DatumDesc:
                    // Sorts by BeginnDatum alone, newest first, using the same swapped arguments.
                    return DateTime.Compare(y.BeginnDatum, x.BeginnDatum);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
