/*
 * Draws a progress ring as a single arc whose sweep follows Percentage. A Percentage change sets
 * Angle, and an Angle change recomputes the arc's start point, end point, size and large-arc flag
 * in the path elements named in the markup. Radius and StrokeThickness changes resize the control
 * through base.Width and base.Height, while a SizeChanged handler pulls the layout size back to a
 * value derived from Radius, Margin and StrokeThickness. Width and Height are shadowed by separate
 * dependency properties, so the layout size is set only by these calculations.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Controls
{
    public sealed partial class CircularProgressControl : UserControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty SegmentColorProperty = DependencyProperty.Register(
            nameof(SegmentColor), typeof(Brush), typeof(CircularProgressControl),
            new PropertyMetadata(SystemColors.ControlTextBrush));

        /// <summary>
        /// Radius and StrokeThickness changes only resize the control via CalcSize; the arc is
        /// recomputed only when Angle changes.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(CircularProgressControl),
            new PropertyMetadata((double) 2, SomeSizeRelevantPropertyChanged));

        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(
            nameof(Radius), typeof(double), typeof(CircularProgressControl),
            new PropertyMetadata((double) 10, SomeSizeRelevantPropertyChanged));

        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
            nameof(Angle), typeof(double), typeof(CircularProgressControl),
            new PropertyMetadata((double) 0,
                (o, args) => (o as CircularProgressControl)?.RenderArc()));

        /// <summary>
        /// Hides FrameworkElement.Width with a separate property of the same name; a value set
        /// through this type is stored here and does not reach layout, which is sized through
        /// base.Width in the methods below. With no metadata given, its default is 0.
        /// </summary>
        public new static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(double), typeof(CircularProgressControl));

        /// <summary>
        /// Same shadowing as Width, for Height.
        /// </summary>
        public new static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register(nameof(Height), typeof(double), typeof(CircularProgressControl));

        public new double Width
        {
            get => (double) GetValue(WidthProperty);
            set
            {
                SetValue(WidthProperty, value);
            }
        }

        public new double Height
        {
            get => (double) GetValue(HeightProperty);
            set
            {
                SetValue(HeightProperty, value);
            }
        }

        /// <summary>
        /// Converts percent to degrees, e.g. 75 gives 75 * 360 / 100 = 270 and 100 gives 360; no
        /// clamping is applied, so 150 gives 540. The callback runs only on a change, so while
        /// Percentage keeps its default, Angle stays at its own default of 0.
        /// </summary>
        public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register(
            nameof(Percentage), typeof(double), typeof(CircularProgressControl), new PropertyMetadata((double)75,
                (o, args) =>
                {
                    if (o is CircularProgressControl c)
                        c.Angle = c.Percentage * 360 / 100;
                }));

        /// <summary>
        /// Set by CalcSize to minus half the stroke thickness, -1 for the default stroke of 2.
        /// </summary>
        internal static readonly DependencyProperty InternalPaddingProperty = DependencyProperty.Register(
            nameof(InternalPadding), typeof(Thickness), typeof(CircularProgressControl), new PropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(CircularProgressControl),
            new PropertyMetadata(null, (o, args) =>
            {

            }));

        /// <summary>
        /// Set by CalcSize to twice the stroke thickness, 4 for the default stroke of 2.
        /// </summary>
        internal static readonly DependencyProperty TextMarginProperty = DependencyProperty.Register(
            nameof(TextMargin), typeof(Thickness), typeof(CircularProgressControl),
            new PropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register(
            nameof(TextColor), typeof(Brush), typeof(CircularProgressControl),
            new PropertyMetadata(SystemColors.ControlTextBrush));

        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(
            nameof(CancelCommand), typeof(ICommand), typeof(CircularProgressControl));

        public Brush SegmentColor
        {
            get => (Brush) GetValue(SegmentColorProperty);
            set => SetValue(SegmentColorProperty, value);
        }

        public double StrokeThickness
        {
            get => (double) GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public double Radius
        {
            get => (double) GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Angle {
            get => (double) GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        public double Percentage
        {
            get => (double) GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        internal Thickness InternalPadding
        {
            get => (Thickness) GetValue(InternalPaddingProperty);
            set => SetValue(InternalPaddingProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        internal Thickness TextMargin
        {
            get => (Thickness)GetValue(TextMarginProperty);
            set => SetValue(TextMarginProperty, value);
        }

        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand) GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }
        #endregion Dependency Properties

        public CircularProgressControl()
        {
            InitializeComponent();
            // Every layout resize is checked against the size derived from Radius, Margin and
            // StrokeThickness.
            SizeChanged += CircularProgressControl_SizeChanged;
        }

        private void CircularProgressControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Ignore notifications where neither dimension changed; the Epsilon comparison amounts
            // to exact equality.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) < Double.Epsilon &&
                Math.Abs(e.NewSize.Height - e.PreviousSize.Height) < Double.Epsilon)
                return;
            // Target is 2 * Radius plus the margins plus one stroke thickness, e.g. 22 x 22 for
            // Radius 10, stroke 2 and no margin; CalcSize adds the stroke twice and gives 24 x 24
            // for the same values.
            var newWidth = Radius * 2 + Margin.Left + Margin.Right + StrokeThickness;
            var newHeight = Radius * 2 + Margin.Top + Margin.Bottom + StrokeThickness;
            // Returning when the size already matches ends the sequence: the resize caused by the
            // assignments below raises SizeChanged again, and that call stops here instead of
            // assigning once more.
            if (Math.Abs(e.NewSize.Width - newWidth) < Double.Epsilon &&
                Math.Abs(e.NewSize.Height - newHeight) < Double.Epsilon)
                return;
            base.Width = newWidth;
            base.Height = newHeight;
        }

        private static void SomeSizeRelevantPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            (o as CircularProgressControl)?.CalcSize();
        }

        private void CalcSize()
        {
            // Adds the stroke on both sides plus the margins, e.g. Radius 10, stroke 2 and no
            // margin give 24 x 24.
            base.Width = Radius*2 + Margin.Left + Margin.Right + StrokeThickness*2;
            base.Height = Radius*2 + Margin.Top + Margin.Bottom + StrokeThickness*2;
            InternalPadding = new Thickness(StrokeThickness / -2);
            TextMargin = new Thickness(StrokeThickness*2);
        }

        private void RenderArc()
        {
            // Coordinates are in the path's box of side 2 * Radius: the start is top centre, and
            // the end point is shifted by Radius from circle-centred to box coordinates. With
            // Radius 10, Angle 90 ends at (20, 10) and Angle 180 at (10, 20).
            Point startPoint = new Point(Radius, 0);
            Point endPoint = ComputeCartesianCoordinate(Angle, Radius);
            endPoint.X += Radius;
            endPoint.Y += Radius;

            // The path box is one stroke larger than the circle and offset by one stroke from the
            // top-left of the control.
            PathRoot.Width = Radius*2 + StrokeThickness;
            PathRoot.Height = Radius * 2 + StrokeThickness;
            PathRoot.Margin = new Thickness(StrokeThickness,StrokeThickness, 0, 0);
            // Beyond 180 degrees the arc must take the long way between the two points, e.g. 270
            // draws three quarters of the circle rather than one quarter.
            bool largeArc = Angle > 180.0;
            Size outerArcSize = new Size(Radius, Radius);
            PathFigure.StartPoint = startPoint;

            //hack - in case of complete data circle, ensure that rendering the relevant
            // arc actually draws the circle that arc is part of
            if (Math.Abs(Math.Round(endPoint.X - startPoint.X)) < Double.Epsilon &&
                Math.Abs(startPoint.Y - Math.Round(endPoint.Y)) < Double.Epsilon)
            {
                // This also applies at 0 degrees, where the end point equals the start. Because
                // the X difference and end Y are rounded to whole units, angles close to 0 or 360
                // take this branch as well: at 1 degree with Radius 10 the end is about (10.17,
                // 0.0015), which rounds to the start.
                endPoint.X -= 0.01;
            }

            ArcSegment.Point = endPoint;
            ArcSegment.Size = outerArcSize;
            ArcSegment.IsLargeArc = largeArc;
        }

        /// <summary>
        /// Subtracting 90 degrees makes angle 0 point up instead of right; since WPF y grows
        /// downward, increasing angles move clockwise on screen: 90 gives (radius, 0) and 180 gives
        /// (0, radius).
        /// </summary>
        private static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleRad = ((Math.PI / 180.0) * (angle - 90));

            double x = (radius * Math.Cos(angleRad));
            double y = (radius * Math.Sin(angleRad));

            return new Point(x, y);
        }
    }
}
