namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    #endregion

    /// <summary>
    /// Handles the rendering for the visual feedback drop adorner.
    /// </summary>
    public sealed class DropTargetInsertionAdorner : DropTargetAdorner
    {
        #region Private Member

        //Data used to render the feedback when a drag is done.
        private static readonly Pen Pen;

        /// <summary>
        /// Arrowhead with its tip at (3,0) and its base from (0,-3) to (0,3), so unrotated it
        /// points along +X. It is only filled, never stroked, so the open figure is enough.
        /// </summary>
        private static readonly PathGeometry Triangle;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        /// <summary>
        /// Hander für Überarbeitungen
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Only ItemsControl targets get a marker; for any other target nothing is drawn.
            if (DropInfo.VisualTarget is not ItemsControl itemsControl)
            {
                return;
            }

            var actualItemsControl = DropInfo.VisualTargetItem != null ? ItemsControl.ItemsControlFromItemContainer(DropInfo.VisualTargetItem) : itemsControl;
            // InsertIndex may equal Items.Count, meaning a drop after the last item, and that
            // index has no container. Clamping reuses the last container; with 5 items, index 5
            // becomes 4, and the bar is moved past that item below.
            var insertIndex = System.Math.Min(DropInfo.InsertIndex, actualItemsControl.Items.Count - 1);
            // Without a generated container at that index there is nothing to measure, so no
            // marker is drawn.
            if (actualItemsControl.ItemContainerGenerator.ContainerFromIndex(insertIndex) is not UIElement elementAtIndex)
            {
                return;
            }

            // Item bounds in the adorned element's coordinates, which is where the adorner draws.
            var itemRect = new Rect(elementAtIndex.TranslatePoint(new Point(), AdornedElement), elementAtIndex.RenderSize);
            Point point1, point2;
            double rotation = 0;

            if (DropInfo.VisualTargetOrientation == Orientation.Vertical)
            {
                //Calc. size and location of the horizontal bar
                if (DropInfo.InsertIndex == actualItemsControl.Items.Count)
                {
                    // Drop past the end: the bar goes to the bottom edge of the last item, not its
                    // top.
                    itemRect.Y += elementAtIndex.RenderSize.Height;
                }

                point1 = new Point(itemRect.X, itemRect.Y);
                point2 = new Point(itemRect.Right, itemRect.Y);
            }
            else
            {
                //Calc. size and location of the vertical bar
                if (DropInfo.InsertIndex == actualItemsControl.Items.Count)
                {
                    // Same end-of-list case for horizontal lists: the bar goes to the right edge
                    // of the last item.
                    itemRect.X += elementAtIndex.RenderSize.Width;
                }

                point1 = new Point(itemRect.X, itemRect.Y);
                point2 = new Point(itemRect.X, itemRect.Bottom);
                // Turns the +X arrowhead to point down, along the vertical bar.
                rotation = 90;
            }

            drawingContext.DrawLine(Pen, point1, point2);

            //Add arrow triangles at end of line.
            DrawTriangle(drawingContext, point1, rotation);
            // Turned a further 180 degrees, so both arrowheads point inward toward each other
            // along the bar.
            DrawTriangle(drawingContext, point2, 180 + rotation);
        }

        /// <summary>
        /// The later pushed rotation applies first, so the triangle turns about its own base centre
        /// and is then moved to the origin. Both pops are needed, or later drawing in this context
        /// inherits the transforms.
        /// </summary>
        private static void DrawTriangle(DrawingContext drawingContext, Point origin, double rotation)
        {
            // Translate the coordinate system to the desired origin
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));

            // Rotate the coordinate system to the desired angle
            drawingContext.PushTransform(new RotateTransform(rotation));

            // Now draw centered around the new origin
            drawingContext.DrawGeometry(Pen.Brush, null, Triangle);

            // Pop the transforms in reverse order
            drawingContext.Pop();
            drawingContext.Pop();
        }
        /// <summary>
        /// Pen and geometry are frozen and shared by every instance; frozen WPF objects are
        /// immutable and can be used from any thread.
        /// </summary>
        static DropTargetInsertionAdorner()
        {
            Pen = new Pen(Brushes.Gray, 2);
            Pen.Freeze();

            var seg1 = new LineSegment(new Point(0, -3), false);
            seg1.Freeze();

            var seg2 = new LineSegment(new Point(0, 3), false);
            seg2.Freeze();

            var triangleFigure = new PathFigure
            {
                StartPoint = new Point(3, 0),
            };

            triangleFigure.Segments.Add(seg1);
            triangleFigure.Segments.Add(seg2);
            triangleFigure.Freeze();

            Triangle = new PathGeometry();
            Triangle.Figures.Add(triangleFigure);
            Triangle.Freeze();
        }

    }
}
