/*
 * Holds an entry record linked to a category by CategoryGuid and to a parent entry by
 * ParentEntryGuid, with a sort position, title, description and print styling values. Every setter
 * assigns only on an actual change, then sets Changed and raises PropertyChanged with the
 * property's name. Data binding and dirty tracking therefore see only real edits. BaseObjectEquals
 * compares all eight values and can skip named ones.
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
	public class WMEntry : BaseObject
	{
		#region ----- fields -----
		private Guid _entryGuid;
		private Guid _parentEntryGuid;
		private int _entrySortOrder;
		private Guid _categoryGuid;
		private string _title;
		private string _beschreibung;
		private bool _printBold;
		private int _printColor;
		#endregion
		#region ----- constructors and destructors -----
		public WMEntry() { }
		#endregion
		#region ----- properties -----
		[Required(true)]
		public virtual Guid EntryGuid
		{
			get { return _entryGuid; }
			set
			{
				if (_entryGuid != value)
				{
					_entryGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EntryGuid"));
				}
			}
		}

		/// <summary>
		/// Unlike CategoryGuid this GUID carries no Required attribute. A new instance starts with
		/// Guid.Empty here, which compares equal to any other unset entry.
		/// </summary>
		public virtual Guid ParentEntryGuid
		{
			get { return _parentEntryGuid; }
			set
			{
				if (_parentEntryGuid != value)
				{
					_parentEntryGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentEntryGuid"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int EntrySortOrder
		{
			get { return _entrySortOrder; }
			set
			{
				if (_entrySortOrder != value)
				{
					_entrySortOrder = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EntrySortOrder"));
				}
			}
		}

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
		public virtual string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Title"));
				}
			}
		}

		public virtual string Beschreibung
		{
			get { return _beschreibung; }
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		/// <summary>
		/// JaNeinConverter is attached for displaying and editing this flag. Comparison and change
		/// tracking still use the plain bool.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool PrintBold
		{
			get { return _printBold; }
			set
			{
				if (_printBold != value)
				{
					_printBold = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrintBold"));
				}
			}
		}

		/// <summary>
		/// Stored as a plain int. The setter does no range check, so any value, including a
		/// negative one, is accepted and marked as a change.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int PrintColor
		{
			get { return _printColor; }
			set
			{
				if (_printColor != value)
				{
					_printColor = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrintColor"));
				}
			}
		}
		#endregion
		#region ----- methods -----
		/// <summary>
		/// Passes no predicate, so every one of the eight properties takes part.
		/// </summary>
		public static bool BaseObjectEquals(WMEntry x, WMEntry y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// The same reference or two nulls give true, and one null gives false. Then the properties
		/// are checked in declaration order, and the first one that differs and is not ignored
		/// returns false. Example: entries equal except for Beschreibung "a" versus null compare
		/// unequal, because string == treats null and any text as different, unless
		/// ignoreProperty("Beschreibung") returns true.
		/// </summary>
		public static bool BaseObjectEquals(WMEntry x, WMEntry y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			bool result = true;
			if ((ignoreProperty == null || !ignoreProperty("EntryGuid")) && !(result = (x.EntryGuid == y.EntryGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("ParentEntryGuid")) && !(result = (x.ParentEntryGuid == y.ParentEntryGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("EntrySortOrder")) && !(result = (x.EntrySortOrder == y.EntrySortOrder))) return false;
			if ((ignoreProperty == null || !ignoreProperty("CategoryGuid")) && !(result = (x.CategoryGuid == y.CategoryGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Title")) && !(result = (x.Title == y.Title))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Beschreibung")) && !(result = (x.Beschreibung == y.Beschreibung))) return false;
			if ((ignoreProperty == null || !ignoreProperty("PrintBold")) && !(result = (x.PrintBold == y.PrintBold))) return false;
			if ((ignoreProperty == null || !ignoreProperty("PrintColor")) && !(result = (x.PrintColor == y.PrintColor))) return false;
			return result;
		}
		#endregion
	}
}
