using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The column header of a property. Several may be given; a reader accepts each of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ColumnNameAttribute : Attribute
    {
        public ColumnNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
