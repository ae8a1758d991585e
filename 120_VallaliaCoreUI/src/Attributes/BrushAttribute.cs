using System;

namespace Vallalia.Core.UI.Attributes
{
    /// <summary>
    /// Vallalia-Attribut, um in Enums (Fields) einen Wert zu hinterlegen,
    /// den man für ein ValueConverterGroup verwenden kann.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BrushAttribute : Attribute
    {
        public string Color { get; private set; }

        public BrushAttribute(string color)
        {
            this.Color = color;
        }
    }
}
