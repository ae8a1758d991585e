/*
 * Passes mouse-wheel input outward once the area under the pointer cannot scroll any further in
 * the wheel's direction. A DataGrid is checked through the ScrollBar from GetChild, and any other
 * element through its ScrollViewer ancestors. While the bar still has room, the event is left
 * alone for normal scrolling. Otherwise the preview is marked handled and a new MouseWheel event
 * with the same delta is raised.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Behaviors
{
    public sealed class BubbleScrollEvent : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
            base.OnDetaching();
        }
        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (AssociatedObject is DataGrid dg)
            {
                var scroll = dg.GetChild<ScrollBar>();
                if (scroll?.Visibility == Visibility.Visible)
                {
                    //没有滚动条滚动，将滚动条向上或向下滚动到底时，不做处理，直接弹给父容器处理
                    if (e.Delta < 0 && scroll.Maximum > scroll.Value)
                    {
                        return;
                    }

                    if (e.Delta > 0 && scroll.Minimum < scroll.Value)
                    {
                        return;
                    }
                }

                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice,
                    e.Timestamp,
                    e.Delta)
                {
                    RoutedEvent = UIElement.MouseWheelEvent
                };
                // Raised on the DataGrid itself, so the route starts above the grid's inner
                // scrolling parts and bubbles out to its containers.
                this.AssociatedObject.RaiseEvent(eventArg);
            }
            else
            {
                BubbleToScrollViewer(this.AssociatedObject, e);
            }
        }
        private void BubbleToScrollViewer(UIElement element, MouseWheelEventArgs e)
        {
            while (true)
            {
                var scrollViewer = WpfHelper.FindAncestor<ScrollViewer>(element);
                if (scrollViewer == null)
                {
                    return;
                }

                if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    // The bar is found by its template part name among the viewer's descendants.
                    // If none matches, the method returns without handling the event.
                    var scrollBar = scrollViewer.Descendents().OfType<ScrollBar>()
                        .FirstOrDefault(sb => sb.Name == "PART_VerticalScrollBar");
                    if (scrollBar == null)
                    {
                        return;
                    }

                    if (e.Delta < 0 && scrollBar.Maximum > scrollBar.Value)
                    {
                        return;
                    }

                    if (e.Delta > 0 && scrollBar.Minimum < scrollBar.Value)
                    {
                        return;
                    }

                    e.Handled = true;
                    var eventArg = new MouseWheelEventArgs(e.MouseDevice,
                        e.Timestamp,
                        e.Delta)
                    {
                        RoutedEvent = UIElement.MouseWheelEvent
                    };
                    scrollViewer.RaiseEvent(eventArg);
                }
                else
                {
                    // A ScrollViewer that shows no vertical bar cannot take the wheel, so the
                    // search restarts from it and moves on to the next ScrollViewer above.
                    element = scrollViewer;
                    continue;
                }

                break;
            }
        }
    }
}
