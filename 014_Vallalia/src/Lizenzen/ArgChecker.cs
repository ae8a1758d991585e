/*
 * Extension checks on string arguments. When a length or emptiness rule fails, they throw
 * ArgumentException with a German message and the property or argument name as ParamName.
 */
using System;

namespace Vallalia.Lizenzen
{
    internal static class ArgChecker
    {
        internal static void CheckMaxLength(this string value, string propertyName, int maxLength)
        {
            // Null or empty passes here, so an optional value is only held to the length limit.
            if (string.IsNullOrEmpty(value))
                return;
            if (value.Length > maxLength)
                throw new ArgumentException(string.Format("Der Wert der Eigenschaft {0} darf nicht mehr als {1} Zeichen enthalten!",
                    propertyName, maxLength), propertyName);
        }

        internal static void CheckNotEmpty(this string arg, string argName, int maxLength = 0)
        {
            if (string.IsNullOrEmpty(arg))
                throw new ArgumentException(argName + " darf nicht leer sein.", argName);

            // A maxLength of zero or less turns the length check off and leaves only the emptiness
            // check.
            if (maxLength > 0 && arg.Length > maxLength)
                throw new ArgumentException(argName + " darf maximal " + maxLength + " Zeichen lang sein.", argName);
        }
    }
}
