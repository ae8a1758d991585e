/*
 * Orders IAB report objects by asset number or by acquisition date.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
	class AfaWirtschaftsgutIabAuswertungComparer : IComparer<AfaIabBerichtsObject>
	{
		#region private fields

		private bool ascending;
		private bool sortByNumber;

		#endregion private fields

		#region constructor

		internal AfaWirtschaftsgutIabAuswertungComparer(bool ascending, bool sortByNumber)
		{
			this.ascending = ascending;
			this.sortByNumber = sortByNumber;
		}

		#endregion constructor

		/// <summary>
		/// Descending order comes from swapping the arguments before comparing, so the same
		/// comparison serves both directions.
		/// </summary>
		public Int32 Compare(AfaIabBerichtsObject x, AfaIabBerichtsObject y)
		{
			if (!ascending)
			{
				AfaIabBerichtsObject tmp = x;
				x = y;
				y = tmp;
			}

			if (sortByNumber)
			{
				return x.WgNummer.CompareTo(y.WgNummer);
			}
			else
			{
				return x.Anschaffungsdatum.CompareTo(y.Anschaffungsdatum);
			}
		}
	}
}
