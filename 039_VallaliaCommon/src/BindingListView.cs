/*
 * Keeps the base binding list view available under this namespace by passing every constructor and
 * custom filter call straight to the base class, with no behavior of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Common
{
	/// <summary>
	/// Provides a filterable, sortable view of an existing IList.
	/// </summary>
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), Obsolete("Vallalia.ComponentModel.BindingListView<T> in Vallalia.System.dll verwerden. Achtung: public Klassen und Eigenschaften/Methoden dürfen nicht ohne weiteres umgestellt werden!")]
	public class BindingListView<T> : Vallalia.ComponentModel.BindingListView<T>
	{
		#region Public - Constructor

		public BindingListView()
		{
		}

		public BindingListView(int capacity)
			: base(capacity)
		{
		}

		public BindingListView(List<T> list)
			: base(list)
		{
		}

		#endregion

		#region Public - Methods

		/// <summary>
		/// Virtual so a subclass can hook custom filtering; this version only forwards the filter
		/// to the base implementation.
		/// </summary>
		public virtual void ApplyCustomFilter(ICustomFilter filter)
		{
			base.ApplyCustomFilter(filter);
		}

		#endregion
	}
}
