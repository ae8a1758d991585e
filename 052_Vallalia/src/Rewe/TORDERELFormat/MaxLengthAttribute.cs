using System;

namespace Vallalia.Rewe.TORDERELFormat
{
    /// <summary>
    /// Höchstzahl der Zeichen der Spalte.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int value)
        {
            MaxLength = value;
        }

        public int MaxLength { get; }
    }
}
