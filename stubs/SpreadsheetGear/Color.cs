// Stands in for SpreadsheetGear for .NET: SpreadsheetGear.Drawing.Color, the conversion between the colours of
// cells, fonts, borders and grid lines and System.Drawing colours. This stand-in keeps those colours as
// System.Drawing.Color (opaque RGB), so the conversions only drop the alpha channel.
namespace SpreadsheetGear.Drawing
{
    public static class Color
    {
        public static System.Drawing.Color GetDrawingColor(System.Drawing.Color color) => System.Drawing.Color.FromArgb(color.R, color.G, color.B);

        public static System.Drawing.Color GetSpreadsheetGearColor(System.Drawing.Color color) => System.Drawing.Color.FromArgb(color.R, color.G, color.B);
    }
}
