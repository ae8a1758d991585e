using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Vallalia.Fibu.Payments.UI.Helpers.Wpf {
    /// <summary>
    /// Lets scroll viewers (or controls holding one, such as a DataGrid) that share a scroll group
    /// scroll together: a scroll in one moves every other member of the group to the same offsets.
    /// </summary>
    static class ScrollSynchronizer {
        public static readonly DependencyProperty ScrollGroupProperty = DependencyProperty.RegisterAttached(
            "ScrollGroup",
            typeof(string),
            typeof(ScrollSynchronizer),
            new PropertyMetadata(null, OnScrollGroupChanged));

        private static readonly Dictionary<ScrollViewer, string> ScrollViewers = new Dictionary<ScrollViewer, string>();

        public static string GetScrollGroup(DependencyObject element) => (string)element.GetValue(ScrollGroupProperty);

        public static void SetScrollGroup(DependencyObject element, string value) => element.SetValue(ScrollGroupProperty, value);

        private static void OnScrollGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ScrollViewer scrollViewer = d as ScrollViewer ?? FindScrollViewer(d);
            if (scrollViewer == null)
                return;

            if (ScrollViewers.ContainsKey(scrollViewer)) {
                scrollViewer.ScrollChanged -= OnScrollChanged;
                ScrollViewers.Remove(scrollViewer);
            }

            string group = e.NewValue as string;
            if (string.IsNullOrEmpty(group))
                return;

            // A new member takes the offsets the group already has.
            foreach (KeyValuePair<ScrollViewer, string> member in ScrollViewers) {
                if (member.Value == group) {
                    scrollViewer.ScrollToHorizontalOffset(member.Key.HorizontalOffset);
                    scrollViewer.ScrollToVerticalOffset(member.Key.VerticalOffset);
                    break;
                }
            }

            ScrollViewers.Add(scrollViewer, group);
            scrollViewer.ScrollChanged += OnScrollChanged;
            if (d is FrameworkElement element)
                element.Unloaded += (sender, args) => {
                    scrollViewer.ScrollChanged -= OnScrollChanged;
                    ScrollViewers.Remove(scrollViewer);
                };
        }

        private static void OnScrollChanged(object sender, ScrollChangedEventArgs e) {
            if (e.HorizontalChange == 0 && e.VerticalChange == 0)
                return;

            ScrollViewer changed = (ScrollViewer)sender;
            if (!ScrollViewers.TryGetValue(changed, out string group))
                return;

            foreach (KeyValuePair<ScrollViewer, string> member in new List<KeyValuePair<ScrollViewer, string>>(ScrollViewers)) {
                if (member.Value != group || member.Key == changed)
                    continue;
                if (member.Key.HorizontalOffset != changed.HorizontalOffset)
                    member.Key.ScrollToHorizontalOffset(changed.HorizontalOffset);
                if (member.Key.VerticalOffset != changed.VerticalOffset)
                    member.Key.ScrollToVerticalOffset(changed.VerticalOffset);
            }
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent) {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is ScrollViewer scrollViewer)
                    return scrollViewer;
                ScrollViewer inner = FindScrollViewer(child);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
