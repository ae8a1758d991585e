/*
 * Keeps the most recent mouse button event args on a WPF element as an attached property, so that
 * bindings or other code can read them after the event has passed. Three boolean attached
 * properties each switch one event subscription on or off. Setting one to true adds a static
 * handler to that event of the element, and setting it back to false removes the handler. Every
 * handler writes its args into LastMouseEventArgs on the sender, so the value holds the args of
 * whichever enabled event fired last. The handlers keep no state of their own; the only shared
 * state is the attached value on each element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Common.Ui.Behaviors.AttachedCommandBehavior
{
    public sealed class MouseEventArgsHandler
    {
        /// <summary>
        /// Starts as null on every element and stays null until an enabled event fires. Each later
        /// event overwrites it, so only the latest args are kept.
        /// </summary>
        public static readonly DependencyProperty LastMouseEventArgsProperty = DependencyProperty.RegisterAttached("LastMouseEventArgs",
            typeof(MouseButtonEventArgs), typeof(MouseEventArgsHandler), new FrameworkPropertyMetadata(null));

        public static MouseButtonEventArgs GetLastMouseEventArgs(DependencyObject d)
        {
            return (MouseButtonEventArgs) d.GetValue(LastMouseEventArgsProperty);
        }

        public static void SetLastMouseEventArgs(DependencyObject d, MouseButtonEventArgs value)
        {
            d.SetValue(LastMouseEventArgsProperty, value);
        }

        /// <summary>
        /// This one applies only to a Control, because MouseDoubleClick is declared on Control; the
        /// change callback returns early for any other element.
        /// </summary>
        public static readonly DependencyProperty HandleMouseDoubleClickProperty = DependencyProperty.RegisterAttached("HandleMouseDoubleClick",
            typeof(bool), typeof(MouseEventArgsHandler), new FrameworkPropertyMetadata(false, OnHandleMouseDoubleClickChanged));

        public static bool GetHandleMouseDoubleClick(DependencyObject d)
        {
            return (bool) d.GetValue(HandleMouseDoubleClickProperty);
        }

        public static void SetHandleMouseDoubleClick(DependencyObject d, bool value)
        {
            d.SetValue(HandleMouseDoubleClickProperty, value);
        }

        private static void OnHandleMouseDoubleClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On a non-Control DependencyObject nothing is subscribed, so setting the property has
            // no effect there and raises no error.
            if (!(d is Control control)) return;

            // The callback runs only when the value actually changes, so setting true twice in a
            // row cannot add the handler twice.
            if ((bool) e.NewValue)
            {
                control.MouseDoubleClick += ControlMouseDoubleClick;
            }
            else
            {
                control.MouseDoubleClick -= ControlMouseDoubleClick;
            }
        }

        /// <summary>
        /// The sender is the element that the handler was added to, so the args are stored on that
        /// same element. Handled is left untouched, so other handlers still receive the event.
        /// </summary>
        private static void ControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetLastMouseEventArgs(sender as DependencyObject, e);
        }

        /// <summary>
        /// This and the button-up property accept any UIElement, which covers more elements than
        /// the Control required for double clicks.
        /// </summary>
        public static readonly DependencyProperty HandleMouseLeftButtonDownProperty = DependencyProperty.RegisterAttached("HandleMouseLeftButtonDown",
            typeof(bool), typeof(MouseEventArgsHandler), new FrameworkPropertyMetadata(false, OnHandleMouseLeftButtonDownChanged));

        public static bool GetHandleMouseLeftButtonDown(DependencyObject d)
        {
            return (bool) d.GetValue(HandleMouseLeftButtonDownProperty);
        }

        public static void SetHandleMouseLeftButtonDown(DependencyObject d, bool value)
        {
            d.SetValue(HandleMouseLeftButtonDownProperty, value);
        }

        private static void OnHandleMouseLeftButtonDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement uiElement)) return;

            if ((bool) e.NewValue)
            {
                uiElement.MouseLeftButtonDown += UiElementOnMouseLeftButtonDown;
            }
            else
            {
                uiElement.MouseLeftButtonDown -= UiElementOnMouseLeftButtonDown;
            }
        }

        private static void UiElementOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetLastMouseEventArgs(sender as DependencyObject, e);
        }

        /// <summary>
        /// Follows the same pattern for the button release. If both the down and up properties are
        /// enabled, the stored args switch between down and up events with each click.
        /// </summary>
        public static readonly DependencyProperty HandleMouseLeftButtonUpProperty = DependencyProperty.RegisterAttached("HandleMouseLeftButtonUp",
            typeof(bool), typeof(MouseEventArgsHandler), new FrameworkPropertyMetadata(false, OnHandleMouseLeftButtonUpChanged));

        public static bool GetHandleMouseLeftButtonUp(DependencyObject d)
        {
            return (bool) d.GetValue(HandleMouseLeftButtonUpProperty);
        }

        public static void SetHandleMouseLeftButtonUp(DependencyObject d, bool value)
        {
            d.SetValue(HandleMouseLeftButtonUpProperty, value);
        }

        private static void OnHandleMouseLeftButtonUpChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement uiElement)) return;

            if ((bool) e.NewValue)
            {
                uiElement.MouseLeftButtonUp += UiElementOnMouseLeftButtonUp;
            }
            else
            {
                uiElement.MouseLeftButtonUp -= UiElementOnMouseLeftButtonUp;
            }
        }

        private static void UiElementOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetLastMouseEventArgs(sender as DependencyObject, e);
        }
    }
}
