using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The format string a property is written and read with (numbers and dates).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ColumnFormatAttribute : Attribute
    {
        public ColumnFormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; }
    }
}
