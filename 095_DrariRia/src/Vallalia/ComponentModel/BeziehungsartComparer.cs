/*
 * Orders Beziehungsart objects by Bezeichnung in the current culture, ignoring case, with null
 * placed before any object. The constructor is private, so the static Bezeichnung instance is the
 * only one available.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.ComponentModel
{
	public class BeziehungsartComparer : IComparer<Beziehungsart>
	{
		public static readonly BeziehungsartComparer Bezeichnung = new BeziehungsartComparer(CompareModes.ByBezeichnung);

		private BeziehungsartComparer(CompareModes mode)
		{
			this.mode = mode;
		}

		public int Compare(Beziehungsart x, Beziehungsart y)
		{
			if (x == null && y == null)
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;

			switch (mode)
			{
				case CompareModes.ByBezeichnung:
					return StringComparer.CurrentCultureIgnoreCase.Compare(x.Bezeichnung, y.Bezeichnung);
				default:
					throw new InvalidOperationException();
			}
		}

		private readonly CompareModes mode;

		private enum CompareModes
		{
			Undefined = 0,
			ByBezeichnung,
		}
	}
}
