/*
 * Adds two opt-in flags to a TreeViewItem that scroll it into view when it becomes selected or
 * when it is expanded. Each flag's change callback adds or removes one static handler on the
 * item's Selected or Expanded event, and both handlers call BringIntoView on the item that raised
 * the event.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Behaviors
{
    public static class TreeViewItemBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(TreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is TreeViewItem item))
                return;

            // Guards the cast below against a non-bool value.
            if (!(e.NewValue is bool))
                return;

            // The property system calls back only when the value actually changes, so repeated
            // true settings do not add the handler twice.
            if ((bool)e.NewValue)
                item.Selected += OnTreeViewItemSelected;
            else
                item.Selected -= OnTreeViewItemSelected;
        }


        private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles, so ancestors that also carry this flag see a child's selection;
            // this check keeps only the selected item itself scrolling.
            if (sender != e.OriginalSource)
                return;

            if (e.OriginalSource is TreeViewItem item)
            {
                // BringIntoView asks the enclosing scroll container to make the item's area
                // visible.
                item.BringIntoView();
            }
        }

        public static readonly DependencyProperty IsBroughtIntoViewWhenExpandedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenExpanded",
                typeof(bool),
                typeof(TreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenExpandedChanged));

        public static bool GetIsBroughtIntoViewWhenExpanded(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenExpandedProperty);
        }

        public static void SetIsBroughtIntoViewWhenExpanded(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenExpandedProperty, value);
        }

        private static void OnIsBroughtIntoViewWhenExpandedChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is TreeViewItem item))
                return;

            if (!(e.NewValue is bool))
                return;

            // Same add-or-remove pattern as the selection flag, keyed to the Expanded event.
            if ((bool)e.NewValue)
                item.Expanded += OnTreeViewItemExpanded;
            else
                item.Expanded -= OnTreeViewItemExpanded;
        }

        private static void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            // Expanded also bubbles up through parent items; without this test, expanding a deep
            // node would bring each flagged ancestor into view.
            if (sender != e.OriginalSource)
                return;

            if (e.OriginalSource is TreeViewItem item)
            {
                item.BringIntoView();
            }
        }

    }
}
