// Stand-in for ComponentOne C1Chart (C1.Win.C1Chart), written from the callers: a chart area's place and size.
using System.Drawing;

namespace C1.Win.C1Chart
{
    public enum Chart2DTypeEnum { XYPlot, Bar, Area, Pie, Step }

    public class Area
    {
        public Point Location { get; set; }
        public Point LocationDefault { get; set; }
        public Size Size { get; set; }
        public Size SizeDefault { get; set; }
    }
}
