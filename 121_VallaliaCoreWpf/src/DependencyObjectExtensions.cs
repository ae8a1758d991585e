using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Vallalia.Core.Wpf {
	public static class DependencyObjectExtensions {
		/// <summary>
		/// The nearest ancestor of type T: up the visual tree, and up the logical tree where an element has no
		/// visual parent (content elements, popups). Null when there is none.
		/// </summary>
		public static T FindParent<T>(this DependencyObject child) where T : DependencyObject {
			for (var current = Parent(child); current != null; current = Parent(current)) {
				if (current is T found) return found;
			}
			return null;
		}

		/// <summary>
		/// All visual descendants, depth first.
		/// </summary>
		public static IEnumerable<DependencyObject> FindChildren(this DependencyObject parent) {
			if (parent == null) yield break;
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++) {
				var child = VisualTreeHelper.GetChild(parent, i);
				yield return child;
				foreach (var descendant in child.FindChildren()) yield return descendant;
			}
		}

		/// <summary>
		/// All visual descendants of type T, depth first.
		/// </summary>
		public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject => parent.FindChildren().OfType<T>();

		/// <summary>
		/// The elements whose value of the boolean property passes the predicate.
		/// </summary>
		public static IEnumerable<DependencyObject> WithPropertyValue(this IEnumerable<DependencyObject> elements, DependencyProperty property, Func<bool, bool> predicate) {
			return elements.Where(e => e.GetValue(property) is bool value && predicate(value));
		}

		private static DependencyObject Parent(DependencyObject child) {
			if (child is Visual || child is System.Windows.Media.Media3D.Visual3D) {
				var parent = VisualTreeHelper.GetParent(child);
				if (parent != null) return parent;
			}
			return LogicalTreeHelper.GetParent(child);
		}
	}
}
