using System;
using System.Linq;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Common.Ui.Converters
{
    /// <summary>
    /// Turns a filter enum member into the mode letter of its DbSearchMode attribute, as the data layer's searches take it.
    /// </summary>
    public static class EnumDbSearchModeConverter
    {
        /// <summary>
        /// Null when the member carries no DbSearchMode attribute.
        /// </summary>
        public static string Convert(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttributes(typeof(DbSearchModeAttribute), false).OfType<DbSearchModeAttribute>().FirstOrDefault()?.Mode;
        }
    }
}
