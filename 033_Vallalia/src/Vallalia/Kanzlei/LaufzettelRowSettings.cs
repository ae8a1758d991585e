/*
 * Stores settings for one TableRowBase row within a LaufzettelTableBase: the two links plus the
 * Wiederholungsbereich and Statuszeile flags. Each link follows the same scheme. Its setter stores
 * the object, sets Changed, forwards the object's Id (0 for null) to the Id property and raises
 * PropertyChanged. The Id getter prefers the attached object's Id, and an Id setter that disagrees
 * with the attached object detaches it. BaseObjectEquals compares the two Ids and both flags.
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

	#region LaufzettelRowSettings

	[Serializable]
	public class LaufzettelRowSettings : BaseObject
	{

		#region Variablen

		private LaufzettelTableBase _laufzettel;
		/// <summary>
		/// Paired with _zeileId and _zeileLoaded; ZeileId reads this object's Id whenever it is
		/// non-null.
		/// </summary>
		private TableRowBase _zeile;
		private bool _wiederholungsbereich;
		private bool _statuszeile;
		private bool _laufzettelLoaded;
		private long _laufzettelId;
		private bool _zeileLoaded;
		private long _zeileId;
		#endregion


		#region Konstruktoren

		public LaufzettelRowSettings()
		{
		}
		#endregion


		#region Eigenschaften

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelTableBase Laufzettel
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
			// The order is field, then ZeileId, then the Zeile event, so a handler of the ZeileId
			// event already sees the new Zeile.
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
        /// Gibt an ob die Zeile eine Wiederholung darzustellen hat.
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Wiederholungsbereich
		{
			get
			{
				return _wiederholungsbereich;
			}
			// Only a real change sets Changed and raises the event; writing the current value is a
			// no-op.
			set
			{
				if (_wiederholungsbereich != value)
				{
					_wiederholungsbereich = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Wiederholungsbereich"));
				}
			}
		}

        /// <summary>
        /// Gibt an ob die Zeile eine Statuszeile darzustellen hat.
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Statuszeile
		{
			get
			{
				return _statuszeile;
			}
			set
			{
				if (_statuszeile != value)
				{
					_statuszeile = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Statuszeile"));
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
				// The early return checks the stored field, so setting the value already stored
				// does nothing even if an attached object carries another Id.
				if (_laufzettelId == value) return;

				_laufzettelId = value;
				OnPropertyChanged("LaufzettelId");
				Changed = true;

				// Example: with a Laufzettel of Id 3 attached, setting 8 stores 8. Laufzettel =
				// null then forces the field to 0 through LaufzettelId = 0, and the field is set
				// back to 8 and the event raised a second time.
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
		/// Loads or replaces the table link silently: no Changed, no Loaded change, and an event
		/// only for Laufzettel and only when requested.
		/// </summary>
		protected internal void SetLaufzettel(LaufzettelTableBase value, bool raisePropertyChanged)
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


		/// <summary>
		/// Example: after SetZeile with a row of Id 12, this returns 12; after SetZeile(null, ...)
		/// it returns 0.
		/// </summary>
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

				// Same detach-and-restore sequence as LaufzettelId, so after it runs Zeile is
				// null, ZeileLoaded is false and ZeileId equals the value just set.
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

		public static bool BaseObjectEquals(LaufzettelRowSettings x, LaufzettelRowSettings y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Apart from the reference and null checks, it compares LaufzettelId, ZeileId,
		/// Wiederholungsbereich and Statuszeile in that order. The first mismatch that
		/// ignoreProperty does not excuse returns false.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelRowSettings x, LaufzettelRowSettings y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("LaufzettelId") || x.LaufzettelId == y.LaufzettelId))
			{
				if ((ignoreProperty != null && ignoreProperty("ZeileId") || x.ZeileId == y.ZeileId))
				{
					if ((ignoreProperty != null && ignoreProperty("Wiederholungsbereich") || x.Wiederholungsbereich == y.Wiederholungsbereich))
					{
						if ((ignoreProperty != null && ignoreProperty("Statuszeile") || x.Statuszeile == y.Statuszeile))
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
