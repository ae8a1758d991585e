/*
 * Hides marked elements of a window while any overlay element in it is shown, and reports whether
 * a visible overlay blocks closing. Setting IsOverlayer on an element hooks that element's
 * IsVisibleChanged event. Each change recomputes visibility for the whole window: every descendant
 * with HideOnOverlay true becomes Hidden if any IsOverlayer descendant has Visibility Visible, and
 * Visible otherwise. If the window has not loaded yet, the recompute waits for its ContentRendered
 * event. AllowCloseOnOverlay is read only by IsAnyOverlayDisallowClosing.
 */
using Vallalia.Common.Ui.Controls;
using System;
using System.Linq;
using System.Windows;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// Provides extension methods for <see cref="Window"/> and attached properties for <see cref="FrameworkElement"/> to manage overlay capabilities of a window.
    /// </summary>
    public static class OverlayHandler
    {
        /// <summary>
        /// Defaults to false, so SetVisibility toggles only the elements explicitly set to true.
        /// </summary>
        public static DependencyProperty HideOnOverlayProperty = DependencyProperty.RegisterAttached("HideOnOverlay", typeof(bool), typeof(OverlayHandler));

        public static bool GetHideOnOverlay(FrameworkElement element)
        {
            return (bool)element.GetValue(HideOnOverlayProperty);
        }

        public static void SetHideOnOverlay(FrameworkElement element, bool value)
        {
            element.SetValue(HideOnOverlayProperty, value);
        }

        /// <summary>
        /// Defaults to false, so a visible overlayer blocks closing unless this is set to true on
        /// it.
        /// </summary>
        public static DependencyProperty AllowCloseOnOverlayProperty = DependencyProperty.RegisterAttached("AllowCloseOnOverlay", typeof(bool), typeof(OverlayHandler));

        public static bool GetAllowCloseOnOverlay(FrameworkElement element)
        {
            return (bool)element.GetValue(AllowCloseOnOverlayProperty);
        }

        public static void SetAllowCloseOnOverlay(FrameworkElement element, bool value)
        {
            element.SetValue(AllowCloseOnOverlayProperty, value);
        }

        public static DependencyProperty IsOverlayerProperty = DependencyProperty.RegisterAttached("IsOverlayer", typeof(bool), typeof(OverlayHandler), new PropertyMetadata(IsOverlayerOnPropertyChanged));

        public static bool GetIsOverlayer(FrameworkElement element)
        {
            return (bool)element.GetValue(IsOverlayerProperty);
        }

        public static void SetIsOverlayer(FrameworkElement element, bool value)
        {
            element.SetValue(IsOverlayerProperty, value);
        }

        /// <summary>
        /// Removing the handler before any re-add keeps at most one subscription per element,
        /// whether the flag is set repeatedly or turned off.
        /// </summary>
        private static void IsOverlayerOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement frameworkElement))
            {
                return;
            }
            frameworkElement.IsVisibleChanged -= OverlayerIsVisibleChanged; 
            if (!(bool)e.NewValue)
            {
                return;
            }
            frameworkElement.IsVisibleChanged += OverlayerIsVisibleChanged;
        }

        private static void OverlayerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Before the window has loaded, the update is deferred. Removing and then adding the
            // ContentRendered handler keeps a single subscription even when several overlayers
            // change first.
            var window = (sender as DependencyObject)?.GetParent<Window>();
            if (window?.IsLoaded == false)
            {
                window.ContentRendered -= InitializeVisibility;
                window.ContentRendered += InitializeVisibility;
                return;
            }
            // When no parent window is found, nothing is updated.
            if (!(sender is DependencyObject depenOb))
            {
                return;
            }
            if (!(depenOb.GetParent<Window>() is Window w))
            {
                return;
            }

            w.SetVisibility();
        }

        private static void InitializeVisibility(object sender, EventArgs eventArgs)
        {
            var window = sender as Window ?? (sender as DependencyObject)?.GetParent<Window>();
            if (window == null)
            {
                return;
            }

            // The handler is unsubscribed at once, so each deferral produces exactly one
            // recompute.
            window.ContentRendered -= InitializeVisibility;
            window.SetVisibility();
        }

        private static void SetVisibility(this Window window)
        {
            var anyOverlayVisible = window.IsAnyOverlayVisible();
            foreach (var frameworkElement in window.FindChildren<DependencyObject>().WithPropertyValue<bool>(HideOnOverlayProperty, x => x).OfType<FrameworkElement>())
            {
                // Hidden rather than Collapsed keeps the element's layout space, so the rest of
                // the window does not shift while an overlay is up.
                frameworkElement.Visibility = anyOverlayVisible ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// True when any overlayer with AllowCloseOnOverlay false has Visibility Visible; a null
        /// window gives false. The test reads the element's own Visibility property rather than
        /// IsVisible, so an overlayer inside a hidden parent still counts.
        /// </summary>
        public static bool IsAnyOverlayDisallowClosing(this Window window)
        {
            return window?.FindChildren<DependencyObject>()
                .WithPropertyValue<bool>(IsOverlayerProperty, x => x).WithPropertyValue<bool>(AllowCloseOnOverlayProperty, x => !x).OfType<FrameworkElement>().Any(x => x.Visibility == Visibility.Visible) ?? false;
        }

        /// <summary>
        /// Applies the same test without the AllowCloseOnOverlay filter; SetVisibility calls it on
        /// every recompute.
        /// </summary>
        public static bool IsAnyOverlayVisible(this Window window)
        {
            return window?.FindChildren<DependencyObject>().WithPropertyValue<bool>(IsOverlayerProperty, x => x).OfType<FrameworkElement>().Any(x => x.Visibility == Visibility.Visible) ?? false;
        }
    }
}
