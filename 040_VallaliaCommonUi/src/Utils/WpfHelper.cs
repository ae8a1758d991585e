/*
 * Navigates WPF element trees and manages windows through extension methods. TryFindParent climbs
 * through GetParentObject, which prefers the logical parent and falls back to the visual one,
 * while FindAncestor follows the visual tree only. Downward searches either stop at the first
 * match (FindChild) or lazily enumerate matching descendants depth-first through GetChildObjects,
 * and the sibling lookups build on that enumeration. The window helpers find the active window on
 * the application dispatcher, make it the owner of another window, and queue closing on the
 * window's own dispatcher, setting DialogResult only for modal windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Utils
{
    public static class WpfHelper
    {
        #region Find Tree

        /// <summary>查找父类的类别
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child">从视觉树中获取对象父节点</param>
        /// <returns></returns>
        public static T TryFindParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            // Each call climbs one parent, so it returns the nearest ancestor of type T, not child
            // itself, or null at the root.
            var parentObject = GetParentObject(child);

            //到头了，没找到  
            if (null == parentObject) return default(T) ;

            // 检查父对象
            if (parentObject is T parent)
            {
                return parent;
            }

            // 用父对象继续查找    
            return TryFindParent<T>(parentObject);
        }
        /// <summary>
        /// 从Visual树中获取元素的父对象。
        /// </summary>
        /// <param name="child">从视觉树中获取对象父节点</param>
        /// <returns>返回父元素，如果未找到父元素则返回null。</returns>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null) return null;
            // Content elements have no visual parent, so their parent comes from
            // ContentOperations, then from the logical Parent of a FrameworkContentElement.
            ContentElement contentElement = child as ContentElement;//如果是ContentElement调用内容元素
            if (contentElement != null)
            {
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                    return parent;

                FrameworkContentElement frameworkContentElement = contentElement as FrameworkContentElement;
                return frameworkContentElement != null ? frameworkContentElement.Parent : null;
            }

            var frameworkElement = child as FrameworkElement;
            if (frameworkElement == null)
            {
                // A visual that is not a FrameworkElement has no logical Parent property, so only
                // its visual parent is used.
                return VisualTreeHelper.GetParent(child);
            }
            // The logical parent wins when set; when it is null, the visual parent is used.
            var parent2 = frameworkElement.Parent;
            if (parent2 != null)
                return parent2;
            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// 在几个层级间查找子级元素。
        /// </summary>
        /// <typeparam name="T">子元素的类型。</typeparam>
        /// <param name="parent">需要查找的父级元素。</param>
        /// <returns></returns>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;
            // From another thread, the whole search runs synchronously on the element's UI thread,
            // and the caller waits until it finishes.
            if (!parent.Dispatcher.CheckAccess())//不在UI线程
            {
                return parent.Dispatcher.Invoke(() => FindChild<T>(parent));
            }

            T foundChild = null;

            // Only visual children are scanned, and parent itself is not tested.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Depth-first: a non-matching child's whole subtree is searched before its next
                // sibling. The result is the first T in visual-tree order, or null.
                if (!(child is T))
                {
                    foundChild = FindChild<T>(child);

                    if (foundChild != null)
                        break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// 查找所有子级元素集合。
        /// </summary>
        /// <typeparam name="T">子元素的类型。</typeparam>
        /// <param name="source">需要查找的父级元素。</param>
        /// <returns></returns>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source) where T : DependencyObject
        {
            // As an iterator, nothing runs until enumeration starts, and the tree is read while it
            // is walked. A null source gives an empty sequence.
            if (source != null)
            {
                var childs = GetChildObjects(source);
                foreach (DependencyObject child in childs)
                {
                    //analyze if the children match the requested type
                    if (child != null && child is T t)
                    {
                        // A match is yielded before its own descendants (depth-first pre-order),
                        // and matches nested inside matches are returned as well.
                        yield return t;
                    }

                    //recurse tree
                    foreach (T descendant in FindChildren<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// 查找所有子级元素集合。
        /// </summary>
        /// <typeparam name="T">子元素的类型。</typeparam>
        /// <param name="source">需要查找的父级元素。</param>
        /// <returns></returns>
        public static IEnumerable<T> FindChildren2<T>(this DependencyObject source) where T : DependencyObject
        {
            if (source != null)
            {
                // Unlike FindChildren, this reads visual children only, with no logical-tree
                // branch.
                var childs = GetChildObjects2(source);
                foreach (DependencyObject child in childs)
                {
                    //analyze if the children match the requested type
                    if (child != null && child is T t)
                    {
                        yield return t;
                    }

                    //recurse tree
                    foreach (T descendant in FindChildren2<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>查找所有子级元素集合。
        /// 在几个层级间查找子级元素。
        /// </summary>
        /// <typeparam name="T">元素级别.</typeparam>
        /// <typeparam name="TI">终级类别</typeparam>
        /// <param name="source">父类名</param>
        /// <returns></returns>
        public static IEnumerable<T> FindChildren<T, TI>(this DependencyObject source) where T : DependencyObject
        {
            // A direct child is yielded only when it is both T and TI.
            if (source != null)
            {
                var childs = GetChildObjects(source);
                foreach (DependencyObject child in childs)
                {
                    //analyze if the children match the requested type
                    if (child != null && child is T t && child is TI item)
                    {
                        yield return t;
                    }

                    //recurse tree
                    foreach (T descendant in FindChildren<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// 获取下一级子别名。
        /// </summary>
        /// <param name="parent">父类名</param>
        /// <returns></returns>
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null) yield break;

            // Visual and 3D visual nodes are walked through the visual tree; any other node, such
            // as a content element, through its logical children.
            if (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);

                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = null;
                    // The count is read before the loop and the sequence is lazy. Children removed
                    // while a caller is still enumerating can leave an index out of range; such an
                    // index is skipped instead of thrown.
                    try
                    {
                        child = VisualTreeHelper.GetChild(parent, i);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }

                    if (child != null)
                    {
                        yield return child;
                    }
                }
            }
            else
            {
                // Logical children can be plain objects, and only DependencyObjects are returned.
                foreach (object obj in LogicalTreeHelper.GetChildren(parent))
                {
                    if (obj is DependencyObject child)
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// 获取下一级子别名。
        /// </summary>
        /// <param name="parent">父类名</param>
        /// <returns></returns>
        public static IEnumerable<DependencyObject> GetChildObjects2(this DependencyObject parent)
        {
            if (parent == null)
            {
                yield break;
            }
            // Unlike GetChildObjects, no check for visual nodes is made and there is no
            // logical-tree branch.
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(parent, i);
            }
        }

        /// <summary>查询向前兄弟
        /// 查询当前父类级的向前优先兄弟.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject">当前对象</param>
        /// <returns></returns>
        [Obsolete("Use correctly spelled function instead")]
        public static T FindPreviousSilbing<T>(this DependencyObject dependencyObject) where T : DependencyObject
            => FindPreviousSibling<T>(dependencyObject);

        /// <summary>查询向前兄弟
        /// 查询当前父类级的向前优先兄弟.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject">当前对象</param>
        /// <returns></returns>
        public static T FindPreviousSibling<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            // Only a FrameworkElement has the Parent property used to locate the parent; any other
            // input returns null.
            if (!(dependencyObject is FrameworkElement frameworkElement))
            {
                return default;
            }

            //找到父级
            var parent = frameworkElement.Parent ?? frameworkElement.GetVisualParent<FrameworkElement>();

            // With no parent from either source there are no siblings to search.
            if (parent == null)
            {
                return default;
            }

            //获取所有兄弟结点
            var listChildren = parent.FindChildren<FrameworkElement>();

            // Holds the latest match seen so far. The enumeration covers the parent's whole
            // subtree, so descendants of earlier siblings count too.
            T lastFoundTFrameworkElement = default;

            foreach (var currentFrameworkElement in listChildren)
            {
                // Reaching the element returns the last match before it in depth-first order, so
                // the nearest preceding one wins. If the element never appears, the result is
                // null.
                if (Equals(currentFrameworkElement, dependencyObject)) return lastFoundTFrameworkElement;
                // The type test is exact, so subclasses of T do not match.
                if (currentFrameworkElement.GetType() == typeof(T))
                {
                    lastFoundTFrameworkElement = currentFrameworkElement as T;
                }
            }
            return default;
        }
        /// <summary>查询向后兄弟
        /// 查询当前父类级的向后优先兄弟.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject">当前对象</param>
        /// <returns></returns>
        public static T FindNextSibling<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            if (!(dependencyObject is FrameworkElement frameworkElement))
            {
                return default;
            }

            //找到父级
            var parent = frameworkElement.Parent ?? frameworkElement.GetVisualParent<FrameworkElement>();

            if (parent == null)
            {
                return default;
            }

            //获取所有兄弟结点
            var listChildren = parent.FindChildren<FrameworkElement>();

            bool found = false;
            // The element's own descendants come right after it in depth-first order. They are
            // collected up front and skipped, so the search resumes after the element's subtree.
            var ownDescendants = new HashSet<FrameworkElement>(frameworkElement.FindChildren<FrameworkElement>());

            foreach (var currentFrameworkElement in listChildren)
            {
                // Everything up to and including the element itself is passed over.
                if (!(found || Equals(currentFrameworkElement, dependencyObject))) continue; //没有找到之前不进行兄弟元素的遍历
                // 如果现在已经找到了当前的元素，还没有从当前的元素的位置往后寻找的话继续寻找
                if (!found)
                {
                    found = true; //标记已经找到元素
                    continue; //不对当前元素进行操作
                }

                if (ownDescendants.Contains(currentFrameworkElement)) continue;

                // The type test is exact again, so the first later element whose type is precisely
                // T is returned, even if it is nested inside a later sibling.
                if (currentFrameworkElement.GetType() == typeof(T))
                {
                    return currentFrameworkElement as T;
                }
            }

            return default;
        }

        /// <summary>
        /// 从可视树中找到依赖对象的给定类型的父级。
        /// </summary>
        /// <typeparam name="T">返回对象的类型，该类型应为依赖对象。</typeparam>
        /// <param name="current">在可视树中搜索</param>
        /// <returns>父对象。</returns>
        public static T FindAncestor<T>(this DependencyObject current) where T : DependencyObject
        {
            // Only the visual tree is followed, unlike TryFindParent, and current itself is not
            // tested even when it is a T.
            if (current == null) return null;

            while ((current = VisualTreeHelper.GetParent(current)) != null)
            {
                if (current is T ancestor)
                {
                    return ancestor;
                }
            }

            return null;
        }
        /// <summary>
        /// 检测窗口是否为模式窗口。
        /// </summary>
        /// <param name="window">窗口。</param>
        /// <returns>是模式窗口返回 <c>true</c> 否则返回 <c>false</c> 。</returns>
        public static bool IsModal(this Window window)
        {
            if (window == null) return false;
            // Reads the non-public Window field _showingAsDialog by reflection. If the field is
            // not found or holds no bool, the window counts as not modal.
            var isModal = typeof(Window).GetField("_showingAsDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(window) as bool?;
            return isModal ?? false;
        }

        /// <summary>
        /// 根据给定的 <see cref="DependencyObject"/> 设置 <see cref="Window.Owner"/> 属性。
        /// </summary>
        /// <param name="child"></param>
        public static void SetWindowOwner(object child)
        {
            // A Window is used as it is; any other element is replaced by the Window above it in
            // the visual tree. Anything else ends as null, which the next overload ignores.
            SetWindowOwner((child as Window) ?? FindAncestor<Window>((child as DependencyObject)));
        }

        /// <summary>
        /// 设置 <paramref name="child"/> 的 <see cref="Window.Owner"/> 属性。
        /// </summary>
        /// <param name="child">子窗口。</param>
        public static void SetWindowOwner(this Window child)
        {
            // A window that already has an owner keeps it.
            if (child == null || child.Owner != null) return;
            var window = GetActiveWindow();
            // A window is never made its own owner. When no window is active, GetActiveWindow
            // supplies the main window.
            if (window != null && !window.Equals(child)) child.Owner = window;
        }

        /// <summary>
        /// 返回应用程序的激活窗口。
        /// </summary>
        public static Window GetActiveWindow() => Application.Current.Dispatcher.Invoke(() => Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive) ?? Application.Current.MainWindow);

        /// <summary>
        /// 关闭应用程序的激活窗口。
        /// </summary>
        /// <param name="dialogResult">设置窗口的返回结果</param>
        public static void CloseActiveWindow(bool? dialogResult = null)
        {
            // The window is chosen now, but closing is queued on its dispatcher, so this returns
            // before the window closes.
            Window window = GetActiveWindow();
            window?.Dispatcher.BeginInvoke(new Action(() =>
            {
                // WPF accepts DialogResult only on a window shown with ShowDialog, so the result
                // is applied to modal windows only and dropped otherwise.
                if (dialogResult.HasValue && window.IsModal())
                    window.DialogResult = dialogResult;
                window.Close();
            }));
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="obj"></param>
        public static void CloseWindow(object obj) => CloseDialog(obj, null);

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="dependencyObject"></param>
        public static void CloseWindow(DependencyObject dependencyObject) => CloseDialog(dependencyObject, null);

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="dialogResult"></param>
        public static void CloseDialog(object obj, bool? dialogResult)
        {
            // Objects that are not DependencyObjects, including null, are ignored.
            if (obj is DependencyObject dependencyObject)
            {
                CloseDialog(dependencyObject, dialogResult);
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="dialogResult"></param>
        public static void CloseDialog(DependencyObject dependencyObject, bool? dialogResult)
        {
            // The nearest Window in the visual tree is closed. A null argument reaches
            // FindAncestor, which returns null, so nothing happens.
            Window window = dependencyObject as Window ?? dependencyObject.FindAncestor<Window>();
            window?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (dialogResult.HasValue && window.IsModal())
                    window.DialogResult = dialogResult;
                window.Close();
            }));
        }
        #endregion

    }
}
