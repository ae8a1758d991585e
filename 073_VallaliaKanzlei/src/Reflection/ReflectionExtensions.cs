/*
 * Resolves a readable name for a reflected property by trying two attributes in turn and falling
 * back to the property's own name.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.Reflection;

namespace Vallalia.Kanzlei.Reflection
{
    internal static class ReflectionExtensions
    {
        internal static string GetFullDisplayName(this PropertyInfo property)
        {
            // A null property gives null rather than throwing.
            if (property == null)
                return null;

            string result;

            result = property.GetCustomAttribute<FullDisplayNameAttribute>()?.FullDisplayName;
            if (!string.IsNullOrEmpty(result))
                return result;

            // Only reached when the full display name attribute is missing or empty; an empty
            // DisplayName also falls through to the plain name.
            result = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
            if (!string.IsNullOrEmpty(result))
                return result;

            return property.Name;
        }
    }
}
