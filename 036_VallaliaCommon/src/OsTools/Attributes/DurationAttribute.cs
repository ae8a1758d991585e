using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The number of days a year counts in an interest convention.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DurationAttribute : Attribute
    {
        public DurationAttribute(int duration)
        {
            Duration = duration;
        }

        public int Duration { get; }
    }
}
