/*
 * Orders HsbColor values with nulls first, then by hue ascending, then by saturation ascending,
 * then by brightness descending. Hue or saturation values within 0.0001 of each other count as
 * equal and fall through to the next key.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Ui.Colors
{
	internal sealed class HsbComparer : IComparer<HsbColor>
	{
		public int Compare(HsbColor x, HsbColor y)
		{
			if ((x == null) && (y == null))
			{
				return 0;
			}

			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			if (Math.Abs(x.Hue - y.Hue) > 0.0001)
			{
				return x.Hue.CompareTo(y.Hue);
			}

			if (Math.Abs(x.Saturation - y.Saturation) > 0.0001)
			{
				return x.Saturation.CompareTo(y.Saturation);
			}

			return y.Brightness.CompareTo(x.Brightness);
		}
	}
}
