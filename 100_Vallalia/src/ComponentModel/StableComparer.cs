using System;
using System.Collections.Generic;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// A stable comparer for use with <see cref="Array.Sort(System.Array, System.Collections.IComparer)"/>.
	/// Ensures that elements handled as equal by
	/// the base comparer are sorted in the same order in which they appear in the list.
	/// </summary>
	public class StableComparer<T> : IComparer<T>
	{
		readonly IComparer<T> baseComparer;
		readonly Comparison<T> comparison;
		readonly IList<T> list;
		/// <summary>
		/// Maps each item to its position in the list, so that equal items can keep their original
		/// order.
		/// </summary>
		readonly Dictionary<T, int> indexes;
		
		/// <summary>
		/// Erstellt einen neuen <see cref="StableComparer{T}"/> für die angegebene List.
		/// </summary>
		public StableComparer(IComparer<T> baseComparer, IList<T> list) : this(list)
		{
			if (baseComparer == null)
				throw new ArgumentNullException("baseComparer");
			
			this.baseComparer = baseComparer;
		}
		
		public StableComparer(Comparison<T> comparison, IList<T> list) : this(list)
		{
			if (comparison == null)
				throw new ArgumentNullException("comparison");
			
			this.comparison = comparison;
		}
		
		private StableComparer(IList<T> list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			
			this.list = list;
			indexes = new Dictionary<T, int>(list.Count);
			// The index is a snapshot of the list. Call RebuildIndex after the list changes and
			// before sorting.
			RebuildIndex();
		}
		
		public void RebuildIndex()
		{
			indexes.Clear();
			for (int i = 0; i < list.Count; i++) {
				T item = list[i];
				// Duplikate der Liste werden beim ersten, d.h. ältestem, Eintrag einsortiert.
				if (item != null && !indexes.ContainsKey(item)) {
					indexes.Add(item, i);
				}
			}
		}
		
		/// <summary>
		/// Compares two elements of the list.
		/// </summary>
		public int Compare(T x, T y)
		{
			int result;
			if (baseComparer != null) {
				result = baseComparer.Compare(x, y);
			} else if (comparison != null) {
				result = comparison(x, y);
			} else {
				// Cannot happen through the public constructors, because each one sets either
				// baseComparer or comparison.
				throw new NotImplementedException();
			}
			
			// keine Gleichheit, die Sortierung zurückgeben
			if (result != 0)
				return result;
			
			// man sollte nie mit demselben Element vergleichen, nur für den Fall!
			if ((object) x == (object) y)
				return 0;
			
			// bei Gleichheit nach der Position in der Liste sortieren
			int xIndex, yIndex;
			// If either item is missing from the index (null, added later, or not from the list),
			// the comparer returns 0, and the order between them is not stable.
			if (x != null && y != null && indexes.TryGetValue(x, out xIndex) && indexes.TryGetValue(y, out yIndex)) {
				result = xIndex.CompareTo(yIndex);
				return result;
			} else {
				return 0;
			}
		}
	}
}
