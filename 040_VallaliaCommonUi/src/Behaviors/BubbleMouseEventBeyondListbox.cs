/*
 * Re-routes mouse down, move and up from the attached element to the ListBox returned by
 * GetParent. Each preview handler marks the incoming tunneling event handled, then builds a fresh
 * bubbling event from the original's device, timestamp and, for buttons, the changed button. Down
 * and move are raised first on the attached element and then on the ListBox, while up is raised
 * only on the ListBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Common.Ui.Behaviors
{
    /// <summary>
    /// NOTE:
    /// 修改了源STd.UI.Utils.Behaviors的相关MouseEvent行为，增加了RoutedEvent = X X = MouseButtonEventArgs.XXXX，用于修复原事件在参与箱件嵌套UI上的表现异常（什么是参与箱件嵌套UI，这个名称是我杜撰的，其实说的就是DataGrid、TreeView、ListView这类UI箱件）
    /// </summary>
    public sealed class BubbleMouseEventBeyondListbox : Behavior<UIElement>
    {
        #region BackCallMethod

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
            AssociatedObject.PreviewMouseMove += AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
            AssociatedObject.PreviewMouseMove -= AssociatedObject_PreviewMouseMove;
            AssociatedObject.PreviewMouseUp -= AssociatedObject_PreviewMouseUp;

            base.OnDetaching();
        }

        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Handled is set before the ListBox lookup, so the original event is consumed even
            // when no ListBox is found and nothing gets raised. Marking a preview handled also
            // keeps ordinary handlers of the paired bubbling event from running, which is why a
            // replacement is raised.
            e.Handled = true;

            var listbox = AssociatedObject.GetParent<ListBox>();
            if (listbox == null)
            {
                return;
            }

            var rea = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton)
            {
                RoutedEvent = UIElement.MouseUpEvent
            };
            listbox.RaiseEvent(rea);
        }

        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            var listbox = AssociatedObject.GetParent<ListBox>();
            if (listbox == null)
            {
                return;
            }

            var rea = new MouseEventArgs(e.MouseDevice, e.Timestamp)
            {
                RoutedEvent = UIElement.MouseMoveEvent
            };

            // The same args object is raised twice, first with its route starting at the attached
            // element and then starting at the ListBox.
            AssociatedObject.RaiseEvent(rea);

            listbox.RaiseEvent(rea);
        }

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            var listbox = AssociatedObject.GetParent<ListBox>();
            if (listbox == null)
            {
                return;
            }

            // ChangedButton is copied over so handlers on either target can tell which button went
            // down.
            var rea = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton)
            {
                RoutedEvent = UIElement.MouseDownEvent
            };


            AssociatedObject.RaiseEvent(rea);

            listbox.RaiseEvent(rea);
        }

        #endregion 
    }
}
