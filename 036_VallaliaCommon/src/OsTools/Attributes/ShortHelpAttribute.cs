using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// A short help text of an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ShortHelpAttribute : Attribute
    {
        public ShortHelpAttribute(string helptext)
        {
            Helptext = helptext;
        }

        public string Helptext { get; }
    }
}
