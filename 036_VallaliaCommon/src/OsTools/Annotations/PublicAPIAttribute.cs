using System;

namespace Vallalia.Common.OsTools.Annotations
{
    /// <summary>
    /// Marks a type or member as part of the public surface: used from outside, so not unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PublicAPIAttribute : Attribute
    {
        public PublicAPIAttribute()
        {
        }

        public PublicAPIAttribute(string comment)
        {
            Comment = comment;
        }

        public string Comment { get; }
    }
}
