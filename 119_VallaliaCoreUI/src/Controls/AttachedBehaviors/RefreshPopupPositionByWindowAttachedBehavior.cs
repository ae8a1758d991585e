/*
 * Reopens a Popup when the window hosting its placement target moves, so the popup is placed again
 * against the moved target. Setting IsActive to true on a Popup subscribes to that window's
 * LocationChanged and Closed events. AdornedElementFromPopup names the element that must hold
 * focus for a move to reopen the popup. Both values are kept in static fields, so only the most
 * recently set popup and element are tracked, across all instances.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Vallalia.Core.UI.Controls.AttachedBehaviors
{
	public class RefreshPopupPositionByWindowAttachedBehavior
	{
		/// <summary>
		/// This is the owner type for the registrations below. Static initialisers run in textual
		/// order, so it must stay above the fields that read it.
		/// </summary>
		protected static Type ThisType { get; set; } = typeof(RefreshPopupPositionByWindowAttachedBehavior);

		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached("IsActive", typeof(bool), ThisType
			, new FrameworkPropertyMetadata(defaultValue: false
				, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
				, propertyChangedCallback: OnIsActiveChanged));
		public static bool GetIsActive(DependencyObject dependencyObject) { return (bool)dependencyObject.GetValue(IsActiveProperty); }
		public static void SetIsActive(DependencyObject dependencyObject, bool value) { dependencyObject.SetValue(IsActiveProperty, value); }
		private static Popup? _activePopup;
		/// <summary>
		/// The window is looked up from PlacementTarget at the moment IsActive changes, so a popup
		/// without a placement target or window gets no subscription. _activePopup is replaced on
		/// every change, including deactivation.
		/// </summary>
		private static void OnIsActiveChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			if (!(dependencyObject is FrameworkElement element)) return;

			if (element is Popup popup)
			{
				_activePopup = popup;
				var window = popup.PlacementTarget != null ? Window.GetWindow(popup.PlacementTarget) : null;
				if ((bool)e.NewValue && window != null)
				{
					window.LocationChanged += OnWindowLocationChanged;
					window.Closed += OnWindowClosed;
				}
				else if ((bool)e.OldValue && window != null)
				{
					window.LocationChanged -= OnWindowLocationChanged;
					window.Closed -= OnWindowClosed;
				}
			}
		}

		public static readonly DependencyProperty AdornedElementFromPopupProperty = DependencyProperty.RegisterAttached("AdornedElementFromPopup", typeof(FrameworkElement), ThisType
			, new FrameworkPropertyMetadata(defaultValue: null
				, propertyChangedCallback: OnAdornedElementFromPopupChanged));
		public static FrameworkElement? GetAdornedElementFromPopup(DependencyObject dependencyObject) { return (FrameworkElement?)dependencyObject.GetValue(AdornedElementFromPopupProperty); }
		public static void SetAdornedElementFromPopup(DependencyObject dependencyObject, FrameworkElement? value) { dependencyObject.SetValue(AdornedElementFromPopupProperty, value); }
		private static FrameworkElement? _activeAdornedElementFromPopup;
		/// <summary>
		/// This only records the element; a new value that is not a FrameworkElement clears the
		/// field only when the old value was one.
		/// </summary>
		private static void OnAdornedElementFromPopupChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			if (!(dependencyObject is FrameworkElement element)) return;

			//WICHTIG! Wenn das AttachedProperty im Popup selbst genutzt wird muss hier entsprechend ein AdornedElementFromPopup-Objekt erkannt werdem. Ansonsten bleibt _activePopupAdornedElement null!
			if (element != null)
			{
				if (e.NewValue is FrameworkElement)
				{
					_activeAdornedElementFromPopup = (FrameworkElement)e.NewValue;
				}
				else if (e.OldValue is FrameworkElement)
				{
					_activeAdornedElementFromPopup = null;
				}
			}
		}

		/// <summary>
		/// Unsubscribes both handlers, so a closed window no longer drives the static popup.
		/// </summary>
		private static void OnWindowClosed(object? sender, EventArgs e)
		{
			if (!(sender is Window window)) return;
			window.LocationChanged -= OnWindowLocationChanged;
			window.Closed -= OnWindowClosed;
		}

		/// <summary>
		/// Closing and reopening the popup makes it place itself again against the moved target.
		/// This happens only while the tracked element has focus in the moved window.
		/// </summary>
		private static void OnWindowLocationChanged(object? sender, EventArgs e)
		{
			if (sender is Window)
			{
				var focusedElement = FocusManager.GetFocusedElement((DependencyObject)sender);
				if (focusedElement != null && focusedElement == _activeAdornedElementFromPopup)
				{
					_activePopup!.IsOpen = false;
					_activePopup!.IsOpen = true;
				}
			}
		}
	}
}
