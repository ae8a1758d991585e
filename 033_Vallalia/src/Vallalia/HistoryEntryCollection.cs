using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia
{
	/// <summary>
	/// A collection for <see cref="HistoryEntry&lt;T&gt;" /> instances.
	/// </summary>
	/// <typeparam name="T">The type the <see cref="HistoryEntry&lt;T&gt;" /> contains.</typeparam>
	public class HistoryEntryCollection<T> : ICollection<HistoryEntry<T>>
		where T : BaseObject, new()
	{
		/// <summary>
		/// The internal list.
		/// </summary>
		private readonly List<HistoryEntry<T>> list;
		/// <summary>
		/// The object for which we are maintaining this collcetion.
		/// </summary>
		private readonly T currentInstance;

		/// <summary>
		/// True, if the collection is sorted, <c>false</c> otherwise.
		/// </summary>
		private bool isSorted;

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoryEntryCollection&lt;T&gt;" /> class.
		/// </summary>
		/// <param name="currentInstance">The instance of <typeparamref name="T" /> for which this collection tracks the history.</param>
		public HistoryEntryCollection(T currentInstance)
		{
			this.list = new List<HistoryEntry<T>>();
			// The list exists before this check; a null instance still ends construction with
			// ArgumentNullException.
			if (currentInstance == null)
			{
				throw new ArgumentNullException("currentInstance");
			}
			this.currentInstance = currentInstance;
		}

		/// <summary>
		/// Adds a range of history values to this collection.
		/// </summary>
		/// <param name="values">The values.</param>
		public void AddRange(IEnumerable<HistoryEntry<T>> values)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}
			foreach (var value in values)
			{
				// The check runs per element while adding, so values before the first null element
				// are already in the list when the exception is thrown.
				if (value == null)
				{
					throw new ArgumentException("Es dürfen keine null-Elemente hinzugefügt werden.", "values");
				}
				this.list.Add(value);
				this.isSorted = false;
			}
			// Appended values sit at the end in arrival order, so the next read must sort again.
			this.isSorted = false;
		}

		/// <summary>
		/// Sorts the colletion.
		/// </summary>
		private void Sort()
		{
			// Sorting is deferred until a reader needs the order, so many Add or AddRange calls in
			// a row cost only one sort later.
			if (this.isSorted)
			{
				return;
			}
			// Sorts by HistoryId descending so the highest id comes first, e.g. ids 3, 7, 5 become
			// 7, 5, 3. The comparison is not stable, so entries with equal HistoryId may swap
			// places.
			this.list.Sort((x, y) => y.HistoryId.CompareTo(x.HistoryId));
			this.isSorted = true;
		}

		#region ICollection<HistoryEntry<T>> Members

		/// <summary>
		/// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </summary>
		/// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		public void Add(HistoryEntry<T> item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			this.list.Add(item);
			// A new entry can have any HistoryId, so order is restored lazily on the next
			// enumeration or CopyTo.
			this.isSorted = false;
		}

		/// <summary>
		/// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </summary>
		public void Clear()
		{
			this.list.Clear();
			// An empty list is trivially in order, so no sort is needed until the next Add.
			this.isSorted = true;
		}

		/// <summary>
		/// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
		/// </summary>
		/// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		/// <returns>
		/// true if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
		/// </returns>
		public bool Contains(HistoryEntry<T> item)
		{
			// Lookup does not depend on order, so no sort is triggered here.
			return this.list.Contains(item);
		}

		/// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1" /> to an <see cref="T:System.Array" />, starting at a particular <see cref="T:System.Array" /> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array" /> that is the destination of the elements copied from <see cref="T:System.Collections.Generic.ICollection`1" />. The <see cref="T:System.Array" /> must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="array" /> is null.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="arrayIndex" /> is less than 0.</exception>
		/// <exception cref="T:System.ArgumentException"><paramref name="array" /> is multidimensional.-or-The number of elements in the source <see cref="T:System.Collections.Generic.ICollection`1" /> is greater than the available space from <paramref name="arrayIndex" /> to the end of the destination <paramref name="array" />.-or-Type <paramref name="T" /> cannot be cast automatically to the type of the destination <paramref name="array" />.</exception>
		public void CopyTo(HistoryEntry<T>[] array, int arrayIndex)
		{
			// Callers receive the entries newest first, the same order as enumeration.
			this.Sort();
			this.list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<HistoryEntry<T>> GetEnumerator()
		{
			// The list is sorted before the enumerator is handed out. Adding while it is in use
			// makes the List enumerator throw on its next MoveNext.
			this.Sort();
			return this.list.GetEnumerator();
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </summary>
		/// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
		/// <returns>
		/// true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
		/// </returns>
		public bool Remove(HistoryEntry<T> item)
		{
			// Removing an element keeps the remaining ones in their relative order, so the sorted
			// flag stays as it is.
			return this.list.Remove(item);
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion ICollection<HistoryEntry<T>> Members
	}
}
