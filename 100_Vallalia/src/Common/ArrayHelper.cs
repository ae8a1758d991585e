using System.Collections.Generic;

namespace Vallalia.Common
{
	/// <summary>
	/// Helfer für Arrays.
	/// </summary>
	public static class ArrayHelper
	{
		/// <summary>
		/// Vergleicht zwei Arrays Element für Element; zwei <c>null</c>-Arrays sind gleich.
		/// </summary>
		public static bool Equals<T>(T[] a, T[] b)
		{
			return Equals(a, b, false);
		}

		/// <summary>
		/// Vergleicht zwei Arrays Element für Element (mit <see cref="EqualityComparer{T}.Default"/>).
		/// </summary>
		/// <param name="a">Das erste Array.</param>
		/// <param name="b">Das zweite Array.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// true, wenn ein <c>null</c>-Array und ein leeres Array als gleich gelten; andernfalls ist nur <c>null</c> gleich <c>null</c>.
		/// </param>
		public static bool Equals<T>(T[] a, T[] b, bool treatNullAndEmptyArrayAsEqual)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (a == null || b == null)
			{
				return treatNullAndEmptyArrayAsEqual && (a ?? b).Length == 0;
			}
			if (a.Length != b.Length)
			{
				return false;
			}
			var comparer = EqualityComparer<T>.Default;
			for (int i = 0; i < a.Length; i++)
			{
				if (!comparer.Equals(a[i], b[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
