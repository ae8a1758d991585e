/*
 * Lets a TreeView keep showing items while refusing selection: with IsSelectionDisabled on, every
 * selection change is undone shortly afterward by deselecting each selected item container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Behaviors
{
    public static class TreeViewBehaviors
    {
        public static readonly DependencyProperty IsSelectionDisabledProperty =
            DependencyProperty.RegisterAttached(
                "IsSelectionDisabled",
                typeof(bool),
                typeof(TreeViewBehaviors),
                new UIPropertyMetadata(false, OnIsSelectionDisabledChanged));

        public static bool GetIsSelectionDisabled(TreeView treeView)
        {
            return (bool)treeView.GetValue(IsSelectionDisabledProperty);
        }

        public static void SetIsSelectionDisabled(TreeView treeView, bool value)
        {
            treeView.SetValue(IsSelectionDisabledProperty, value);
        }

        private static void OnIsSelectionDisabledChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is TreeView tv))
                return;

            if (GetIsSelectionDisabled(tv))
            {
                // Clears any selection already present when the flag is switched on; the handler
                // ignores its event arguments, so null is fine.
                OnTreeViewSelectedItemChanged(tv, null);
                tv.SelectedItemChanged += OnTreeViewSelectedItemChanged;
            }
            else
            {
                tv.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            }
        }

        private static void OnTreeViewSelectedItemChanged(object sender,
            RoutedPropertyChangedEventArgs<object> e)
        {
            // A null SelectedItem means nothing to clear, which also ends the chain of change
            // events raised by the deselection itself.
            if (!(sender is TreeView tv) || tv.SelectedItem == null)
                return;

            // The deselection is deferred 10 ms through the dispatcher rather than done inside the
            // change notification.
            tv.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), () =>
            {
                foreach (TreeViewItem selectedContainer in tv.GetChildren<TreeViewItem>(t => t.IsSelected))
                {
                    selectedContainer.SetValue(TreeViewItem.IsSelectedProperty, false);
                }
            });
        }

    }
}
