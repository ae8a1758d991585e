/*
 * Passes the property and sort direction unchanged to the base comparer.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Common
{
	/// <summary>
	/// The true flag on Obsolete makes any use of this class a compile error.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Obsolete("Vallalia.ComponentModel.GenericComparer<T> in Vallalia.System.dll verwerden.", true)]
	public class GenericComparer<T> : Vallalia.ComponentModel.GenericComparer<T>
	{
		public GenericComparer(PropertyDescriptor property, ListSortDirection direction)
			: base(property, direction)
		{
		}
	}
}
