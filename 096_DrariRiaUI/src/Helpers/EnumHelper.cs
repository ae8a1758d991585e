/*
 * Pairs each enum value with a display name, taking the text of a DescriptionAttribute on the
 * member when present and falling back to the member name otherwise. GetValues walks the values in
 * the order Enum.GetValues returns them and resolves every name through GetEnumDescription, then
 * through an optional callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DrariRia.UI.Helpers
{
    static class EnumHelper
    {
        public static IList<KeyValuePair<T, string>> GetValues<T>(Func<T, string, string> getNameFunc = null)
        {
            // The check runs at runtime because the generic parameter has no enum constraint.
            if (!typeof(T).IsEnum) throw new ArgumentException("T muss ein Enum sein", "T");
            var values = Enum.GetValues(typeof(T));

            var selection = new List<KeyValuePair<T, string>>();
            foreach (var value in values.OfType<T>())
            {
                var name = value.GetEnumDescription();
                // The callback gets the value and its resolved description, and its result
                // replaces that name.
                if (getNameFunc != null) name = getNameFunc(value, name);
                selection.Add(new KeyValuePair<T, string>(value, name));
            }

            return selection;
        }

        public static string GetEnumDescription<T>(this T value)
        {
            if (!typeof(T).IsEnum) throw new ArgumentException("T muss ein Enum sein", "T");
            var fi = value.GetType().GetField(value.ToString());
            // No field matches when ToString yields no member name, such as an undefined numeric
            // value, so that string is returned as is.
            if (fi == null) return value.ToString();

            var attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute),
                false);

            // Only the first DescriptionAttribute found is used.
            return attributes.Length > 0
                ? attributes[0].Description
                : value.ToString();
        }
    }
}
