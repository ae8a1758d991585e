/*
 * Turns enum types into lists of (value, label) pairs, where a label is the member's Description
 * attribute text or else its name, optionally rewritten by a caller-supplied function. The lists
 * can be sorted by numeric value or by label, and either ordering can move one chosen member to
 * the front. GetName and GetEnumName give the label for a single value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vallalia
{
    public static class EnumHelper
    {
        #region Getter

        public static IList<KeyValuePair<T, string>> GetValues<T>(Func<T, string, string> getNameFunc = null) where T : struct, Enum, IConvertible
        {
            if (!typeof (T).IsEnum)
                throw new ArgumentException("T muss ein Enum sein", "T");

            var x = Enum.GetValues(typeof (T));

            var ergebnis = new List<KeyValuePair<T, string>>();

            // Enum.GetValues orders by the unsigned magnitude of the underlying value. Aliases
            // sharing a value each appear, but they get the same label, because ToString returns
            // one name for both.
            foreach (var item in x.OfType<T>())
            {
                var enumName = GetEnumName(item);
                if (getNameFunc != null)
                    enumName = getNameFunc(item, enumName);
                ergebnis.Add(new KeyValuePair<T, string>(item, enumName));
            }

            return ergebnis;
        }

        public static IList<KeyValuePair<T, string>> GetOrderedKeys<T>(Func<T, string, string> getNameFunc = null) where T : struct, Enum, IConvertible
        {
            // Sorts by the underlying numeric value, whatever the enum's underlying type.
            return GetValues(getNameFunc).OrderBy(x => Convert.ToDecimal(x.Key)).ToList();
        }

        public static IList<KeyValuePair<T, string>> GetOrderedKeys<T>(T firstItem, Func<T, string, string> getNameFunc = null) where T : struct, Enum, IConvertible
        {
            var ergebnis = GetOrderedKeys(getNameFunc);
            SetFirstItemInList(ergebnis, firstItem);
            return ergebnis;
        }

        public static IList<KeyValuePair<T, string>> GetOrderedValues<T>(Func<T, string, string> getNameFunc = null) where T : struct, Enum, IConvertible
        {
            // Labels are sorted with the default culture-sensitive string comparison.
            return GetValues(getNameFunc).OrderBy(x => x.Value).ToList();
        }

        public static IList<KeyValuePair<T, string>> GetOrderedValues<T>(T firstItem, Func<T, string, string> getNameFunc = null) where T : struct, Enum, IConvertible
        {
            var ergebnis = GetOrderedValues(getNameFunc);
            SetFirstItemInList(ergebnis, firstItem);
            return ergebnis;
        }

        private static void SetFirstItemInList<T>(IList<KeyValuePair<T, string>> list, T firstItem) where T : struct, Enum, IConvertible
        {
            // FirstOrDefault takes the first match if two members share the same value (aliases).
            // When nothing matches it returns default(KeyValuePair), which the Contains check then
            // rejects.
            var item = list.FirstOrDefault(x => Equals(x.Key, firstItem));
            // Other entries keep their order, e.g. [A, B, C] with firstItem C becomes [C, A, B].
            if (!list.Contains(item)) return;
            list.Remove(item);
            list.Insert(0, item);
        }

        public static string GetName(this Enum value)
        {
            // A combined [Flags] value (ToString gives "A, B") or an unnamed number (ToString
            // gives "5") matches no field, so the result is null.
            return GetEnumName(value.GetType(), value.ToString());
        }

        private static string GetEnumName(Type type, string enumName)
        {
            if (string.IsNullOrWhiteSpace(enumName)) return null;
            var field = type.GetField(enumName);
            if (field == null) return null;
            var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : enumName;
        }


        public static string GetEnumName<T>(this T value) where T : struct, Enum
        {
            // Same lookup as GetName, but callable on a T without casting it to Enum first.
            return GetEnumName(value.GetType(), value.ToString());
        }

        #endregion
    }
}
