// Stands in for SpreadsheetGear for .NET: the contents and format of one cell of the stand-in workbook.
using System.Drawing;

namespace SpreadsheetGear.Implementation
{
    internal sealed class BorderData
    {
        public LineStyle LineStyle = LineStyle.None;
        public BorderWeight Weight = BorderWeight.Thin;
        public Color Color = Color.Black;

        public BorderData Clone() => (BorderData)MemberwiseClone();
    }

    internal sealed class Cell
    {
        public object Value;
        public string Formula;
        public string NumberFormat = "General";
        public string FontName = "Arial";
        public double FontSize = 10;
        public bool Bold, Italic, Strikethrough;
        public UnderlineStyle Underline = UnderlineStyle.None;
        public Color FontColor = Color.Black;
        public Color InteriorColor = Color.White;
        public Color PatternColor = Color.Black;
        public Pattern Pattern = Pattern.None;
        public HAlign HorizontalAlignment = HAlign.General;
        public VAlign VerticalAlignment = VAlign.Bottom;
        public bool WrapText;
        /// <summary>Left, top, bottom, right edge (indexes BordersIndex.EdgeLeft..EdgeRight less 2).</summary>
        public readonly BorderData[] Edges = { new BorderData(), new BorderData(), new BorderData(), new BorderData() };

        public bool IsEmpty => Value == null && Formula == null;
    }
}
