using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The icon-font character an enum value is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class IconCharAttribute : Attribute
    {
        public IconCharAttribute(string iconChar)
        {
            IconChar = iconChar;
        }

        public string IconChar { get; }
    }
}
