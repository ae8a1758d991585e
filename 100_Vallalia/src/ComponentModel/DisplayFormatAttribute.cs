/*
 * Attaches to a property, at most once, a format string and an optional text for null values; both
 * are set only by the constructors and read back through getters.
 */
using System;

namespace Vallalia.ComponentModel
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DisplayFormatAttribute : Attribute
    {
        private readonly string format;
        private readonly string nullDisplayText;

        /// <summary>
        /// Chains with a null nullDisplayText, so NullDisplayText returns null unless the
        /// two-argument form is used.
        /// </summary>
        public DisplayFormatAttribute(string format)
            : this(format, null)
        {
        }

        public DisplayFormatAttribute(string format, string nullDisplayText)
        {
            this.format = format;
            this.nullDisplayText = nullDisplayText;
        }

        public string Format
        {
            get
            {
                return format;
            }
        }

        public string NullDisplayText
        {
            get
            {
                return nullDisplayText;
            }
        }
    }
}
