/*
 * Holds one value row of a LaufzettelBase: the row it refers to, a running number LfdNr and a
 * LaufzettelStatus. The Laufzettel and Zeile links are each kept as object and Id. Their setters
 * mark Changed, pass the Id on (0 for null) and raise PropertyChanged. An Id setter that no longer
 * matches the attached object detaches it. SetLaufzettel and SetZeile bypass change tracking, and
 * BaseObjectEquals compares both Ids, LfdNr and Status.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Data;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Kanzlei
{
	#region BusinessObject

	#region LaufzettelRowValue

	[Serializable]
	public class LaufzettelRowValue : BaseObject
	{

		#region Variablen

		/// <summary>
		/// Typed LaufzettelBase, unlike the LaufzettelTableBase links held by LaufzettelRowSettings
		/// and LaufzettelRowPermission.
		/// </summary>
		private LaufzettelBase _laufzettel;
		private TableRowBase _zeile;
		private int _lfdNr;
		private LaufzettelStatus _status;
		private bool _laufzettelLoaded;
		private long _laufzettelId;
		private bool _zeileLoaded;
		private long _zeileId;
		#endregion


		#region Konstruktoren

		public LaufzettelRowValue()
		{
		}
		#endregion


		#region Eigenschaften

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelBase Laufzettel
		{
			get
			{
				return _laufzettel;
			}
			set
			{
				if (_laufzettel != value)
				{
					_laufzettel = value;
					this.Changed = true;
					this.LaufzettelId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Laufzettel"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableRowBase Zeile
		{
			get
			{
				return _zeile;
			}
			set
			{
				if (_zeile != value)
				{
					_zeile = value;
					this.Changed = true;
					this.ZeileId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Zeile"));
				}
			}
		}

		/// <summary>
		/// No range check is made, so any int, including 0 or a negative number, is stored and
		/// marks Changed.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int LfdNr
		{
			get
			{
				return _lfdNr;
			}
			set
			{
				if (_lfdNr != value)
				{
					_lfdNr = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LfdNr"));
				}
			}
		}

		public virtual LaufzettelStatus Status
		{
			get
			{
				return _status;
			}
			// Changed is set and the event raised only when the new value differs by !=.
			set
			{
				if (_status != value)
				{
					_status = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}

		[Browsable(false)]
		public bool LaufzettelLoaded
		{
			get
			{
				return _laufzettelLoaded;
			}
			set
			{
				_laufzettelLoaded = value;
			}
		}


		public virtual long LaufzettelId
		{
			get
			{
				return Laufzettel != null ? Laufzettel.Id : _laufzettelId;
			}
			set
			{
				// Guard against the stored field; an unchanged Id causes no events.
				if (_laufzettelId == value) return;

				_laufzettelId = value;
				OnPropertyChanged("LaufzettelId");
				Changed = true;

				// Example: with a Laufzettel of Id 4 attached, setting 9 detaches it. The nested
				// LaufzettelId = 0 call zeroes the field, and the lines below restore 9 and clear
				// LaufzettelLoaded.
				if (_laufzettel != null && _laufzettel.Id != value)
				{
					Laufzettel = null;
					_laufzettelLoaded = false;
					_laufzettelId = value;
					OnPropertyChanged("LaufzettelId");
				}
			}
		}

		/// <summary>
		/// Sets object and Id together without Changed; the Laufzettel event is raised only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetLaufzettel(LaufzettelBase value, bool raisePropertyChanged)
		{
			_laufzettel = value;
			if (value == null)
				_laufzettelId = 0;
			else
				_laufzettelId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Laufzettel");
		}

		[Browsable(false)]
		public bool ZeileLoaded
		{
			get
			{
				return _zeileLoaded;
			}
			set
			{
				_zeileLoaded = value;
			}
		}


		public virtual long ZeileId
		{
			get
			{
				return Zeile != null ? Zeile.Id : _zeileId;
			}
			set
			{
				if (_zeileId == value) return;

				_zeileId = value;
				OnPropertyChanged("ZeileId");
				Changed = true;

				// Same detach-and-restore as LaufzettelId; afterwards ZeileId reports the value
				// just set, because Zeile is null.
				if (_zeile != null && _zeile.Id != value)
				{
					Zeile = null;
					_zeileLoaded = false;
					_zeileId = value;
					OnPropertyChanged("ZeileId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetLaufzettel for the row link.
		/// </summary>
		protected internal void SetZeile(TableRowBase value, bool raisePropertyChanged)
		{
			_zeile = value;
			if (value == null)
				_zeileId = 0;
			else
				_zeileId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Zeile");
		}


		#endregion


		#region Methoden

		public static bool BaseObjectEquals(LaufzettelRowValue x, LaufzettelRowValue y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Returns true for one instance or two nulls and false for a single null. It then checks
		/// LaufzettelId, ZeileId, LfdNr and Status. Example: ignoring "LfdNr", two values for the
		/// same Ids and status but numbered 1 and 2 are equal.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelRowValue x, LaufzettelRowValue y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("LaufzettelId") || x.LaufzettelId == y.LaufzettelId))
			{
				if ((ignoreProperty != null && ignoreProperty("ZeileId") || x.ZeileId == y.ZeileId))
				{
					if ((ignoreProperty != null && ignoreProperty("LfdNr") || x.LfdNr == y.LfdNr))
					{
						if ((ignoreProperty != null && ignoreProperty("Status") || x.Status == y.Status))
						{
							return true;
						}
					}
				}
			}

			return false;
		}


		#endregion
	}
	#endregion
	#endregion
}
