using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// Leaves a property out of the CSV and Excel column mapping while Ignore is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoreAttribute : Attribute
    {
        public IgnoreAttribute(bool ignore = true)
        {
            Ignore = ignore;
        }

        public bool Ignore { get; }
    }
}
