/*
 * Event data carrying a picked Color and a click count, cancellable through the inherited Cancel
 * flag.
 */
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
    public sealed class ColorEventArgs:System.ComponentModel.CancelEventArgs
    {
        public Color Color { get; }
        public int ClickCount { get; }

        public ColorEventArgs(int clickCount, Color color)
        {
            ClickCount = clickCount;
            Color = color;
        }
    }
}
