using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Spaltenüberschrift im Austauschformat.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class HeaderDescriptionAttribute : Attribute
    {
        public HeaderDescriptionAttribute(string value)
        {
            Description = value;
        }

        public string Description { get; }
    }
}
