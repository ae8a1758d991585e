/*
 * Holds a category record with its own GUID, a parent category GUID, a sort position and a title,
 * for the BaseObject change tracking. Each setter assigns only when the new value differs, then
 * sets Changed and raises PropertyChanged with the property name. Assigning an equal value
 * therefore leaves the object unchanged and raises no event. BaseObjectEquals compares the four
 * values one by one rather than by reference.
 */
using System;
using System.ComponentModel;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Persistence;
using Vallalia.Common;
namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WMCategory : BaseObject
	{
		#region ----- fields -----
		private Guid _categoryGuid;
		private Guid _parentCategoryGuid;
		private int _sortOrder;
		private string _title;
		#endregion
		#region ----- constructors and destructors -----
		public WMCategory() { }
		#endregion
		#region ----- properties -----
		[Required(true)]
		public virtual Guid CategoryGuid
		{
			get { return _categoryGuid; }
			set
			{
				if (_categoryGuid != value)
				{
					_categoryGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CategoryGuid"));
				}
			}
		}

		[Required(true)]
		public virtual Guid ParentCategoryGuid
		{
			get { return _parentCategoryGuid; }
			set
			{
				if (_parentCategoryGuid != value)
				{
					_parentCategoryGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentCategoryGuid"));
				}
			}
		}

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int SortOrder
		{
			get { return _sortOrder; }
			set
			{
				if (_sortOrder != value)
				{
					_sortOrder = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SortOrder"));
				}
			}
		}

		[Required(true)]
		public virtual string Title
		{
			get { return _title; }
			set
			{
				// String != is an ordinal value comparison, so null and empty string count as
				// different and switching between them marks the object changed.
				if (_title != value)
				{
					_title = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Title"));
				}
			}
		}
		#endregion
		#region ----- methods -----
		public static bool BaseObjectEquals(WMCategory x, WMCategory y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Returns true for the same reference or two nulls, and false if only one side is null.
		/// Otherwise each property is compared in order, skipping any whose name ignoreProperty
		/// accepts, and the first mismatch returns false. Example: two categories that differ only
		/// in SortOrder are equal when ignoreProperty returns true for "SortOrder".
		/// </summary>
		public static bool BaseObjectEquals(WMCategory x, WMCategory y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			bool result = true;
			if ((ignoreProperty == null || !ignoreProperty("CategoryGuid")) && !(result = (x.CategoryGuid == y.CategoryGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("ParentCategoryGuid")) && !(result = (x.ParentCategoryGuid == y.ParentCategoryGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("SortOrder")) && !(result = (x.SortOrder == y.SortOrder))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Title")) && !(result = (x.Title == y.Title))) return false;
			return result;
		}
		#endregion
	}
}
