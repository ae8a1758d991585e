/*
 * Keeps a nullable IsFocused attached property in step with keyboard focus, in both directions.
 * Setting it to true asks for focus, waiting until the element is visible if needed. GotFocus and
 * LostFocus then write true or false back, and the property binds two-way, so a view model sees
 * the real focus state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Threading;

namespace Vallalia.Fibu.Payments.UI.Helpers.Wpf {
    static class FocusExtension {
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
              "IsFocused",
              typeof(Nullable<bool>),
              typeof(FocusExtension),
              new FrameworkPropertyMetadata((Nullable<bool>)null, new PropertyChangedCallback(IsFocusedChanged))
              {
                  DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                  BindsTwoWayByDefault = true
              }
          );
        public static Nullable<bool> GetIsFocused(DependencyObject element) {
            if (element == null)
                throw new ArgumentNullException("element");

            return (Nullable<bool>)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject element, Nullable<bool> value) {
            if (element == null)
                throw new ArgumentNullException("element");

            element.SetValue(IsFocusedProperty, value);
        }

        private static void IsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            FrameworkElement fe = (FrameworkElement)d;

            // Handlers are added only on the first change away from the null default, so later
            // true/false flips do not subscribe twice.
            if (e.OldValue == null) {
                fe.GotFocus += FrameworkElement_GotFocus;
                fe.LostFocus += FrameworkElement_LostFocus;
            }

            // Hidden elements cannot take focus, so the request waits for visibility; removing
            // before adding keeps a single subscription when this runs repeatedly.
            if (!fe.IsVisible) {
                fe.IsVisibleChanged -= FrameworkElement_IsVisibleChanged;
                fe.IsVisibleChanged += FrameworkElement_IsVisibleChanged;
                return;
            }

            if (fe.Focusable && (Boolean)e.NewValue) {
                // Resetting to false first makes a later true a real change that fires this
                // callback again.
                fe.SetValue(IsFocusedProperty, false);
                SetFocus(fe);
            }
        }

        /// <summary>
        /// Applies a focus request that arrived while the element was hidden, then unsubscribes so
        /// it runs once.
        /// </summary>
        private static void FrameworkElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            FrameworkElement fe = (FrameworkElement)sender;
            if (fe.Focusable
                && fe.IsVisible
                && (Boolean)((FrameworkElement)sender).GetValue(IsFocusedProperty)) {
                fe.SetValue(IsFocusedProperty, false);
                fe.IsVisibleChanged -= FrameworkElement_IsVisibleChanged;
                SetFocus(fe);
            }
        }

        private static void FrameworkElement_GotFocus(object sender, RoutedEventArgs e) {
            ((FrameworkElement)sender).SetValue(IsFocusedProperty, true);
        }

        private static void FrameworkElement_LostFocus(object sender, RoutedEventArgs e) {
            ((FrameworkElement)sender).SetValue(IsFocusedProperty, false);
        }

        /// <summary>
        /// Does nothing for null, non-focusable or already focused elements.
        /// </summary>
        private static void SetFocus(FrameworkElement element) {
            if (element == null) {
                return;
            }
            else if (!element.Focusable) {
                return;
            }

            else if (element.IsFocused) {
                return;
            }
            // Waits 200 ms on a pool thread, then posts Focus to the element's dispatcher at
            // Background priority, behind work queued at higher priority.
            System.Threading.Tasks.Task.Run(() => {
                Thread.Sleep(200);
                element.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate {
                    element.Focus();
                }));
            });
        }

    }
}
