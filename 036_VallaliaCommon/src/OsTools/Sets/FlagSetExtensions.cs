using System;

namespace Vallalia.Common.OsTools.Sets
{
    /// <summary>
    /// Set operations on [Flags] enums: all or any bits of a mask set, and clearing bits.
    /// </summary>
    public static class FlagSetExtensions
    {
        public static bool IsAllSet<T>(this T value, T mask) where T : struct, Enum
        {
            var m = Convert.ToUInt64(mask);
            return (Convert.ToUInt64(value) & m) == m;
        }

        public static bool IsAnySet<T>(this T value, T mask) where T : struct, Enum
            => (Convert.ToUInt64(value) & Convert.ToUInt64(mask)) != 0;

        public static T UnSet<T>(this T value, T mask) where T : struct, Enum
            => (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) & ~Convert.ToUInt64(mask));
    }
}
