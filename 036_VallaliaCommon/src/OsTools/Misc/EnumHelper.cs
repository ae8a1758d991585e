/*
 * Builds lists that pair each member of an enum type with a display text. The text comes from
 * GetEnumDescription, and an optional callback can replace it using the member and that text. The
 * ordered variants sort either by the members' numeric values or by their texts. Overloads that
 * take firstItem move that member to the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Text;


namespace Vallalia.Common.OsTools.Misc
{
	public static class EnumHelper
	{
		public static IList<KeyValuePair<T, string>> GetValues<T>(Func<T, string, string> getNameFunc = null)
			where T : struct, IConvertible
		{
			// The generic constraint cannot require an enum, so the check happens at run time.
			if (!typeof (T).IsEnum)
			{
				throw new ArgumentException("T muss ein Enum sein", "T");
			}
			Array enumItems = Enum.GetValues(typeof (T));
			List<KeyValuePair<T, string>> pairs = new List<KeyValuePair<T, string>>();
			foreach (T enumItem in enumItems.OfType<T>())
			{
				string name = enumItem.GetEnumDescription();
				if (getNameFunc != null)
				{
					name = getNameFunc(enumItem, name);
				}
				pairs.Add(new KeyValuePair<T, string>(enumItem, name));
			}
			return pairs;
		}

		public static IList<KeyValuePair<T, string>> GetOrderedKeys<T>(Func<T, string, string> getNameFunc = null)
			where T : struct, IConvertible
		{
			// Convert.ToDecimal uses the enum's IConvertible implementation, so the sort follows
			// the underlying numeric values, negatives included.
			return GetValues(getNameFunc).OrderBy(x => Convert.ToDecimal(x.Key)).ToList();
		}

		public static IList<KeyValuePair<T, string>> GetOrderedKeys<T>(T firstItem, Func<T, string, string> getNameFunc = null)
			where T : struct, IConvertible
		{
			IList<KeyValuePair<T, string>> pairs = GetOrderedKeys(getNameFunc);
			// FirstOrDefault yields a default pair when firstItem is missing. The Contains check
			// ensures only a pair actually in the list is moved.
			KeyValuePair<T, string> item = pairs.FirstOrDefault(x => Equals(x.Key, firstItem));
			if (pairs.Contains(item))
			{
				pairs.Remove(item);
				pairs.Insert(0, item);
			}
			return pairs;
		}

		public static IList<KeyValuePair<T, string>> GetOrderedValues<T>(Func<T, string, string> getNameFunc = null)
			where T : struct, IConvertible
		{
			// Sorting uses the default string comparer, which is culture-sensitive.
			return GetValues(getNameFunc).OrderBy(x => x.Value).ToList();
		}

		public static IList<KeyValuePair<T, string>> GetOrderedValues<T>(T firstItem, Func<T, string, string> getNameFunc = null)
			where T : struct, IConvertible
		{
			IList<KeyValuePair<T, string>> pairs = GetOrderedValues(getNameFunc);
			KeyValuePair<T, string> item = pairs.FirstOrDefault(x => Equals(x.Key, firstItem));
			if (pairs.Contains(item))
			{
				pairs.Remove(item);
				pairs.Insert(0, item);
			}
			return pairs;
		}
	}
}
