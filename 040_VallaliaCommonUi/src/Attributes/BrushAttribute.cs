/*
 * Attribute for fields that carries a colour, as a string or a Color, and turns it into a Brush
 * through BrushCache on first read.
 */
using System;
using System.Windows.Media;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    [PublicAPI]
    public sealed class BrushAttribute : Attribute
    {
        private Brush _brush;
        private string ColorString { get; set; }
        private System.Nullable<Color> Color { get; set; }

        /// <summary>
        /// The result is stored in _brush, so later reads reuse it; only the string constructor
        /// leaves Color empty, which chooses the string branch.
        /// </summary>
        public Brush Brush => _brush
                              ??
                              (_brush = Color.HasValue
                                            ? BrushCache.SolidColorBrush(Color.Value)
                                            : BrushCache.SolidColorBrush((object)ColorString));

        [PublicAPI]
        public BrushAttribute(string colorString)
        {
            ColorString = colorString;
        }

        [PublicAPI]
        public BrushAttribute(Color color)
        {
            Color = color;
        }
    }
}
