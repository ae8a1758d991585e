using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Einsbasierte Spaltennummer im Austauschformat.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class FieldOrderAttribute : Attribute
    {
        public FieldOrderAttribute(int value)
        {
            Order = value;
        }

        public int Order { get; }
    }
}
