using System;
using System.Collections.Generic;

namespace DrariRia
{
    /// <summary>
    /// Small helpers for the edit controls.
    /// </summary>
    public static class EditControlExtension
    {
        /// <summary>
        /// True if value equals one of the given values.
        /// </summary>
        public static bool In<T>(this T value, params T[] values)
        {
            if (values == null)
                return false;
            return Array.IndexOf(values, value) >= 0;
        }
    }
}
