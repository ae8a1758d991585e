using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// A filter value that needs only the first input value, not the second (no range).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NoSecondDataAttribute : Attribute
    {
        public NoSecondDataAttribute(bool noSecondData = true)
        {
            NoSecondData = noSecondData;
        }

        public bool NoSecondData { get; }
    }
}
