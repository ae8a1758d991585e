/*
 * Provides an inclusive integer sequence whose bounds the constructor orders by the sign of step,
 * so enumeration counts by one from the first bound toward the second.
 */
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	using System;
	using System.Collections.Generic;
	using Vallalia.Common.OsTools.Annotations;

	[PublicAPI]
	internal sealed class Range : IEnumerable<int>
	{
		private readonly int _end;
		private readonly int _start;
		private readonly int _step;

		public Range(int start, int end, int step= 1)
		{
			// Range(5, 2) yields 2, 3, 4, 5 and Range(2, 5, -1) yields 5, 4, 3, 2.
			_start = step > 0 ?  Math.Min(start, end) : Math.Max(start, end);
			_end   = step < 0 ?  Math.Min(start, end) : Math.Max(start, end);
			_step  = step;
		}

		public IEnumerator<int> GetEnumerator()
		{
			// A step of zero sets both bounds to the larger value, so Range(2, 5, 0) yields only
			// 5.
			if (_step > 0)
				for(var i= _start; i<= _end; i++)  yield return i;
			else
				for(var i= _start; i>= _end; i--) yield return i;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
