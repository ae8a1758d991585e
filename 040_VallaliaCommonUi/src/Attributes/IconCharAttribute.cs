/*
 * Field attribute that holds one icon string, given to the constructor and exposed read-only
 * through IconChar.
 */
using System;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.Ui.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    [PublicAPI]
    public sealed class IconCharAttribute : Attribute
    {
        public string IconChar { get; private set; }

        public IconCharAttribute(string iconChar)
        {
            IconChar = iconChar;
        }
    }
}
