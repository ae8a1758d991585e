/*
 * Turns a left-button double-click on an element into a command execution, in a tunneling-preview
 * variant and a bubbling variant, and adds attached properties that keep a ScrollViewer pinned to
 * its bottom as its content grows. The click handlers ignore double-clicks over an ItemsControl's
 * scrollbars and mark the event handled only when the command ran. ReferZooming is stored, but
 * nothing here reads it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Behaviors
{
    public sealed class MouseDoubleClickBehaviour : CommandBehaviorBase<FrameworkElement>
    {
        public MouseDoubleClickBehaviour(FrameworkElement selectableObject)
            : base(selectableObject)
        {
            // The preview event tunnels from the root, so the command runs before the element's
            // children see the click; marking it handled also stops the paired bubbling
            // MouseLeftButtonDown.
            selectableObject.PreviewMouseLeftButtonDown += this.selectableObject_MouseLeftButtonUp;
        }

        private void selectableObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is 1 for the first press and 2 for the second, so single and triple
            // clicks are skipped.
            if (e.ClickCount != 2)
                return;

            // Double-clicking a list's scrollbar to scroll must not fire the command.
            if (sender is ItemsControl self &&
                self.FindChildren<ScrollBar>()?.Any(s => s.IsMouseOver) == true)
                return;

            if (this.ExecuteCommand(this.CommandParameter))
                e.Handled = true;
        }
    }

    public sealed class MouseDoubleClickBehaviour2 : CommandBehaviorBase<FrameworkElement>
    {
        public MouseDoubleClickBehaviour2(FrameworkElement selectableObject)
            : base(selectableObject)
        {
            // This is the bubbling event, so children that handle the press first keep this
            // handler from running.
            selectableObject.MouseLeftButtonDown += this.selectableObject_MouseLeftButtonUp;
        }

        private void selectableObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
                return;

            if (sender is ItemsControl self &&
                self.FindChildren<ScrollBar>()?.Any(s => s.IsMouseOver) == true)
                return;

            if (this.ExecuteCommand(this.CommandParameter))
                e.Handled = true;
        }
    }

    public sealed class ScrollBehavior : DependencyObject
    {
        public static readonly DependencyProperty ReferZoomingProperty = DependencyProperty.RegisterAttached(
            "ReferZooming", typeof(bool), typeof(ScrollBehavior), new PropertyMetadata(false));

        public static readonly DependencyProperty AutoScrollProperty = DependencyProperty.RegisterAttached(
            "AutoScroll", typeof(bool), typeof(ScrollBehavior), new PropertyMetadata(false, AutoScrollPropertyChanged));

        public static bool GetReferZooming(DependencyObject d)
        {
            return (bool)d.GetValue(ReferZoomingProperty);
        }

        public static void SetReferZooming(DependencyObject d, bool value)
        {
            d.SetValue(ReferZoomingProperty, value);
        }

        private static void AutoScrollPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is ScrollViewer scrollViewer))
                return;

            // Scrolls at once so existing content starts at the bottom.
            if ((bool)args.NewValue)
            {
                scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                scrollViewer.ScrollToEnd();
            }
            else
            {
                scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
            }
        }

        private static void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only a change in content height triggers the jump; a user's own scrolling changes
            // only the offset, so it is left alone.
            if (System.Math.Abs(e.ExtentHeightChange) < 0.001)
                return;

            (sender as ScrollViewer)?.ScrollToBottom();
        }

        public static bool GetAutoScroll(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollProperty);
        }

        public static void SetAutoScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollProperty, value);
        }

    }
}
