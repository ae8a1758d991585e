/*
 * Extension methods that return the later or earlier of two DateTime values. The nullable
 * overloads treat a missing value as absent, not as smaller or larger.
 */
using System;
using Vallalia.Common.OsTools.Annotations;

#pragma warning disable 1591

namespace Vallalia.Common.OsTools.Math
{
	public static class DateTimeExtensions
	{
		[PublicAPI]
		public static DateTime Max(this DateTime value, DateTime other)
		{
			return value > other ? value : other;
		}

		[PublicAPI]
		public static DateTime? Max(this DateTime? value, DateTime? other)
		{
			// When either side is null the other is returned unchanged, so null comes back only
			// when both are null; comparison happens only when both have values.
			if (!value.HasValue)
			{
				return other;
			}

			if (!other.HasValue)
			{
				return value;
			}

			return value > other ? value.Value : other.Value;
		}

		[PublicAPI]
		public static DateTime Min(this DateTime value, DateTime other)
		{
			return value < other ? value : other;
		}

		[PublicAPI]
		public static DateTime? Min(this DateTime? value, DateTime? other)
		{
			if (!value.HasValue)
			{
				return other;
			}

			if (!other.HasValue)
			{
				return value;
			}

			return value.Value < other.Value ? value.Value : other.Value;
		}
	}
}
