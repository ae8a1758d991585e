using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The colour an enum value is shown in: a colour name or #hex, and optionally the colour for
    /// dark backgrounds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BrushAttribute : Attribute
    {
        public BrushAttribute(string normalColor, string inverseColor = null)
        {
            NormalColor = normalColor;
            InverseColor = inverseColor;
        }

        public string NormalColor { get; }

        public string InverseColor { get; }
    }
}
