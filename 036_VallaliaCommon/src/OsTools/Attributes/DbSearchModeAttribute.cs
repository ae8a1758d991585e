using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The database search operator a filter value stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DbSearchModeAttribute : Attribute
    {
        public DbSearchModeAttribute(string mode)
        {
            Mode = mode;
        }

        public string Mode { get; }
    }
}
