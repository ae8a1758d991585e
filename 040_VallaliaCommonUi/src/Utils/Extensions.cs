using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using Vallalia.Common.Ui.Interfaces;
using Newtonsoft.Json;

namespace Vallalia.Common.Ui.Utils;

/// <summary>
/// 扩展方法
/// </summary>
public static class Extensions
{
    /// <summary>
    /// 指定点是否在<paramref name="parent"/>中的<paramref name="element"/>中
    /// </summary>
    /// <param name="element"></param>
    /// <param name="parent"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static bool ContainsPoint(this FrameworkElement element, FrameworkElement parent, Point point)
    {
        // A null element means there is nothing to hit, so the answer is false rather than an
        // exception.
        if (element is null)
            return false;

        // 计算 point 相对 element 的位置
        var offset2Parent = parent.TranslatePoint(point, element);

        // Edges count as inside. For a 100 by 40 element, relative points (0,0) and (100,40) both
        // return true, and (100.1,0) returns false.
        return offset2Parent.X >= 0d && offset2Parent.Y >= 0d && offset2Parent.X <= element.ActualWidth && offset2Parent.Y <= element.ActualHeight;
    }

    /// <summary>
    /// <paramref name="child"/> 在 <paramref name="parent"/> 中的区域
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <returns></returns>
    public static Rect? GetRect(this FrameworkElement parent, FrameworkElement child)
    {
        // Either side missing gives null, which the Rect? Contains overload treats as not
        // contained.
        if (parent is null || child is null)
            return default;

        // 计算 element 相对 parent 的偏移
        var point = child.TranslatePoint(new Point(0, 0), parent);
        // Before layout, ActualWidth and ActualHeight are 0, so the declared Width and Height are
        // used instead. These can be NaN when the size is not set.
        var width = Math.Abs(child.ActualWidth) < double.Epsilon ? child.Width : child.ActualWidth;
        var height = Math.Abs(child.ActualHeight) < double.Epsilon ? child.Height : child.ActualHeight;
        // The far corner is translated separately, so transforms between child and parent are
        // reflected in it.
        var point2 = child.TranslatePoint(new Point(width, height), parent);

        // Rect built from two points orders its corners itself. For example, translated corners
        // (10,20) and (60,50) give X=10, Y=20, Width=50, Height=30.
        return new Rect(point, point2);
    }

    /// <summary>
    /// 判断 <paramref name="r2"/> 是否完全在 <paramref name="r1"/> 范围内（即被包含）。
    /// </summary>
    /// <param name="r1">外部矩形。</param>
    /// <param name="r2">待判断的内部矩形。</param>
    /// <returns>如果 <paramref name="r1"/> 完全包含 <paramref name="r2"/> 返回 true；若任一为空返回 false。</returns>
    public static bool Contains(this Rect? r1, Rect? r2)
    {
        // Either rectangle missing means not contained.
        if (!r1.HasValue || !r2.HasValue)
            return false;

        // 如果 r2 完全在 r1 范围内
        return r1.Value.Contains(r2.Value);
    }

    /// <summary>
    /// 检查矩形 r1 是否包含矩形 r2。
    /// </summary>
    /// <param name="r1">外部矩形。</param>
    /// <param name="r2">待检查是否被包含的矩形。</param>
    /// <returns>如果 r1 完全包含 r2 返回 true；否则返回 false。</returns>
    /// <remarks>当 r2 为 null 时视为不被包含，返回 false。</remarks>
    public static bool Contains(this Rect r1, Rect? r2)
    {
        // A null inner rectangle is never contained.
        return r2.HasValue && r1.Contains(r2.Value);
    }


    /// <summary>
    /// 获取子控件
    /// </summary>
    public static T? GetLogicalChild<T>(this FrameworkContentElement frameworkContentElement) where T : FrameworkContentElement
    {
        // Only content-element children are searched, so UI elements in the logical tree are
        // skipped along with their subtrees.
        var frameworkContentElementList = LogicalTreeHelper.GetChildren(frameworkContentElement).OfType<FrameworkContentElement>().ToList();
        if (frameworkContentElementList.Count == 0) return default;

        foreach (var d in frameworkContentElementList)
        {
            // The search is depth first. A match is checked before descending, so a parent of type
            // T wins over its descendants.
            if (d is T t) return t;

            t = GetLogicalChild<T>(d);
            if (t != null) return t;
        }

        return default;
    }

    /// <summary>
    /// 寻找子类
    /// </summary>
    public static T? GetChild<T>(this DependencyObject dependencyObject) where T : FrameworkElement
    {
        // Leaves with no visual children, such as a ContentControl whose template is not applied
        // yet, fall back to searching the Content object.
        var length = VisualTreeHelper.GetChildrenCount(dependencyObject);
        if (length == 0)
        {
            if (dependencyObject is ContentControl control)
            {
                if (control.Content is T content)
                    return content;

                if (control.Content is DependencyObject @object)
                    return @object.GetChild<T>();
            }
            return default;

        }

        // All direct children are checked before any grandchild. Matches nearer the root therefore
        // win over deeper ones in earlier branches.
        for (var i = 0; i < length; i++)
        {
            if (VisualTreeHelper.GetChild(dependencyObject, i) is T t)
                return t;
        }

        // Second pass, descending into each child in order, after the first pass found no direct
        // match.
        for (var i = 0; i < length; i++)
        {
            if (VisualTreeHelper.GetChild(dependencyObject, i).GetChild<T>() is T t)
                return t;
        }

        return default;
    }

    /// <summary>
    /// 寻找子类
    /// </summary>
    public static ITextInput? GetTextInputChild(this DependencyObject dependencyObject)
    {
        // Same search as GetChild, but by the ITextInput interface, so it can find any control
        // that implements it.
        var length = VisualTreeHelper.GetChildrenCount(dependencyObject);
        if (length == 0)
        {
            if (dependencyObject is ContentControl control)
            {
                if (control.Content is ITextInput content)
                    return content;

                if (control.Content is DependencyObject @object)
                    return @object.GetTextInputChild();
            }
            return null;

        }

        for (var i = 0; i < length; i++)
        {
            if (VisualTreeHelper.GetChild(dependencyObject, i) is ITextInput t)
                return t;
        }

        for (var i = 0; i < length; i++)
        {
            if (VisualTreeHelper.GetChild(dependencyObject, i).GetTextInputChild() is ITextInput t)
                return t;
        }

        return null;
    }

    /// <summary>
    /// 寻找子类
    /// </summary>
    public static T? GetChild<T>(this DependencyObject dependencyObject, Func<FrameworkElement, bool> condition) where T : FrameworkElement
    {
        // Same as GetChild, except a candidate must also satisfy condition. Non-matching elements
        // of type T are still searched below.
        var length = VisualTreeHelper.GetChildrenCount(dependencyObject);
        if (length == 0)
        {
            if (dependencyObject is ContentControl control)
            {
                if (control.Content is T content && condition(content))
                    return content;

                if (control.Content is DependencyObject @object)
                    return @object.GetChild<T>(condition);
            }
            return default;

        }

        for (var i = 0; i < length; i++)
        {
            // Children of type T that fail the condition are skipped here but still descended into
            // in the second pass.
            if (VisualTreeHelper.GetChild(dependencyObject, i) is T t && condition(t))
                return t;
        }

        for (var i = 0; i < length; i++)
        {
            if (VisualTreeHelper.GetChild(dependencyObject, i).GetChild<T>(condition) is T t)
                return t;
        }

        return default;
    }

    /// <summary>
    /// Lazily yields every matching descendant in depth-first order. The tree is walked again on
    /// each enumeration, so results reflect the tree as it is when enumerated.
    /// </summary>
    public static IEnumerable<T> GetChildren<T>(this DependencyObject dependencyObject, Func<T, bool> condition) where T : FrameworkElement
    {
        var length = VisualTreeHelper.GetChildrenCount(dependencyObject);
        if (length == 0)
        {
            if (dependencyObject is ContentControl contentControl)
            {
                if (contentControl.Content is T t && condition(t))
                {
                    // A matching Content is returned alone. Its own subtree is not searched for
                    // further matches.
                    yield return t;

                    yield break;
                }

                if (contentControl.Content is DependencyObject @do)
                {
                    foreach (var child in GetChildren(@do, condition))
                    {
                        yield return child;
                    }
                    yield break;
                }
            }

            yield break;
        }

        for (int i = 0; i < length; i++)
        {
            var child = VisualTreeHelper.GetChild(dependencyObject, i);
            if (child is T t1 && condition(t1))
                yield return t1;

            // Children are always descended into, even when they matched, so nested matches are
            // yielded too.
            foreach (var child1 in GetChildren(child, condition)!)
            {
                yield return child1;
            }
        }
    }

    /// <summary>
    /// 寻找父类
    /// </summary>
    public static T? GetParent<T>(this FrameworkElement frameworkElement) where T : FrameworkElement
    {
        // Logical parent first, and the templated parent only for elements with no logical parent.
        // Stops with null at the top.
        var parent = frameworkElement.Parent ?? frameworkElement.TemplatedParent as FrameworkElement;
        return parent is T t ? t : parent?.GetParent<T>();
    }

    /// <summary>
    /// 寻找父类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dependencyObject"></param>
    /// <returns></returns>
    public static T? GetParent<T>(this DependencyObject dependencyObject) where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(dependencyObject);
        return parent is T t ? t : parent?.GetParent<T>();
    }


    /// <summary>
    /// 寻找父类
    /// </summary>
    public static T? GetVisualParent<T>(this DependencyObject dependencyObject) where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(dependencyObject);
        return parent is T t ? t : parent?.GetParent<T>();
    }

    /// <summary>
    /// Prefers the visual parent and falls back to the logical parent, so it can climb out of
    /// content that has no visual parent yet, such as popup content.
    /// </summary>
    public static T? GetVisualParent2<T>(this DependencyObject dependencyObject) where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(dependencyObject);
        if (parent is null)
        {
            if (dependencyObject is FrameworkElement f && f.Parent is { } p)
                parent = p;
            else
                return default;
        }

        return parent is T t ? t : parent.GetVisualParent2<T>();
    }

    /// <summary>
    /// 寻找父类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dependencyObject"></param>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public static T? GetVisualWithPredicate<T>(this DependencyObject dependencyObject, Func<DependencyObject, bool> predicate) where T : DependencyObject
    {
        // The start object itself is tested first, and only then its ancestors.
        return dependencyObject is T t && predicate(t) ? t : GetVisualParent<T>(dependencyObject, predicate);
    }

    /// <summary>
    /// 寻找父类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dependencyObject"></param>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public static T? GetVisualParent<T>(this DependencyObject dependencyObject, Func<DependencyObject, bool> predicate) where T : DependencyObject
    {
        // Iterative rather than recursive, so deep trees cannot overflow the stack. A null start
        // returns null.
        while (true)
        {
            if (dependencyObject is null)
                return default;

            var parent = VisualTreeHelper.GetParent(dependencyObject);
            if (parent is null)
            {
                // With no visual parent, climbing continues through the logical parent. Only when
                // both are missing does the search end.
                if (dependencyObject is FrameworkElement f && f.Parent is { } p)
                    parent = p;
                else
                    return default;
            }

            // Ancestors of type T that fail the predicate are passed over and the climb continues.
            if (parent is T t && predicate(t))
                return t;

            dependencyObject = parent;
        }

    }


    /// <summary>
    /// 将焦点优先到<paramref name="element"/>中指定的子控件或他自身
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="element"></param>
    public static bool FocusFirst<T>(this UIElement element) where T : FrameworkElement
    {
        // The element itself is preferred when it is already of type T. Otherwise focus goes to
        // the first T found below it.
        switch (element)
        {
            case T t:
                t.Focus();
                return true;

            default:
                {
                    // Returns false when element is null or contains no T. Focus is left unchanged
                    // in that case.
                    if (element?.GetChild<T>() is not { } x)
                        return false;

                    // True only means a target was found and Focus was called. Focus may still
                    // fail.
                    x.Focus();
                    return true;
                }
        }
    }

    /// <summary>
    /// 指定<paramref name="element"/>中的<typeparamref name="T"/>是否被禁用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="element"></param>
    /// <returns>不存<typeparamref name="T"/>时返回false</returns>
    public static bool IsChildDisabled<T>(this UIElement element) where T : FrameworkElement
    {
        // No matching child counts as not disabled.
        if (element.GetChild<T>() is not { } x)
            return false;

        return !x.IsEnabled;
    }

    /// <summary>
    /// 指定<paramref name="element"/>中的文本输入控件是否被禁用
    /// </summary>
    /// <returns>不存在文本输入控件时返回false</returns>
    public static bool IsTextInputChildDisabled(this UIElement element)
    {
        if (element.GetTextInputChild() is not { } x)
            return false;

        return !x.IsEnabled;
    }

    /// <summary>
    /// 指定<paramref name="element"/>中的<typeparamref name="T"/>是否只读
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="element"></param>
    /// <returns>不存<typeparamref name="T"/>时返回false</returns>
    public static bool IsChildReadonly<T>(this UIElement element) where T : TextBoxBase
    {
        // No matching text box counts as not read-only.
        if (element.GetChild<T>() is not { } x)
            return false;

        return x.IsReadOnly;
    }

    /// <summary>
    /// 指定<paramref name="element"/>中的文本输入控件是否只读
    /// </summary>
    /// <returns>不存在文本输入控件时返回false</returns>
    public static bool IsTextInputChildReadonly(this UIElement element)
    {
        // No text input child means false.
        return element.GetTextInputChild()?.IsReadOnly ?? false;
    }

    /// <summary>
    /// Json 反序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <param name="defaultValue">默认值</param>
    /// <returns></returns>
    public static T? Decode<T>(this string value, T? defaultValue = default) where T : class
        => string.IsNullOrEmpty(value) ? defaultValue
        : JsonConvert.DeserializeObject(value, typeof(T)) as T;

    /// <summary>
    /// <see cref="ICollection.Count"/>=0不输出
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string Encode<T>(this T? value, T? defaultValue = default) where T : class
    {
        // A null value is replaced by the default first. If both are null, the result is an empty
        // string, not "null".
        value ??= defaultValue;

        if (value == null)
            return string.Empty;

        // An empty collection is replaced by the default. When the default is null or also an
        // empty collection, the result is an empty string rather than "[]".
        if (value is ICollection collection)
        {
            if (collection.Count == 0)
            {
                value = defaultValue;

                if (value is null || value is ICollection collection2 && collection2.Count == 0)
                    return string.Empty;
            }
        }

        return JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// Walks up from the child until the first ancestor whose exact type matches the container
    /// type. Derived types do not match.
    /// </summary>
    public static UIElement? GetItemContainer(this ItemsControl itemsControl, UIElement child)
    {
        var itemContainerType = itemsControl.GetItemContainerType();
        return itemContainerType is not null ? (UIElement)child.GetVisualAncestor(itemContainerType) : null;
    }

    public static UIElement? GetItemContainerAt(this ItemsControl itemsControl, Point position)
    {
        // Hit-tests at a position relative to itemsControl. A point over empty space, or over
        // something that is not a UIElement, gives null.
        return itemsControl.InputHitTest(position) is UIElement hit ? itemsControl.GetItemContainer(hit) : null;
    }

    public static Type? GetItemContainerType(this ItemsControl itemsControl)
    {
        // The container type is taken from the first panel child of an ItemsPresenter that the
        // generator recognises as a container. This means it depends on realised items. With no
        // items, or before generation, it returns null and hit tests then find no container.
        return itemsControl.Items.Count > 0 ? (from itemsPresenter in itemsControl.GetVisualDescendents<ItemsPresenter>()
                                               select VisualTreeHelper.GetChild(itemsPresenter, 0) into panel
                                               select VisualTreeHelper.GetChild(panel, 0) into itemContainer
                                               where itemsControl.ItemContainerGenerator.IndexFromContainer(itemContainer) != -1
                                               select itemContainer.GetType()).FirstOrDefault() : null;
    }

    public static Orientation GetItemsPanelOrientation(this ItemsControl itemsControl)
    {
        // Reads an Orientation property through reflection, so any panel exposing one works.
        // Panels without it count as Vertical.
        var panel = VisualTreeHelper.GetChild((DependencyObject)itemsControl.GetVisualDescendent<ItemsPresenter>()!, 0);
        var orientation = panel.GetType().GetProperty("Orientation", typeof(Orientation));
        return orientation is not null ? (Orientation)orientation.GetValue(panel, null)! : Orientation.Vertical;
    }

    /// <summary>
    /// Always returns a sequence. Single-selection controls give a one-element sequence, and that
    /// element may be null when nothing is selected. Controls that are not selectors give an empty
    /// sequence.
    /// </summary>
    public static IEnumerable GetSelectedItems(this ItemsControl itemsControl)
    {
        if (itemsControl is MultiSelector multiSelector)
            return multiSelector.SelectedItems;

        if (itemsControl is ListBox listBox)
            return listBox.SelectionMode == SelectionMode.Single ? Enumerable.Repeat<object>(listBox.SelectedItem, 1) : listBox.SelectedItems;

        if (itemsControl is TreeView treeView)
            return Enumerable.Repeat<object>(treeView.SelectedItem, 1);

        return itemsControl is Selector selector ? Enumerable.Repeat<object>(selector.SelectedItem, 1) : Enumerable.Empty<object>();
    }

    public static bool CanSelectMultipleItems(this ItemsControl itemsControl)
    {
        if (itemsControl is MultiSelector)
        {
            // Reads the non-public CanSelectMultipleItems through reflection. If the property is
            // not found, this reports false.
            var property = itemsControl.GetType().GetProperty("CanSelectMultipleItems", BindingFlags.NonPublic | BindingFlags.Instance);
            return property != null && (bool)property.GetValue(itemsControl, null)!;
        }
        // A ListBox counts as multi-select for both the Multiple and Extended modes.
        return itemsControl is ListBox listBox && listBox.SelectionMode != SelectionMode.Single;
    }

    public static T? GetVisualAncestor<T>(this DependencyObject d) where T : class
    {
        for (var current = VisualTreeHelper.GetParent(d); current != null; current = VisualTreeHelper.GetParent(current))
        {
            if (current is T result)
                return result;
        }

        return null;
    }

    public static DependencyObject? GetVisualAncestor(this DependencyObject d, Type type)
    {
        for (var current = VisualTreeHelper.GetParent(d); current != null; current = VisualTreeHelper.GetParent(current))
        {
            if (current.GetType() == type)
                return current;
        }

        return null;
    }

    public static T? GetVisualDescendent<T>(this DependencyObject d) where T : DependencyObject
    {
        return d.GetVisualDescendents<T>().FirstOrDefault();
    }

    public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject d) where T : DependencyObject
    {
        var childCount = VisualTreeHelper.GetChildrenCount(d);

        for (var i = 0; i < childCount; i++)
        {
            var child = VisualTreeHelper.GetChild(d, i);
            if (child is T descendent)
                yield return descendent;

            foreach (var b in child.GetVisualDescendents<T>())
            {
                yield return b;
            }
        }
    }

    // how to post Delayed action on UI thread
    public static void Delay(this Dispatcher dispatcher, TimeSpan delay, Action action)
    {
        // Sleeps on a pool thread, not the UI thread, so the interface stays responsive during the
        // delay. The dispatcher, delay and action travel as one tuple state object, so the
        // callback captures nothing. The action then runs synchronously on the dispatcher at
        // Background priority, which means the pool thread is held until the action finishes.
        ThreadPool.QueueUserWorkItem(d =>
        {
            var (item1, item2, item3) = ((Dispatcher, TimeSpan, Action))d!;
            Thread.Sleep(item2);
            // Once the dispatcher has begun shutting down, the delayed action is dropped silently
            // rather than invoked on a dispatcher that is going away.
            if (item1.HasShutdownStarted)
                return;

            item1.Invoke(DispatcherPriority.Background, item3);
        }, (dispatcher, delay, action));
    }

    public static void Delay<T1>(this Dispatcher dispatcher, TimeSpan delay, Action<T1> action, T1 t1)
    {
        // Same pattern with one argument. The tuple's element types must match the cast below
        // exactly, or unboxing throws on the pool thread.
        ThreadPool.QueueUserWorkItem(d =>
        {
            var (item1, item2, item3, item4) = (ValueTuple<Dispatcher, TimeSpan, Action<T1>, T1>)d!;
            Thread.Sleep(item2);
            if (item1.HasShutdownStarted)
                return;

            item1.Invoke(DispatcherPriority.Background, item3, item4);
        }, (dispatcher, delay, action, t1));
    }

    public static void Delay<T1, T2>(this Dispatcher dispatcher, TimeSpan delay, Action<T1, T2> action, T1 t1, T2 t2)
    {
        // Same pattern with two arguments. Argument values are captured when Delay is called, not
        // when the action runs.
        ThreadPool.QueueUserWorkItem(d =>
        {
            var (item1, item2, item3, item4, item5) = (ValueTuple<Dispatcher, TimeSpan, Action<T1, T2>, T1, T2>)d!;
            Thread.Sleep(item2);
            if (item1.HasShutdownStarted)
                return;

            item1.Invoke(DispatcherPriority.Background, item3, item4, item5);
        }, (dispatcher, delay, action, t1, t2));
    }

    public static void Delay<T1, T2, T3>(this Dispatcher dispatcher, TimeSpan delay, Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3)
    {
        // Same pattern with three arguments. The tuple is unpacked in the same order it was
        // packed.
        ThreadPool.QueueUserWorkItem(d =>
        {
            var (item1, item2, item3, item4, item5, item6) = (ValueTuple<Dispatcher, TimeSpan, Action<T1, T2, T3>, T1, T2, T3>)d!;
            Thread.Sleep(item2);
            if (item1.HasShutdownStarted)
                return;

            item1.Invoke(DispatcherPriority.Background, item3, item4, item5, item6);
        }, (dispatcher, delay, action, t1, t2, t3));
    }


    /// <summary>
    /// Runs the action inline when already on the dispatcher thread, so work done on the UI thread
    /// happens at once and in order. From any other thread it is queued without waiting, and the
    /// caller continues before the action has run. Exceptions from a queued action surface on the
    /// dispatcher, not at the caller.
    /// </summary>
    public static void Dispatch(this Dispatcher dispatcher, Action action, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action();
        else
            dispatcher.BeginInvoke(dispatcherPriority, action);
    }

    /// <summary>
    /// Same rule with one argument. The value is passed as is and is not read again later.
    /// </summary>
    public static void Dispatch<T>(this Dispatcher dispatcher, Action<T> action, T t, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t);
    }

    public static void Dispatch<T1, T2>(this Dispatcher dispatcher, Action<T1, T2> action, T1 t1, T2 t2, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2);
    }

    public static void Dispatch<T1, T2, T3>(this Dispatcher dispatcher, Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3);
    }

    public static void Dispatch<T1, T2, T3, T4>(this Dispatcher dispatcher, Action<T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3, t4);
    }

    public static void Dispatch<T1, T2, T3, T4, T5>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3, t4, t5);
    }

    public static void Dispatch<T1, T2, T3, T4, T5, T6>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5, T6> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5, t6);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3, t4, t5, t6);
    }

    public static void Dispatch<T1, T2, T3, T4, T5, T6, T7>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5, T6, T7> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5, t6, t7);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3, t4, t5, t6, t7);
    }

    public static void Dispatch<T1, T2, T3, T4, T5, T6, T7, T8>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5, T6, T7, T8> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5, t6, t7, t8);
        else
            dispatcher.BeginInvoke(dispatcherPriority, action, t1, t2, t3, t4, t5, t6, t7, t8);
    }

    #region Sync

    /// <summary>
    /// Blocks the calling thread until the action has run on the dispatcher. When already on that
    /// thread it runs inline, which avoids waiting on itself. A caller holding a lock the UI thread
    /// also needs can stall both threads.
    /// </summary>
    public static void Sync(this Dispatcher dispatcher, Action action, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action();
        else dispatcher.Invoke(dispatcherPriority, action);
    }

    public static void Sync<T1>(this Dispatcher dispatcher, Action<T1> action, T1 t1, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1);
        else dispatcher.Invoke(dispatcherPriority, action, t1);
    }


    public static void Sync<T1, T2>(this Dispatcher dispatcher, Action<T1, T2> action, T1 t1, T2 t2, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2);
    }

    public static void Sync<T1, T2, T3>(this Dispatcher dispatcher, Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2, t3);
    }

    public static void Sync<T1, T2, T3, T4>(this Dispatcher dispatcher, Action<T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2, t3, t4);
    }

    public static void Sync<T1, T2, T3, T4, T5>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2, t3, t4, t5);
    }

    public static void Sync<T1, T2, T3, T4, T5, T6>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5, T6> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5, t6);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2, t3, t4, t5, t6);
    }

    public static void Sync<T1, T2, T3, T4, T5, T6, T7>(this Dispatcher dispatcher, Action<T1, T2, T3, T4, T5, T6, T7> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            action(t1, t2, t3, t4, t5, t6, t7);
        else dispatcher.Invoke(dispatcherPriority, action, t1, t2, t3, t4, t5, t6, t7);
    }

    #endregion
    #region Sync with return value

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<TRet>(this Dispatcher dispatcher, Func<TRet> func, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        // The result comes back from Invoke as object and is cast to TRet. For value types it is
        // unboxed, so a null result would throw.
        if (dispatcher.CheckAccess())
            return func();
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T">The type of the argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t">The argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T, TRet>(this Dispatcher dispatcher, Func<T, TRet> func, T t, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, TRet>(this Dispatcher dispatcher, Func<T1, T2, TRet> func, T1 t1, T2 t2, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="T3">The type of the third argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="t3">The third argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, T3, TRet>(this Dispatcher dispatcher, Func<T1, T2, T3, TRet> func, T1 t1, T2 t2, T3 t3, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2, t3);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2, t3);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="T3">The type of the third argument passed to the function.</typeparam>
    /// <typeparam name="T4">The type of the fourth argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="t3">The third argument to pass to the function.</param>
    /// <param name="t4">The fourth argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, T3, T4, TRet>(this Dispatcher dispatcher, Func<T1, T2, T3, T4, TRet> func, T1 t1, T2 t2, T3 t3, T4 t4, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2, t3, t4);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2, t3, t4);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="T3">The type of the third argument passed to the function.</typeparam>
    /// <typeparam name="T4">The type of the fourth argument passed to the function.</typeparam>
    /// <typeparam name="T5">The type of the fifth argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="t3">The third argument to pass to the function.</param>
    /// <param name="t4">The fourth argument to pass to the function.</param>
    /// <param name="t5">The fifth argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, T3, T4, T5, TRet>(this Dispatcher dispatcher, Func<T1, T2, T3, T4, T5, TRet> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2, t3, t4, t5);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2, t3, t4, t5);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="T3">The type of the third argument passed to the function.</typeparam>
    /// <typeparam name="T4">The type of the fourth argument passed to the function.</typeparam>
    /// <typeparam name="T5">The type of the fifth argument passed to the function.</typeparam>
    /// <typeparam name="T6">The type of the sixth argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="t3">The third argument to pass to the function.</param>
    /// <param name="t4">The fourth argument to pass to the function.</param>
    /// <param name="t5">The fifth argument to pass to the function.</param>
    /// <param name="t6">The sixth argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, T3, T4, T5, T6, TRet>(this Dispatcher dispatcher, Func<T1, T2, T3, T4, T5, T6, TRet> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2, t3, t4, t5, t6);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2, t3, t4, t5, t6);
    }

    /// <summary>
    /// Executes the specified function synchronously on the dispatcher thread if required,
    /// or directly on the current thread if already executing on the dispatcher thread.
    /// </summary>
    /// <typeparam name="T1">The type of the first argument passed to the function.</typeparam>
    /// <typeparam name="T2">The type of the second argument passed to the function.</typeparam>
    /// <typeparam name="T3">The type of the third argument passed to the function.</typeparam>
    /// <typeparam name="T4">The type of the fourth argument passed to the function.</typeparam>
    /// <typeparam name="T5">The type of the fifth argument passed to the function.</typeparam>
    /// <typeparam name="T6">The type of the sixth argument passed to the function.</typeparam>
    /// <typeparam name="T7">The type of the seventh argument passed to the function.</typeparam>
    /// <typeparam name="TRet">The type of the return value of the function.</typeparam>
    /// <param name="dispatcher">The dispatcher instance.</param>
    /// <param name="func">The function to execute.</param>
    /// <param name="t1">The first argument to pass to the function.</param>
    /// <param name="t2">The second argument to pass to the function.</param>
    /// <param name="t3">The third argument to pass to the function.</param>
    /// <param name="t4">The fourth argument to pass to the function.</param>
    /// <param name="t5">The fifth argument to pass to the function.</param>
    /// <param name="t6">The sixth argument to pass to the function.</param>
    /// <param name="t7">The seventh argument to pass to the function.</param>
    /// <param name="dispatcherPriority">The priority of the dispatcher operation.</param>
    /// <returns>The result of the function execution.</returns>
    public static TRet Sync<T1, T2, T3, T4, T5, T6, T7, TRet>(this Dispatcher dispatcher, Func<T1, T2, T3, T4, T5, T6, T7, TRet> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        if (dispatcher.CheckAccess())
            return func(t1, t2, t3, t4, t5, t6, t7);
        else return (TRet)dispatcher.Invoke(dispatcherPriority, func, t1, t2, t3, t4, t5, t6, t7);
    }

    #endregion

    /// <summary>
    /// Reloads the compiled layout that baseUri names into this existing window, instead of
    /// building a new instance. It has to go through non-public framework members found by
    /// reflection. If the resource part cannot be found, the method returns and leaves the window
    /// untouched. If the package base URI cannot be read, it throws InvalidOperationException.
    /// </summary>
    public static void LoadXamlFromUri(this Window window, string baseUri)
    {
        // The path must be relative. It is resolved twice: once to find the resource part, and
        // once against the package base URI so that relative references inside the layout resolve
        // to the same place.
        var uri = new Uri(baseUri, UriKind.Relative);

        // 使用反射调用 Application 的受保护静态方法 GetResourceOrContentPart(Uri)
        var part = typeof(Application)
            .GetMethod("GetResourceOrContentPart", BindingFlags.NonPublic | BindingFlags.Static)?
            .Invoke(null, [uri]) as PackagePart;

        // A missing resource is not an error here. The window keeps whatever content it already
        // had.
        if (part is null)
            return;

        var stream = part.GetStream();

        // 基于应用程序包基础 URI 构造资源的完整 URI
        var packageUri = new Uri((Uri?)typeof(BaseUriHelper).GetProperty("PackAppBaseUri",
            BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null, null) ?? throw new InvalidOperationException(), uri);
        // The parser context carries the absolute base URI. Without it, relative image, resource
        // and style references in the reloaded layout would have nothing to resolve against.
        var parserContext = new ParserContext { BaseUri = packageUri };

        // 使用反射调用 XamlReader 的静态方法 LoadBaml 重新装载 BAML
        typeof(XamlReader)
            .GetMethod("LoadBaml", BindingFlags.NonPublic | BindingFlags.Static)?
            .Invoke(null, [stream, parserContext, window, true]);
    }

    /// <summary>
    /// Same steps as the window overload, applied to a UserControl. Keep the two in step when
    /// either changes.
    /// </summary>
    public static void LoadXamlFromUri(this UserControl control, string baseUri)
    {
        var uri = new Uri(baseUri, UriKind.Relative);
        // 使用反射调用 Application 的受保护静态方法 GetResourceOrContentPart(Uri)
        var part = typeof(Application)
            .GetMethod("GetResourceOrContentPart", BindingFlags.NonPublic | BindingFlags.Static)?
            .Invoke(null, new object[] { uri }) as PackagePart;
        // A missing resource leaves the control's current content as it is.
        if (part is null)
            return;
        var stream = part.GetStream();

        // 基于应用程序包基础 URI 构造资源的完整 URI
        var packageUri = new Uri((Uri?)typeof(BaseUriHelper).GetProperty("PackAppBaseUri",
            BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null, null) ?? throw new InvalidOperationException(), uri);
        // The base URI lets relative references inside the reloaded layout resolve against the
        // application package.
        var parserContext = new ParserContext { BaseUri = packageUri };

        // 使用反射调用 XamlReader 的静态方法 LoadBaml 重新装载 BAML
        typeof(XamlReader)
            .GetMethod("LoadBaml", BindingFlags.NonPublic | BindingFlags.Static)?
            .Invoke(null, new object[] { stream, parserContext, control, true });
    }


    /// <summary>
    /// An unset (NaN), zero or negative Width or Height gives 0. For example, 20 by 5 gives 100.
    /// Declared sizes are used, not laid-out sizes.
    /// </summary>
    public static double Area(this FrameworkElement element)
    {
        return double.IsNaN(element.Width) || double.IsNaN(element.Height) || element.Width <= 0 || element.Height <= 0 ? 0 : element.Width * element.Height;
    }

    public static string FormatDuration(this TimeSpan timeSpan)
    {
        // Days show only when TotalDays is over 1, and hours only when Hours is above 0. For
        // example, 1 hour 30 minutes 5 seconds gives "1h 30m 5s", and 45 seconds gives "0m 45s".
        return string.Format(timeSpan.TotalDays > 1
            ? "{0:F0}T {1}h {2}m {3}s"
            : timeSpan.Hours > 0
                ? "{1}h {2}m {3}s"
                : "{2}m {3}s",
            timeSpan.Days,
            timeSpan.Hours,
            timeSpan.Minutes,
            timeSpan.Seconds);
    }

    /// <summary>
    /// Converts a WPF <see cref="System.Windows.Window"/> into an 
    /// <see cref="System.Windows.Interop.IWin32Window"/> wrapper so it can be
    /// passed to APIs that expect an <see cref="System.Windows.Interop.IWin32Window"/>.
    /// </summary>
    /// <param name="window">The WPF window to wrap.</param>
    /// <returns> A wrapper exposing the native window handle.</returns>
    public static System.Windows.Interop.IWin32Window ToWin32Window(this System.Windows.Window window)
    {
        return window is not null ? new WindowWrapper(window) : null;
    }

    /// <summary>
    /// Converts a WPF <see cref="System.Windows.Window"/> into an 
    /// <see cref="System.Windows.Forms.IWin32Window"/> wrapper so it can be
    /// passed to APIs that expect an <see cref="System.Windows.Forms.IWin32Window"/>.
    /// </summary>
    /// <param name="window">The WPF window to wrap.</param>
    /// <returns> A wrapper exposing the native window handle.</returns>
    public static System.Windows.Forms.IWin32Window ToFormsWin32Window(this System.Windows.Window window)
    {
        return window is not null ? new WindowWrapper(window) : null;
    }

    /// <summary>
    /// Displays the specified WPF window as a modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parent">
    /// The window that will own the dialog. If null, the dialog is shown without an owner.
    /// </param>
    /// <returns>
    /// A nullable value indicating the dialog result: 
    /// <c>true</c> if the window is accepted, 
    /// <c>false</c> if canceled, 
    /// or <c>null</c> if the window could not be shown.
    /// </returns>
    public static bool? ShowDialog(this Window window, Window parent)
    {
        // A null window yields null rather than throwing, which callers can tell apart from a true
        // or false dialog result.
        if (window is null)
            return null;

        // Owner is assigned before ShowDialog, because WPF requires the owner to be set before the
        // window is shown.
        if (parent is not null)
            window.Owner = parent;

        return window.ShowDialog();
    }

    /// <summary>
    /// Displays the specified WPF window as a modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parent">
    /// The window that will own the dialog. If null, the dialog is shown without an owner.
    /// </param>
    /// <returns>
    /// A nullable value indicating the dialog result: 
    /// <c>true</c> if the window is accepted, 
    /// <c>false</c> if canceled, 
    /// or <c>null</c> if the window could not be shown.
    /// </returns>
    public static bool? ShowDialog(this Window window, IWin32Window parent)
    {
        // A null parent becomes a zero handle and therefore an unowned dialog.
        return window.ShowDialog(parent?.Handle ?? IntPtr.Zero);
    }


    /// <summary>
    /// Displays the specified WPF window as a modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parentHandle">
    /// The native window handle of the owner window. If <see cref="IntPtr.Zero"/>, the dialog is shown without an owner.
    /// </param>
    /// <returns>
    /// A nullable value indicating the dialog result: 
    /// <c>true</c> if the window is accepted, 
    /// <c>false</c> if canceled, 
    /// or <c>null</c> if the window could not be shown.
    /// </returns>
    public static bool? ShowDialog(this Window window, nint parentHandle)
    {
        if (window is null)
            return null;

        // A zero handle means no owner, so the dialog opens unowned.
        if (parentHandle == IntPtr.Zero)
            return window.ShowDialog();

        // The helper instance is discarded on purpose. Setting its Owner sets the native owner of
        // the window, which is what ties the dialog to a non-WPF parent. This must happen before
        // ShowDialog, because the owner cannot be changed once the window is shown modally.
        _ = new WindowInteropHelper(window)
        {
            Owner = parentHandle
        };

        return window.ShowDialog();
    }


    /// <summary>
    /// Displays the specified WPF window as a non-modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parent">
    /// The window that will own the dialog. If null, the dialog is shown without an owner.
    /// </param>
    public static void Show(this Window window, Window parent)
    {
        if (window is null)
            return;

        // Owner is set before Show. A null parent leaves any existing owner in place.
        if (parent is not null)
            window.Owner = parent;

        window.Show();
    }

    /// <summary>
    /// Displays the specified WPF window as a non-modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parent">
    /// The window that will own the dialog. If null, the dialog is shown without an owner.
    /// </param>
    public static void Show(this Window window, IWin32Window parent)
    {
        // A null parent becomes a zero handle and the window opens without an owner.
        window.Show(parent?.Handle ?? IntPtr.Zero);
    }

    /// <summary>
    /// Displays the specified WPF window as a non-modal dialog with the given owner
    /// window.
    /// </summary>
    /// <param name="window">
    /// The WPF <see cref="System.Windows.Window"/> to show as a dialog.
    /// </param>
    /// <param name="parentHandle">
    /// The native window handle of the owner window. If <see cref="IntPtr.Zero"/>, the dialog is shown without an owner.
    /// </param>
    public static void Show(this Window window, nint parentHandle)
    {
        if (window is null)
            return;

        // With a non-zero handle, the native owner is set before Show, so the window stays above
        // that owner and minimizes with it.
        if (parentHandle != IntPtr.Zero)
        {
            _ = new WindowInteropHelper(window)
            {
                Owner = parentHandle
            };
        }

        window.Show();
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of value followed directly by salt, with no separator. So "ab" with
    /// salt "c" and "a" with salt "bc" give the same hash. The result is always 128 lowercase hex
    /// characters, two for each of the 64 hash bytes.
    /// </summary>
    public static string Hash512(this string value, string salt = "")
    {
        using var sha = new SHA512Managed();
        // Convert string to bytes and compute hash
        var hashBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(value + salt));

        // Convert hash bytes to hexadecimal string
        var sb = new StringBuilder();
        foreach (var b in hashBytes)
        {
            // Each byte is written as two lowercase hex digits with a leading zero, for example 10
            // becomes "0a" and 255 becomes "ff". This keeps the length fixed.
            sb.Append($"{b:x2}");
        }

        return sb.ToString();
    }

    /// <summary>
    /// 安全地设置依赖属性值，确保在正确的线程中调用.
    /// </summary>
    /// <param name="element">目标控件.</param>
    /// <param name="property">要设置的依赖属性.</param>
    /// <param name="value">属性值.</param>
    /// <exception cref="ArgumentNullException">property参数为null时抛出.</exception>
    public static void SetValueSafe(this FrameworkElement element, DependencyProperty property, object? value)
    {
        if (element is null)
            return;

        if (property is null)
            throw new ArgumentNullException(nameof(property));

        // Off the UI thread the write is only queued, so a read straight after this call from the
        // same thread may still see the old value. On the UI thread it is applied at once.
        if (!element.Dispatcher.CheckAccess())
        {
            // The closure keeps element, property and value alive until the queued write runs.
            element.Dispatcher.BeginInvoke(new Action(() => element.SetValue(property, value)), DispatcherPriority.Background);
            return;
        }

        element.SetValue(property, value);
    }

    /// <summary>
    /// 安全地获取依赖属性值，确保在正确的线程中调用.
    /// </summary>
    /// <typeparam name="T">期望的属性值类型.</typeparam>
    /// <param name="element">目标控件.</param>
    /// <param name="property">要获取的依赖属性.</param>
    /// <returns>属性值，如果element为null则返回default(T).</returns>
    /// <exception cref="ArgumentNullException">property参数为null时抛出.</exception>
    /// <exception cref="InvalidCastException">属性值无法转换为T类型时抛出.</exception>
    public static T? GetValueSafe<T>(this FrameworkElement element, DependencyProperty property)
    {
        if (element is null)
            return default;

        if (property is null)
            throw new ArgumentNullException(nameof(property));

        // Reading from another thread blocks until the UI thread performs the read. The cast to T
        // throws InvalidCastException when the stored value is of another type.
        return element.Dispatcher.CheckAccess()
            ? (T?)element.GetValue(property)
            : element.Dispatcher.Invoke(() => (T?)element.GetValue(property));
    }

    /// <summary>
    /// 遍历控件的直接子元素.
    /// </summary>
    /// <param name="root">根控件.</param>
    /// <param name="depth">遍历深度，0表示仅当前层.</param>
    /// <returns>控件的所有后代元素.</returns>
    public static IEnumerable<DependencyObject> Descendents(this DependencyObject root, int depth)
    {
        // With depth 0, only the direct children are yielded. Each extra level of depth adds one
        // more generation below them.
        var count = VisualTreeHelper.GetChildrenCount(root);

        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            yield return child;

            if (depth > 0)
            {
                foreach (var descendant in child.Descendents(depth - 1))
                    yield return descendant;
            }
        }
    }

    /// <summary>
    /// 遍历控件的所有后代元素（深度优先）.
    /// 这是一个递归方法，会遍历整个视觉树.
    /// </summary>
    /// <param name="root">根控件.</param>
    /// <returns>控件的所有后代元素.</returns>
    /// <remarks>
    /// <para>性能警告：</para>
    /// <list type="bullet">
    /// <item>此方法会遍历整个视觉树，对于大型UI可能较慢</item>
    /// <item>建议使用<see cref="Descendents(DependencyObject, int)"/>并指定较小的深度值</item>
    /// <item>如需查找特定类型的子元素，优先使用<see cref="GetVisualDescendent{T}(DependencyObject)"/></item>
    /// </list>
    /// </remarks>
    public static IEnumerable<DependencyObject> Descendents(this DependencyObject root)
    {
        // int.MaxValue acts as no limit. The actual depth is bounded by the tree, and each level
        // adds one recursion frame.
        return root.Descendents(int.MaxValue);
    }

    /// <summary>
    /// 遍历控件的所有祖先元素.
    /// </summary>
    /// <param name="root">起始控件.</param>
    /// <returns>控件的所有祖先元素.</returns>
    public static IEnumerable<DependencyObject> Ancestors(this DependencyObject root)
    {
        // The start object is not included. The walk ends at the visual root.
        var current = VisualTreeHelper.GetParent(root);
        while (current is not null)
        {
            yield return current;
            current = VisualTreeHelper.GetParent(current);
        }
    }


    /// <summary>
    /// 过滤出绑定了指定属性的控件.
    /// </summary>
    /// <param name="items">控件集合.</param>
    /// <param name="property">目标依赖属性.</param>
    /// <returns>绑定了指定属性的控件集合.</returns>
    /// <exception cref="ArgumentNullException">property参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithBindingTo(this IEnumerable<DependencyObject> items, DependencyProperty property)
    {
        if (property is null)
            throw new ArgumentNullException(nameof(property));

        foreach (var item in items)
        {
            // Only true data binding on this exact property counts. A locally set value does not.
            if (BindingOperations.IsDataBound(item, property))
                yield return item;
        }
    }

    /// <summary>
    /// 筛选属性值满足条件的控件.
    /// </summary>
    /// <typeparam name="T">属性值类型.</typeparam>
    /// <param name="items"> 控件集合.</param>
    /// <param name="property">目标依赖属性.</param>
    /// <param name="valueFunc">值验证函数.</param>
    /// <returns>属性值满足条件的控件集合.</returns>
    /// <exception cref="ArgumentNullException">items 或 valueFunc参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithPropertyValue<T>(this IEnumerable<DependencyObject> items, DependencyProperty property, Func<T, bool> valueFunc)
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (valueFunc is null)
            throw new ArgumentNullException(nameof(valueFunc));

        // Filtering is lazy, so the property is read when the result is enumerated. The cast to T
        // throws if the stored value is not a T.
        return items.Where(item => valueFunc((T)item.GetValue(property)));
    }

    /// <summary>
    /// 筛选满足任一属性验证条件的控件.
    /// </summary>
    /// <param name="items">控件集合.</param>
    /// <param name="validateFunctions">验证函数元组集合.</param>
    /// <returns>满足任一条件的控件集合.</returns>
    /// <exception cref="ArgumentNullException">items或validateFunctions参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithAnyPropertyValue(
        this IEnumerable<DependencyObject> items,
        IEnumerable<(DependencyProperty Property, Func<object, bool> IsValid)> validateFunctions)
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (validateFunctions is null)
            throw new ArgumentNullException(nameof(validateFunctions));

        // Lazy. For each item, checks stop at the first function that passes. No functions means
        // no item passes.
        return items.Where(item =>
            validateFunctions.Any(x => x.IsValid(item.GetValue(x.Property))));
    }

    /// <summary>
    /// 筛选满足任一属性验证条件的控件.
    /// </summary>
    /// <param name="items">控件集合.</param>
    /// <param name="validateFunctions">验证函数元组集合.</param>
    /// <returns>满足任一条件的控件集合.</returns>
    /// <exception cref="ArgumentNullException">items或validateFunctions参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithAnyPropertyValue(
    this IEnumerable<DependencyObject> items,
    IEnumerable<Tuple<DependencyProperty, Func<object, bool>>> validateFunctions)
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (validateFunctions is null)
            throw new ArgumentNullException(nameof(validateFunctions));

        // Same as the named-tuple overload, for reference tuples.
        return items.Where(item =>
            validateFunctions.Any(x => x.Item2(item.GetValue(x.Item1))));
    }

    /// <summary>
    /// 筛选满足任一属性验证条件的控件.
    /// </summary>
    /// <param name="items">控件集合.</param>
    /// <param name="validateFunctions">验证函数元组集合.</param>
    /// <returns>满足任一条件的控件集合.</returns>
    /// <exception cref="ArgumentNullException">items或validateFunctions参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithAnyPropertyValue(
     this IEnumerable<DependencyObject> items,
     IEnumerable<(DependencyProperty Property, Func<DependencyObject, object, bool> IsValid)> validateFunctions)
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (validateFunctions is null)
            throw new ArgumentNullException(nameof(validateFunctions));

        // The function also receives the item, so a check can look at other properties of the same
        // object.
        return items.Where(item =>
            validateFunctions.Any(x => x.IsValid(item, item.GetValue(x.Property))));
    }

    /// <summary>
    /// 筛选满足任一属性验证条件的控件.
    /// </summary>
    /// <param name="items">控件集合.</param>
    /// <param name="validateFunctions">验证函数元组集合.</param>
    /// <returns>满足任一条件的控件集合.</returns>
    /// <exception cref="ArgumentNullException">items或validateFunctions参数为null时抛出.</exception>
    public static IEnumerable<DependencyObject> WithAnyPropertyValue(
     this IEnumerable<DependencyObject> items,
     IEnumerable<Tuple<DependencyProperty, Func<DependencyObject, object, bool>>> validateFunctions)
    {
        if (items is null)
            throw new ArgumentNullException(nameof(items));

        if (validateFunctions is null)
            throw new ArgumentNullException(nameof(validateFunctions));

        // Same as above, for reference tuples.
        return items.Where(item =>
            validateFunctions.Any(x => x.Item2(item, item.GetValue(x.Item1))));
    }

    /// <summary>
    /// 判定是否有单独的 DataContext.
    /// </summary>
    /// <param name="item">依赖对象,如果从 Bind 创建，请使用 item.GetDependencyObject();</param>
    /// <returns>拥有 DataContext 返回 true， 反之返回 false.</returns>
    public static bool HasOwnDataContext(this DependencyObject item)
    {
        // A null DataContext never counts as its own.
        var itemDataContext = item.GetValue(FrameworkElement.DataContextProperty);
        if (itemDataContext is null)
            return false;

        var parentObj = WpfHelper.GetParentObject(item);
        // With no parent there is nothing to inherit from, so any non-null DataContext counts as
        // its own.
        if (parentObj is null)
            return true;

        // A value equal to the parent's is treated as inherited, even if it was set locally to the
        // same object.
        return !object.Equals(itemDataContext, parentObj.GetValue(FrameworkElement.DataContextProperty));
    }

    /// <summary>
    /// 获取指定类型中所有符合 T 类型的静态属性.
    /// </summary>
    /// <param name="type"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static IEnumerable<KeyValuePair<string, T?>> StaticProperties<T>(this Type type)
        => from pi in type.GetProperties(BindingFlags.Public | BindingFlags.Static)
           where typeof(T).IsAssignableFrom(pi.PropertyType)
           select new KeyValuePair<string, T?>(pi.Name, (T?)pi.GetValue(null, null));
}
