/*
 * Same two-way SelectedItem mirroring and expand-and-search selection as TreeViewExt, plus click
 * and double-click commands for tree nodes. On preview mouse down it finds the TreeViewItem around
 * the element under the mouse and, when that item's DataContext is an ITreeNode and
 * TreeViewItemClickedCommand is set, executes the click or double-click command with the node and
 * marks the event handled. Presses on an expander ToggleButton, outside any item, or on items with
 * another DataContext fall through to normal TreeView handling. Unlike TreeViewExt, a null
 * SelectedItem is not treated specially, and user selection is mirrored only through the
 * SelectedItemChanged handler.
 */
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// 原TreeView类的扩展类，添加SelectedItem依赖属性
    /// </summary>
    public sealed class TreeViewExt2 : TreeView
    {
        /// <summary>
        /// Both commands receive the clicked ITreeNode as their parameter.
        /// </summary>
        public static readonly DependencyProperty TreeViewItemClickedCommandProperty =
            DependencyProperty.Register("TreeViewItemClickedCommand",
                typeof(ICommand), typeof(TreeViewExt2), new PropertyMetadata(null));

        /// <summary>
        /// Consulted only when TreeViewItemClickedCommand is also set.
        /// </summary>
        public static readonly DependencyProperty TreeViewItemDoubleClickedCommandProperty =
           DependencyProperty.Register("TreeViewItemDoubleClickedCommand",
               typeof(ICommand), typeof(TreeViewExt2), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewExt2),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedItemChanged));


        public ICommand TreeViewItemClickedCommand
        {
            get => (ICommand)GetValue(TreeViewItemClickedCommandProperty);

            set => SetValue(TreeViewItemClickedCommandProperty, value);
        }

        public ICommand TreeViewItemDoubleClickedCommand
        {
            get => (ICommand)GetValue(TreeViewItemDoubleClickedCommandProperty);

            set => SetValue(TreeViewItemDoubleClickedCommandProperty, value);
        }

        /// <summary>
        /// A tunnelling handler, so it runs before the item's own mouse handling; marking it
        /// handled also marks the paired bubbling MouseDown as handled.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // 点击收缩三角形时不选中TreeViewItem
            var theClickedElement = Mouse.DirectlyOver;
            var dependencyObject = theClickedElement as DependencyObject;

            //先得到被点击的ToggleButton(TreeViewItem中的收缩三角形)
            ToggleButton parent1 = dependencyObject.GetParent<ToggleButton>();
            // A press inside the expander toggle keeps default behaviour, so expanding or
            // collapsing runs no command.
            if (parent1 != null)
            {
                base.OnPreviewMouseDown(e);
                return;
            }

            //如果没有点击ToggleButton控件，那么就选中TreeViewItem
            TreeViewItem parent = dependencyObject.GetParent<TreeViewItem>();
            // Presses on the tree outside any item get default handling.
            if (parent == null)
            {
                base.OnPreviewMouseDown(e);
                return;
            }

            ITreeNode dataContext = parent.DataContext as ITreeNode;
            // Without a click command neither command runs, even when a double-click command is
            // set.
            if (dataContext == null || TreeViewItemClickedCommand == null)
            {
                base.OnPreviewMouseDown(e);
                return;
            }

            // The click command runs on the first press of a click, or on every press when there
            // is no double-click command. Example with both commands: a double-click arrives as
            // ClickCount 1 then 2, so the click command runs, then the double-click command; a
            // third rapid press has ClickCount 3, matches neither branch and is left unhandled.
            if (TreeViewItemDoubleClickedCommand == null || e.ClickCount == 1) 
            {
                if (TreeViewItemClickedCommand != null)
                {
                    TreeViewItemClickedCommand.Execute(dataContext);
                    e.Handled = true;
                }
            }
       
            if (TreeViewItemDoubleClickedCommand != null && e.ClickCount == 2)
            {
                TreeViewItemDoubleClickedCommand.Execute(dataContext);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same flow as in TreeViewExt, except that a null value goes through the same container
        /// lookup and search as any other value.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is TreeViewExt2 treeView))
                return;

            // Removing before adding keeps a single subscription; this is also where
            // user-selection mirroring gets attached the first time the property changes.
            treeView.SelectedItemChanged -= treeView_SelectedItemChanged;
            treeView.SelectedItemChanged += treeView_SelectedItemChanged;

            if (treeView.IsLoaded)
            {
                // 获取TreeViewItem，并让其处于选中状态
                var item = treeView.ItemContainerGenerator.ContainerFromItem(e.NewValue) as TreeViewItem;
                if (item != null)
                {
                    item.IsSelected = true;

                    item.BringIntoView();
                    return;
                }

                // 由于TreeView中节点没有生成容器，所以ContainerFromItem返回null,必须一层层的Expanded()，才能获取到TreeViewItem
                for (int i = 0; i < treeView.Items.Count; i++)
                {
                    SelectItem(e.NewValue, treeView.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem);
                }
            }
            else
            {
                // Containers are not generated before loading, so selection waits for Loaded and
                // then uses the SelectedItem current at that time.
                treeView.Loaded += treeView.treeView_Loaded;
            }
        }

        // 无法创建TreeViewItem的原因：在UI线程还没有加载完毕时就进行查找
        // 解决：等待UI线程加载完毕后再进行查找操作
        // 或者可以在处理逻辑业务时，同时需要获取视图元素时，绑定分离，业务逻辑数据可以提前更新加载，视图元素可以稍后加载
        private void treeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays subscribed and retries on a later Loaded if the control is not loaded yet.
            if (!IsLoaded) return;
            // Unsubscribing makes the deferred selection run once.
            Loaded -= treeView_Loaded;
            // SelectedItem may be null here; it goes through the same lookup rather than clearing
            // the selection.
            var item = ItemContainerGenerator.ContainerFromItem(SelectedItem) as TreeViewItem;
            if (item != null)
            {
                item.IsSelected = true;
                item.BringIntoView();
                return;
            }

            SelectItem(SelectedItem);
        }

        /// <summary>
        /// The only path in this class from user selection into the dependency property; SetValue
        /// also updates bound sources.
        /// </summary>
        private static void treeView_SelectedItemChanged(object o, RoutedPropertyChangedEventArgs<object> e)
        {
            (o as TreeViewExt2)?.SetValue(SelectedItemProperty, e.NewValue);
        }

        private void SelectItem(object o)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                SelectItem(o, ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem);
            }
        }

        /// <summary>
        /// Expands a collapsed node, selects o among its children if present, otherwise recurses
        /// into every child, collapsing those without a match, and returns whether o was found
        /// below parentItem.
        /// </summary>
        private static bool SelectItem(object o, TreeViewItem parentItem)
        {
            if (parentItem == null)
                return false;

            bool orgIsExpanded = parentItem.IsExpanded;
            if (orgIsExpanded == false)
            {
                parentItem.IsExpanded = true;
                // UpdateLayout generates child containers immediately so the lookups below can
                // find them.
                parentItem.UpdateLayout();
            }

            // 遍历TreeViewItem，匹配item时，将其IsSelected属性置为true,bringIntoView,返回true
            var currentItem = parentItem.ItemContainerGenerator.ContainerFromItem(o) as TreeViewItem;
            if (currentItem != null)
            {
                currentItem.IsSelected = true;

                currentItem.BringIntoView();
                return true;
            }

            bool found = false;
            for (int i = 0; i < parentItem.Items.Count; i++)
            {
                var targetItem = parentItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (targetItem == null || SelectItem(o, targetItem) == false)
                {
                    // A child without the item is collapsed even if it was open before.
                    if (targetItem != null) targetItem.IsExpanded = false;
                }
                else
                {
                    found = true;
                }
            }

            // Only a node that was collapsed before the search is collapsed again here.
            if (found == false && orgIsExpanded == false)
            {
                parentItem.IsExpanded = false;
            }

            return found;
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
