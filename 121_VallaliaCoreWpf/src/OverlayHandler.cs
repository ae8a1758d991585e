/*
 * Provides attached properties that mark elements as overlays, as elements to hide while an
 * overlay shows, and as overlays that still allow closing. Setting IsOverlayer to true hooks the
 * element's IsVisibleChanged. Each change makes the containing Window hide or show all
 * HideOnOverlay elements, or defers that until ContentRendered when the window is not loaded yet.
 * The two extension queries let window code ask whether an overlay is visible or blocks closing.
 */
using System;
using System.Linq;
using System.Windows;

namespace Vallalia.Core.Wpf {
	public static class OverlayHandler {
		/// <summary>
		/// The registered name comes from stripping "Property", so "HideOnOverlayProperty" becomes
		/// "HideOnOverlay". Without metadata the default is false.
		/// </summary>
		public static DependencyProperty HideOnOverlayProperty = DependencyProperty.RegisterAttached(nameof(HideOnOverlayProperty).Replace("Property", ""), typeof(bool), typeof(OverlayHandler));

		public static bool GetHideOnOverlay(FrameworkElement element) {
			return (bool)element.GetValue(HideOnOverlayProperty);
		}

		public static void SetHideOnOverlay(FrameworkElement element, bool value) {
			element.SetValue(HideOnOverlayProperty, value);
		}

		/// <summary>
		/// Defaulting to false means a visible overlay counts as blocking in
		/// IsAnyOverlayDisallowClosing unless this is set to true.
		/// </summary>
		public static DependencyProperty AllowCloseOnOverlayProperty = DependencyProperty.RegisterAttached(nameof(AllowCloseOnOverlayProperty).Replace("Property", ""), typeof(bool), typeof(OverlayHandler));

		public static bool GetAllowCloseOnOverlay(FrameworkElement element) {
			return (bool)element.GetValue(AllowCloseOnOverlayProperty);
		}

		public static void SetAllowCloseOnOverlay(FrameworkElement element, bool value) {
			element.SetValue(AllowCloseOnOverlayProperty, value);
		}

		public static DependencyProperty IsOverlayerProperty = DependencyProperty.RegisterAttached(nameof(IsOverlayerProperty).Replace("Property", ""), typeof(bool), typeof(OverlayHandler), new PropertyMetadata(IsOverlayerOnPropertyChanged));

		public static bool GetIsOverlayer(FrameworkElement element) {
			return (bool)element.GetValue(IsOverlayerProperty);
		}

		public static void SetIsOverlayer(FrameworkElement element, bool value) {
			element.SetValue(IsOverlayerProperty, value);
		}

		private static void IsOverlayerOnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if(!(d is FrameworkElement element)) return;
			// Unsubscribing first keeps repeated true values from adding the handler twice, and a
			// false value just removes it.
			element.IsVisibleChanged -= OverlayerIsVisibleChanged;
			if(!(bool)e.NewValue) return;
			element.IsVisibleChanged += OverlayerIsVisibleChanged;
		}

		private static void OverlayerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args) {
			// Elements with no Window ancestor are ignored.
			if(!((sender as DependencyObject)?.FindParent<Window>() is Window window)) return;
			if(!window.IsLoaded) {
				// Remove-then-add keeps at most one pending ContentRendered subscription per
				// window.
				window.ContentRendered -= InitializeVisibility;
				window.ContentRendered += InitializeVisibility;
			}
			else {
				if(sender is DependencyObject dependencyObject && dependencyObject.FindParent<Window>() is Window win)
					win.SetVisibility();
			}
		}

		private static void InitializeVisibility(object sender, EventArgs eventArgs) {
			if(!((sender as Window) is Window window || ((sender as DependencyObject)?.FindParent<Window>() is Window win && (window = win) != null))) return;
			// The handler removes itself so the deferred update runs once per deferral.
			window.ContentRendered -= InitializeVisibility;
			window.SetVisibility();
		}

		private static void SetVisibility(this Window window) {
			bool overlayVisible = window.IsAnyOverlayVisible();
			foreach (FrameworkElement element in window.FindChildren().WithPropertyValue(HideOnOverlayProperty, x => x).OfType<FrameworkElement>())
				element.Visibility = overlayVisible ? Visibility.Hidden : Visibility.Visible;
		}

		public static bool IsAnyOverlayDisallowClosing(this Window window) =>
			window?.FindChildren().WithPropertyValue(IsOverlayerProperty, x => x).WithPropertyValue(AllowCloseOnOverlayProperty, x => !x).OfType<FrameworkElement>().Any(x => x.Visibility == Visibility.Visible) == true;

		public static bool IsAnyOverlayVisible(this Window window) =>
			window?.FindChildren().WithPropertyValue(IsOverlayerProperty, x => x).OfType<FrameworkElement>().Any(x => x.Visibility == Visibility.Visible) == true;
	}
}
