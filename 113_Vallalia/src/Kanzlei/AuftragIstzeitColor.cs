/*
 * Pairs a percentage threshold with a background and a foreground colour, all fixed at
 * construction, and shows the three values in the debugger.
 */
using System.Drawing;
using System.Diagnostics;

namespace Vallalia.Kanzlei
{
    [DebuggerDisplay("{FromPercent} BC: {BackColor} FC: {ForeColor}")]
    public class AuftragIstzeitColor
    {
        public AuftragIstzeitColor(int fromPercent, Color backColor, Color foreColor)
        {
            this.FromPercent = fromPercent;
            this.BackColor = backColor;
            this.ForeColor = foreColor;
        }

        public int FromPercent { get; }
        public Color BackColor { get; }
        public Color ForeColor { get; }
    }
}
