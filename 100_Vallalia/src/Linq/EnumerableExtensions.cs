using System;
using System.Collections.Generic;

namespace Vallalia.Linq
{
	/// <summary>
	/// Erweiterungen zu <see cref="IEnumerable{T}"/>, die System.Linq nicht bietet.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Führt die Aktion für jedes Element der Folge in ihrer Reihenfolge aus.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			if (action == null) {
				throw new ArgumentNullException("action");
			}
			foreach (var item in source) {
				action(item);
			}
		}

		/// <summary>
		/// Gibt die Folge mit dem Element am Ende zurück (096 <c>SepaMandatEditControl</c> nimmt so
		/// das erste Element der Folge, sonst das angehängte als Rückfall).
		/// </summary>
		public static IEnumerable<T> InsertItem<T>(this IEnumerable<T> source, T item)
		{
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			foreach (var element in source) {
				yield return element;
			}
			yield return item;
		}
	}
}
