/*
 * Links a record to three other objects, each held both as a reference and as a long id:
 * Laufzettel, Zelle and DataDesc. Assigning a reference copies its Id into the matching id, with
 * null giving 0. Assigning an id that does not fit the held reference drops that reference, clears
 * its Loaded flag and keeps the new id. The Set methods attach a reference without setting
 * Changed, and BaseObjectEquals compares only the three ids.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Data;
using DrariRia;

#pragma warning disable 612

namespace Vallalia.Kanzlei {
	[Serializable()]
	public partial class LaufzettelCellSettings : BaseObject {
		public LaufzettelCellSettings() {
		}

		#region --- ConstructorTail ---
		#endregion

		#region --- BasicProperties ---

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelTableBase Laufzettel {
			get { return _laufzettel; }
			set {
				if (_laufzettel != value) {
					_laufzettel = value;
					Changed = true;
					// This runs after _laufzettel holds the new object, so the LaufzettelId setter
					// finds matching Ids and keeps the reference.
					LaufzettelId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Laufzettel"));
				}
			}
		}
		private LaufzettelTableBase _laufzettel;
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableCellBase Zelle {
			get { return _zelle; }
			set {
				if (_zelle != value) {
					_zelle = value;
					Changed = true;
					ZelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Zelle"));
				}
			}
		}
		private TableCellBase _zelle;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual LaufzettelDataDesc DataDesc {
			get { return _dataDesc; }
			set {
				if (_dataDesc != value) {
					_dataDesc = value;
					Changed = true;
					DataDescId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("DataDesc"));
				}
			}
		}
		private LaufzettelDataDesc _dataDesc;
		#endregion

		#region --- Associations ---

		[Browsable(false)]
		public bool LaufzettelLoaded {
			get { return _laufzettelLoaded; }
			set { _laufzettelLoaded = value; }
		}
		private bool _laufzettelLoaded = false;
		public virtual long LaufzettelId {
			get {
				// An attached Laufzettel's Id takes precedence over _laufzettelId; without one,
				// the stored id, possibly 0, is returned.
				var ret = Laufzettel?.Id;
				return ret ?? _laufzettelId;
			}
			set {
				if (_laufzettelId == value) {
					return;
				}
				_laufzettelId = value;
				OnPropertyChanged("LaufzettelId");
				Changed = true;
				// Example: a Laufzettel with Id 3 is attached and LaufzettelId = 4 is assigned.
				// The reference is cleared, its setter resets _laufzettelId to 0, and the next
				// lines put 4 back.
				if (_laufzettel != null && _laufzettel.Id != value) {
					Laufzettel = null;
					_laufzettelLoaded = false;
					_laufzettelId = value;
					OnPropertyChanged("LaufzettelId");
				}
			}
		}
		private long _laufzettelId;
		/// <summary>
		/// Sets the reference and id without setting Changed or raising a LaufzettelId event;
		/// LaufzettelLoaded is not touched.
		/// </summary>
		protected internal void SetLaufzettel(LaufzettelTableBase value, bool raisePropertyChanged) {
			_laufzettel = value;
			if (value == null)
				_laufzettelId = 0;
			else
				_laufzettelId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Laufzettel");
		}

		[Browsable(false)]
		public bool ZelleLoaded {
			get { return _zelleLoaded; }
			set { _zelleLoaded = value; }
		}
		private bool _zelleLoaded = false;
		/// <summary>
		/// Behaves like LaufzettelId, but for the Zelle reference.
		/// </summary>
		public virtual long ZelleId {
			get {
				var ret = Zelle?.Id;
				return ret ?? _zelleId;
			}
			set {
				if (_zelleId == value) {
					return;
				}
				_zelleId = value;
				OnPropertyChanged("ZelleId");
				Changed = true;
				if (_zelle != null && _zelle.Id != value) {
					Zelle = null;
					_zelleLoaded = false;
					_zelleId = value;
					OnPropertyChanged("ZelleId");
				}
			}
		}
		private long _zelleId;
		protected internal void SetZelle(TableCellBase value, bool raisePropertyChanged) {
			_zelle = value;
			if (value == null)
				_zelleId = 0;
			else
				_zelleId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Zelle");
		}

		[Browsable(false)]
		public bool DataDescLoaded {
			get { return _dataDescLoaded; }
			set { _dataDescLoaded = value; }
		}
		private bool _dataDescLoaded = false;
		/// <summary>
		/// Uses the same pairing for DataDesc; 0 means no DataDesc is linked.
		/// </summary>
		public virtual long DataDescId {
			get {
				var ret = DataDesc?.Id;
				return ret ?? _dataDescId;
			}
			set {
				if (_dataDescId == value) {
					return;
				}
				_dataDescId = value;
				OnPropertyChanged("DataDescId");
				Changed = true;
				if (_dataDesc != null && _dataDesc.Id != value) {
					DataDesc = null;
					_dataDescLoaded = false;
					_dataDescId = value;
					OnPropertyChanged("DataDescId");
				}
			}
		}
		private long _dataDescId;
		/// <summary>
		/// Like SetLaufzettel: a null value stores DataDescId 0, and the DataDesc event fires only
		/// on request.
		/// </summary>
		protected internal void SetDataDesc(LaufzettelDataDesc value, bool raisePropertyChanged) {
			_dataDesc = value;
			if (value == null)
				_dataDescId = 0;
			else
				_dataDescId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("DataDesc");
		}

		#endregion

		#region --- BaseObjectEquals ---
		public static bool BaseObjectEquals(LaufzettelCellSettings x, LaufzettelCellSettings y) {
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(LaufzettelCellSettings x, LaufzettelCellSettings y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if ((object)x == y)
				return true;
			if (x == null || y == null)
				return false;
		// Compares the ids, not the objects, so separate instances with equal Ids count as equal.
		if (!(ignoreProperty?.Invoke("LaufzettelId") ?? false)		
 && !(x.LaufzettelId == y.LaufzettelId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("ZelleId") ?? false)		
 && !(x.ZelleId == y.ZelleId)) {
				return false;
			}
		if (!(ignoreProperty?.Invoke("DataDescId") ?? false)		
 && !(x.DataDescId == y.DataDescId)) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
