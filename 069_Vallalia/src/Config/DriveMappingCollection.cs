using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Config
{
	/// <summary>
	/// Defines an auto-sorted collection of <see cref="DriveMapping"/> instances that provide mapping information
	/// for mapped drives applied to indexed projects.
	/// </summary>
	[Serializable()]
	public class DriveMappingCollection : BindingListView<DriveMapping>
	{
		private readonly Dictionary<char, DriveMapping> dict;
		[NonSerialized()] private string statusString;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveMappingCollection"/> class.
		/// </summary>
		public DriveMappingCollection()
		{
			this.dict = new Dictionary<char, DriveMapping>();
		}

		/// <summary>
		/// Raises the <see cref="Collection&lt;T&gt;.InsertItem"/> method.
		/// </summary>
		/// <param name="index">The index position where the new item shall be placed if possible.</param>
		/// <param name="item">The <see cref="DriveMapping"/> to raise the event for.</param>
		protected override void InsertItem(int index, DriveMapping item)
		{
			if (item == null) throw new ArgumentNullException("item");
			// DriveLetter is automatically converted into uppercase ASCII

			if (dict.ContainsKey(item.DriveLetter)) throw new ArgumentException(
				"Ein Mapping für das Laufwerk '" + item.DriveLetter + "' ist bereits enthalten.", "item");

			// The base insert runs before the dictionary is updated, so if it throws, the letter
			// is not left reserved in the dictionary.
			base.InsertItem(index, item);
			dict.Add(item.DriveLetter, item);
			statusString = null; // Invalidating Count-dependent status message
			// Sorting runs after every insert, so the index passed by the caller is not where the
			// item ends up.
			Sort("DriveLetter", ListSortDirection.Ascending); // Triggers ListChanged event
		}

		/// <summary>
		/// Raises the <see cref="Collection&lt;T&gt;.RemoveItem"/> method.
		/// </summary>
		/// <param name="index">The index pointing to the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The bounds check protects only the dictionary lookup; an out-of-range index still
			// reaches the base call below and fails there.
			if (index > -1 && index < Count)
			{
				DriveMapping m = this[index];
				dict.Remove(m.DriveLetter);
			}
			base.RemoveItem(index);
			statusString = null; // Invalidating Count-dependent status message
		}

		/// <summary>
		/// Raises the <see cref="Collection&lt;T&gt;.ClearItems"/> method.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			dict.Clear();
			statusString = null; // Invalidating Count-dependent status message
		}

		/// <summary>
		/// Not supported by this collection type.
		/// </summary>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SetItem(int index, DriveMapping item)
		{
			// Replacing an item in place would bypass the letter check in InsertItem and leave the
			// dictionary out of step, so it is refused.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Raises the <see cref="BindingListView&lt;DriveMapping&gt;.ListChanged"/> event.
		/// </summary>
		/// <param name="e">The object that carries the event data.</param>
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			base.OnListChanged(e);
			// Only item changes clear the cached status here, because an edited UNC path changes
			// the resolved count without changing Count.
			if (e.ListChangedType == ListChangedType.ItemChanged)
			{
				statusString = null; // Invalidating Count-dependent status message
				dict.Clear(); // Re-keying mappings, since an edited item may carry a new drive letter
				foreach (DriveMapping m in this) dict[m.DriveLetter] = m;
				ResetBindings(); // If an item got changed, request data bound controls to reset themselves
			}
		}

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the collection supports filtering. Always returns <c>false</c>.
		/// </summary>
		public override bool SupportsFiltering
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the collection supports sorting. Always returns <c>false</c>.
		/// </summary>
		protected override bool SupportsSortingCore
		{
			get { return false; }
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Determines whether a specific <see cref="DriveMapping"/> is contained in this collection.
		/// </summary>
		/// <param name="driveLetter">The drive letter that uniquely identifies the mapping to search for.</param>
		/// <returns><c>True</c> if the collection contains a mapping that matches the specific drive letter,
		/// otherwise <c>false</c>.</returns>
		public bool Contains(char driveLetter)
		{
			// Keys are stored in upper case, so the letter is converted before the lookup, and 'c'
			// finds the mapping for 'C'.
			return dict.ContainsKey(char.ToUpperInvariant(driveLetter));
		}

		/// <summary>
		/// Adds a new <see cref="DriveMapping"/> to the collection that will be identified by a specific
		/// drive letter.
		/// </summary>
		/// <param name="driveLetter">The drive letter that will represent the new mapping.</param>
		/// <returns>The new <see cref="DriveMapping"/> that was added to the collection.</returns>
		public DriveMapping Add(char driveLetter)
		{
			DriveMapping m = new DriveMapping(driveLetter);
			Add(m);
			return m;
		}

		/// <summary>
		/// Ensures that a mapping with a particular drive letter is contained in this collection.
		/// If the collection contains the mapping already, its instance is returned, otherwise a new
		/// instance matching the drive letter is added to the collection and then returned.
		/// </summary>
		/// <param name="driveLetter">The drive letter that will represent the new mapping.</param>
		/// <returns>The existing or newly added <see cref="DriveMapping"/> for the drive letter.</returns>
		public DriveMapping EnsureMapping(char driveLetter)
		{
			DriveMapping dm;
			// The letter is upper-cased for the lookup only; Add receives it unchanged and
			// DriveMapping normalises it.
			if (!dict.TryGetValue(char.ToUpperInvariant(driveLetter), out dm))
			{
				dm = Add(driveLetter);
			}
			return dm;
		}

		/// <summary>
		/// Re-evaluates all mappings contained in this collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResolveMappings()
		{
			foreach (DriveMapping mapping in this)
			{
				mapping.ResolvePath();
			}
		}
		#endregion

		/// <summary>
		/// Reports the resolved mappings against the total and caches the text until an insert,
		/// remove, clear or item change clears it.
		/// </summary>
		public string StatusString
		{
			get
			{
				if (statusString == null)
				{
					int total = 0;
					int resolved = 0;
					foreach (DriveMapping mapping in this)
					{
						total++;
						// A mapping counts as resolved only when it has a non-empty UNC path; with
						// 3 mappings of which 2 have a path, the text is "2/3", and an empty
						// collection gives "0/0".
						if (!string.IsNullOrEmpty(mapping.UNCPath)) resolved++;
					}
					statusString = resolved + "/" + total;
				}
				return statusString;
			}
		}

		internal string GetResolvedPath(char driveLetter, out string unc)
		{
			DriveMapping m;
			// The letter is upper-cased to match the keys, so a lower-case letter finds its mapping too.
			if (dict.TryGetValue(char.ToUpperInvariant(driveLetter), out m))
			{
				unc = m.UNCPath;
				// Only a path starting with two backslashes is reported as UNC; any other
				// non-empty value leaves unc null while the resolved path is still returned.
				if (!string.IsNullOrEmpty(unc) && !unc.StartsWith(@"\\")) unc = null;
				return m.ResolvedPath;
			}
			unc = null;
			return null;
		}
	}
}
