using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// A filter value that needs no input value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NoMoreDataAttribute : Attribute
    {
        public NoMoreDataAttribute(bool noMoreData = true)
        {
            NoMoreData = noMoreData;
        }

        public bool NoMoreData { get; }
    }
}
