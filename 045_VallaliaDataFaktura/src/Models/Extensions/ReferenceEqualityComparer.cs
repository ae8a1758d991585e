/*
 * Compares objects by identity, but hashes with each object's own GetHashCode; null hashes to
 * zero.
 */
using System.Collections.Generic;

namespace Vallalia.Data.Faktura.Models.Extensions
{
	public class ReferenceEqualityComparer : EqualityComparer<object>
	{
		public override bool Equals(object x, object y)
		{
			return ReferenceEquals(x, y);
		}
		public override int GetHashCode(object obj)
		{
			if (obj == null)
			{
				return 0;
			}
			return obj.GetHashCode();
		}
	}
}
