/*
 * Static extension helpers for dictionaries, nullable numbers, sequences, lists, enum types and
 * disposable objects, each standing alone with no shared state. Several helpers return null or a
 * default for a null receiver instead of throwing, while Distinct and AsNullable pass a null
 * sequence on to LINQ, which throws. The enum listers build lists of every declared value, either
 * in declaration order or sorted by description text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Collections
{
    public static class GenericExtensions
    {
        [PublicAPI]
        public static TValue ValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default)
        {
            TValue value;
            // A null or empty dictionary returns defaultValue without a lookup, so a null key only
            // reaches TryGetValue, and throws there, when the dictionary has entries.
            return (dict?.Any() != true) ? defaultValue : (dict.TryGetValue(key, out value) ? value : defaultValue);
        }

        [PublicAPI]
        public static bool IsNullOrEmpty(this int? t)
        {
            // Zero counts as empty, so both null and 0 return true.
            return !(t.HasValue) || t.Value == 0;
        }
        [PublicAPI]
        public static bool IsNullOrEmpty(this long? t)
        {
            return !(t.HasValue) || t.Value == 0;
        }
        [PublicAPI]
        public static bool IsNullOrEmpty(this decimal? t)
        {
            return !(t.HasValue) || t.Value == decimal.Zero;
        }

        /// <summary>
        /// extension method to apply a (lambda) func to an object.
        /// </summary>
        /// <typeparam name="T">any type given</typeparam>
        /// <typeparam name="TRet"></typeparam>
        /// <param name="t">The value to bind</param>
        /// <param name="func">a func of type T which returns a TRet,<br/>
        /// normally defined as a lambda expression</param>
        /// <returns></returns>
        [PublicAPI]
        public static TRet Use<T, TRet>(this T t, Func<T, TRet> func)
        {
            // The value is passed through unchecked, so a null t reaches func as null.
            return func(t);
        }
        [PublicAPI]
        public static IEnumerable<TSource> Do<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            // A null source yields null and the action is never called.
            if (source == null)
            {
                return null;
            }
            // Runs eagerly over every element before returning, and the same source is returned,
            // so a lazy query will be enumerated again by whatever consumes the result.
            foreach (var val in source)
            {
                action(val);
            }
            return source;
        }

        [PublicAPI]
        public static IEnumerable<TSource> Do<TSource, TArg1>(this IEnumerable<TSource> source, Action<TSource, TArg1> action, TArg1 arg1)
        {
            if (source == null)
            {
                return null;
            }
            foreach (var val in source)
            {
                action(val, arg1);
            }
            return source;
        }
        [PublicAPI]
        public static IEnumerable<TSource> Do<TSource, TArg1, TArg2>(this IEnumerable<TSource> source, Action<TSource, TArg1, TArg2> action, TArg1 arg1, TArg2 arg2)
        {
            if (source == null)
            {
                return null;
            }
            foreach (var val in source)
            {
                action(val, arg1, arg2);
            }
            return source;
        }
        [PublicAPI]
        public static IEnumerable<TSource> Do<TSource, TArg1, TArg2, TArg3>(this IEnumerable<TSource> source, Action<TSource, TArg1, TArg2, TArg3> action, TArg1 arg1, TArg2 arg2, TArg3 arg3)
        {
            if (source == null)
            {
                return null;
            }
            foreach (var val in source)
            {
                action(val, arg1, arg2, arg3);
            }
            return source;
        }
        [PublicAPI]
        public static IList<T> InsertUnique<T>(this IList<T> list, T elem)
        {
            // Uniqueness follows the list's own Contains equality; a null list skips both steps
            // and comes back as null.
            if (list != null && list.Contains(elem)) return list;
            list?.Add(elem);
            return list;
        }

        [PublicAPI]
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> list, Func<T, object> predicate)
        {
            // The selector is a grouping key, not a filter: the first element of each key group is
            // kept, in order of first appearance. Example: keys 1, 1, 2 for a, b, c give a, c.
            return list.GroupBy(predicate).Select(f => f.First());
        }

        [PublicAPI]
        public static List<T> Lister<T>(this Type type)
            where T : struct, IConvertible // ENum
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("T muss Enum sein");
            }
            // Values are sorted by the lowercased text from GetEnumDescription, so ordering
            // ignores case and numeric value.
            return Enum.GetValues(type).Cast<T>().OrderBy(v => ((Enum)((object)v)).GetEnumDescription().ToLowerInvariant()).ToList();
        }

        [PublicAPI]
        public static List<T> Lister<T>(this T enm)
            where T : struct, IConvertible // ENum
        {
            if (!typeof(T).IsEnum)
            {
                throw new InvalidCastException();
            }
            // The passed value only supplies the enum type; every declared value is returned.
            return enm.GetType().GetEnumValues().Cast<T>().OrderBy(v => ((Enum)((object)v)).GetEnumDescription().ToLowerInvariant()).ToList();
        }

        [PublicAPI]
        public static List<T> UnsortedLister<T>(this Type type)
            where T : struct, IConvertible // ENum
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("T muss Enum sein");
            }
            // Keeps the order Enum.GetValues returns rather than sorting by description.
            return Enum.GetValues(type).Cast<T>().ToList();
        }

        [PublicAPI]
        public static List<T> UnsortedLister<T>(this T enm)
            where T : struct, IConvertible // ENum
        {
            if (!typeof(T).IsEnum)
            {
                throw new InvalidCastException();
            }
            return enm.GetType().GetEnumValues().Cast<T>().ToList();
        }

        [PublicAPI]
        public static void TryDispose<T>(this T obj) where T : class
        {
            (obj as IDisposable)?.Dispose();
        }

        [PublicAPI]
        public static IEnumerable<T?> AsNullable<T>(this IEnumerable<T> source) where T : struct
        {
            return source.Cast<T?>();
        }

        [PublicAPI]
        public static T? FirstOrNull<T>(this IEnumerable<T> items, Func<T, bool> predicate) where T : struct
        {
            // A null sequence returns null before the predicate is checked, so a null predicate
            // only throws for a non-null sequence.
            if (items == null) return null;
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            return items.Where(predicate).AsNullable().FirstOrDefault();
        }
    }
}
