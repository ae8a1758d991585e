/*
 * Visits every element of an array of any rank, passing the array and one shared index array to
 * the callback. ArrayTraverse advances those indices with the first dimension changing fastest, so
 * a callback that keeps indices must copy them.
 */
using System;

namespace Vallalia.Data.Faktura.Models.Extensions.ArrayExtensions
{
	public static class ArrayExtensions
	{
		public static void ForEach(this Array array, Action<Array, int[]> action)
		{
			if (array.LongLength == 0L)
			{
				return;
			}
			ArrayTraverse walker = new ArrayTraverse(array);
			do
			{
				action(array, walker.Position);
			} while (walker.Step());
		}
	}
	internal class ArrayTraverse
	{
		public int[] Position;
		private readonly int[] _maxLengths;

		public ArrayTraverse(Array array)
		{
			_maxLengths = new int[array.Rank];
			for (var i = 0; i < array.Rank; ++i)
			{
				_maxLengths[i] = array.GetLength(i) - 1;
			}
			Position = new int[array.Rank];
		}

		public bool Step()
		{
			for (var i = 0; i < Position.Length; ++i)
			{
				if (Position[i] < _maxLengths[i])
				{
					// For a 2x3 array, [1,0] steps to [0,1], since the lower dimension is reset.
					Position[i]++;
					for (var j = 0; j < i; j++)
					{
						Position[j] = 0;
					}
					return true;
				}
			}
			return false;
		}
	}
}
