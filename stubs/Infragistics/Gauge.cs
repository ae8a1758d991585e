// Stands in for Infragistics UltraGauge for Windows Forms (Infragistics.Win.UltraWinGauge.UltraGauge and the
// gauge resources in Infragistics.UltraGauge.Resources). The gauges keep their scales, ranges, needles and brushes
// as set; the control draws a plain WinForms control and writes the needles' values as text.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.UltraGauge.Resources
{
    public enum Measure { Pixels, Percent }

    public enum Gradient { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal, Center }

    public enum RadialLabelOrientation { Horizontal, Rotated }

    /// <summary>A list that designers fill with Add and AddRange.</summary>
    public class ResourceCollection<T> : List<T>
    {
    }

    public abstract class BrushElement
    {
    }

    public class SolidFillBrushElement : BrushElement
    {
        public Color Color { get; set; }
    }

    public class SimpleGradientBrushElement : BrushElement
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Gradient GradientStyle { get; set; }
    }

    public class ColorStop
    {
        public Color Color { get; set; }
        /// <summary>Position of the stop between 0 and 1.</summary>
        public float Stop { get; set; }
    }

    public class MultiStopRadialGradientBrushElement : BrushElement
    {
        public ResourceCollection<ColorStop> ColorStops { get; } = new ResourceCollection<ColorStop>();
        public PointF CenterPoint { get; set; }
        public PointF FocusScales { get; set; }
        public Rectangle RelativeBounds { get; set; }
        public Measure RelativeBoundsMeasure { get; set; }
    }

    /// <summary>Elements painted with brushes; a group is itself a brush element.</summary>
    public class BrushElementGroup : BrushElement
    {
        public ResourceCollection<BrushElement> BrushElements { get; } = new ResourceCollection<BrushElement>();
    }

    public class StrokeElement : BrushElementGroup
    {
        public double Thickness { get; set; }
    }

    public class GaugeAnchor : BrushElementGroup
    {
        public Measure RadiusMeasure { get; set; }
        public StrokeElement StrokeElement { get; } = new StrokeElement();
    }

    public class Tickmarks : BrushElementGroup
    {
        public double Frequency { get; set; }
        public double StartExtent { get; set; }
        public double EndExtent { get; set; }
        public int StartWidth { get; set; }
        public int EndWidth { get; set; }
        public StrokeElement StrokeElement { get; } = new StrokeElement();
    }

    public class Labels : BrushElementGroup
    {
        public double Frequency { get; set; }
        public double Extent { get; set; }
        public double SpanMaximum { get; set; }
        public Font Font { get; set; }
        public RadialLabelOrientation Orientation { get; set; }
    }

    public class Dial : BrushElementGroup
    {
        public double StartAngle { get; set; }
    }

    public class NumericAxis
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
    }

    /// <summary>A coloured band of the scale; its bounds hold whatever number the caller set (int, double, decimal).</summary>
    public class RadialGaugeRange : BrushElementGroup
    {
        public object StartValue { get; set; }
        public object EndValue { get; set; }
        public double InnerExtentStart { get; set; }
        public double InnerExtentEnd { get; set; }
        public double OuterExtent { get; set; }
    }

    /// <summary>A needle: a marker that points at its Value on the scale.</summary>
    public class RadialGaugeNeedle : BrushElementGroup
    {
        public object Value { get; set; }
        public int Precision { get; set; }
        public bool AllowDrag { get; set; }
        public double StartExtent { get; set; }
        public double MidExtent { get; set; }
        public double EndExtent { get; set; }
        public double StartWidth { get; set; }
        public double MidWidth { get; set; }
        public double EndWidth { get; set; }
        public Measure WidthMeasure { get; set; }
        public GaugeAnchor Anchor { get; } = new GaugeAnchor();
        public StrokeElement StrokeElement { get; } = new StrokeElement();
    }

    public class RadialGaugeScale
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public ResourceCollection<NumericAxis> Axes { get; } = new ResourceCollection<NumericAxis>();
        public ResourceCollection<RadialGaugeRange> Ranges { get; } = new ResourceCollection<RadialGaugeRange>();
        public ResourceCollection<RadialGaugeNeedle> Markers { get; } = new ResourceCollection<RadialGaugeNeedle>();
        public Tickmarks MajorTickmarks { get; } = new Tickmarks();
        public Tickmarks MinorTickmarks { get; } = new Tickmarks();
        public Labels Labels { get; } = new Labels();
    }

    public abstract class Gauge
    {
    }

    public class RadialGauge : Gauge
    {
        public Dial Dial { get; } = new Dial();
        public Dial OverDial { get; } = new Dial();
        public ResourceCollection<RadialGaugeScale> Scales { get; } = new ResourceCollection<RadialGaugeScale>();
    }
}

namespace Infragistics.Win.UltraWinGauge
{
    using Infragistics.UltraGauge.Resources;

    [DesignerCategory("code")]
    public class UltraGauge : Control
    {
        public ResourceCollection<Gauge> Gauges { get; } = new ResourceCollection<Gauge>();

        /// <summary>Writes the value of each needle.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var values = Gauges.OfType<RadialGauge>().SelectMany(g => g.Scales).SelectMany(s => s.Markers).Select(m => System.Convert.ToDecimal(m.Value).ToString("N" + m.Precision));
            TextRenderer.DrawText(e.Graphics, string.Join("  ", values), Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
