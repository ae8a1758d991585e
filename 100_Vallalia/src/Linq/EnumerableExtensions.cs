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

		/// <summary>
		/// Gibt die Elemente der Folge als neue Liste zurück, mit dem Element an der Stelle
		/// <paramref name="index"/> eingefügt (096 <c>PersonEditViewModel</c>: "unbekannt" vor den Ländern).
		/// </summary>
		public static IList<T> InsertItem<T>(this IEnumerable<T> source, int index, T item)
		{
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			var list = new List<T>(source);
			list.Insert(index, item);
			return list;
		}
	}
}
