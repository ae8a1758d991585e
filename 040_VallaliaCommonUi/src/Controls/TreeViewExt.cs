/*
 * Adds a two-way bindable SelectedItem to TreeView, whose own SelectedItem is read-only. User
 * selection flows from the TreeView's selection change into the SelectedItem dependency property;
 * a value set by a binding flows back through the static OnSelectedItemChanged, which finds and
 * selects the matching TreeViewItem. Because containers exist only for generated nodes, the search
 * expands collapsed branches level by level and collapses those that do not hold the item. Before
 * the tree is loaded, the work waits for a one-shot Loaded handler that reads the current
 * SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// 原TreeView类的扩展类，添加SelectedItem依赖属性
    /// </summary>
    public sealed class TreeViewExt : TreeView
    {
        /// <summary>
        /// The SelectedItem property below hides TreeView.SelectedItem, so code typed as
        /// TreeViewExt reads this dependency property while code typed as TreeView reads the base
        /// value.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewExt),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedItemChanged));

        /// <summary>
        /// 当TreeView选择项发生变化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            // Runs on every TreeView selection change, including those this class causes by
            // setting IsSelected. The reference comparison skips the write when the property
            // already holds the item, such as right after a binding set it, so the change callback
            // is not run again for the same value.
            if (SelectedItem != e.NewValue)
                SelectedItem = e.NewValue;

            base.OnSelectedItemChanged(e);
        }

        /// <summary>
        /// Runs whenever the dependency property changes, whether from a binding, from code or from
        /// the override above.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is TreeViewExt treeView))
                return;

            // Removing before adding leaves exactly one subscription of the static handler,
            // however often the property changes.
            treeView.SelectedItemChanged -= treeView_SelectedItemChanged;
            treeView.SelectedItemChanged += treeView_SelectedItemChanged;

            if (treeView.IsLoaded)
            {
                    // A null value clears the visible selection by deselecting the container found
                    // depth-first; the dependency property stays null.
                    if (e.NewValue == null)
                    {
                        var selected = FindSelectedContainer(treeView);
                        if (selected != null) selected.IsSelected = false;
                        return;
                    }

                    // 获取TreeViewItem，并让其处于选中状态
                    var item = treeView.ItemContainerGenerator.ContainerFromItem(e.NewValue) as TreeViewItem;
                    // Succeeds only when the item is a top-level node whose container has already
                    // been generated.
                    if (item != null)
                    {
                        item.IsSelected = true;

                        item.BringIntoView();
                        return;
                    }

                // 由于TreeView中节点没有生成容器，所以ContainerFromItem返回null,必须一层层的Expanded()，才能获取到TreeViewItem
                for (int i = 0; i < treeView.Items.Count; i++)
                {
                    // Every top-level branch is searched and the result is ignored; branches
                    // without the item end up collapsed.
                    SelectItem(e.NewValue, treeView.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem);
                }
            }
            else
            {
                // Containers are not generated before loading, so selection waits for Loaded; the
                // handler reads SelectedItem when it runs, so only the latest value is applied.
                treeView.Loaded += treeView.treeView_LoadedA;
            }
        }

        // 无法创建TreeViewItem的原因：在UI线程还没有加载完毕时就进行查找
        // 解决：等待UI线程加载完毕后再进行查找操作
        // 或者可以在处理逻辑业务时，同时需要获取视图元素时，绑定分离，业务逻辑数据可以提前更新加载，视图元素可以稍后加载
        private void treeView_LoadedA(object sender, RoutedEventArgs e)
        {
            // If the control is still not loaded, the handler stays subscribed and tries again on
            // a later Loaded.
            if (!IsLoaded) return;
            // Unsubscribing makes the deferred selection run once.
            Loaded -= treeView_LoadedA;
            if (SelectedItem == null)
            {
                var selected = FindSelectedContainer(this);
                if (selected != null) selected.IsSelected = false;
                return;
            }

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
        /// Writes every selection change into the dependency property with SetValue, which also
        /// updates bound sources.
        /// </summary>
        private static void treeView_SelectedItemChanged(object o, RoutedPropertyChangedEventArgs<object> e)
        {
            (o as TreeViewExt)?.SetValue(SelectedItemProperty, e.NewValue);
        }

        /// <summary>
        /// Starts the expand-and-search from each top-level container; containers not yet generated
        /// come back null and are skipped by the overload.
        /// </summary>
        private void SelectItem(object o)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                SelectItem(o, ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem);
            }
        }

        /// <summary>
        /// Searches the subtree under parentItem for o, selects it and returns whether it was
        /// found; the loop does not stop at the first match. Example: collapsed A with children B
        /// (holding the item deeper down) and C. A is expanded; B's recursion returns true and B
        /// stays open; C is searched, then collapsed; A stays open because found is true.
        /// </summary>
        private static bool SelectItem(object o, TreeViewItem parentItem)
        {
            if (parentItem == null)
                return false;

            bool orgIsExpanded = parentItem.IsExpanded;
            if (orgIsExpanded == false)
            {
                parentItem.IsExpanded = true;
                // UpdateLayout generates the child containers now; without it ContainerFromItem
                // below would still return null for a freshly expanded node.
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
                if (targetItem == null || SelectItem(o,  targetItem) == false)
                {
                    // A child that does not contain the item is collapsed even if it was open
                    // before the search.
                    if (targetItem != null) targetItem.IsExpanded = false;
                }
                else
                {
                    found = true;
                }
            }

            // Restores this node's collapsed state only if it was collapsed before; a nested node
            // can still be collapsed afterwards by its caller.
            if (found == false && orgIsExpanded == false)
            {
                parentItem.IsExpanded = false;
            }

            return found;
        }

        /// <summary>
        /// Depth-first over generated containers only; branches whose containers do not exist are
        /// skipped, so a selected node inside them is not found and null is returned.
        /// </summary>
        private static TreeViewItem FindSelectedContainer(ItemsControl parent)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                if (!(parent.ItemContainerGenerator.ContainerFromIndex(i) is TreeViewItem child))
                    continue;
                if (child.IsSelected)
                    return child;
                var found = FindSelectedContainer(child);
                if (found != null)
                    return found;
            }

            return null;
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
