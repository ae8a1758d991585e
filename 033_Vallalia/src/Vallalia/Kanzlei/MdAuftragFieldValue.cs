/*
 * Stores one string value Wert for one field definition Feld inside one Auftrag. Auftrag and Feld
 * are each held as a loaded object and as a long id. A reference setter writes the object's Id
 * into AuftragId or FeldId. An id setter that disagrees with the loaded object drops that object
 * and clears the matching Loaded flag. Public setters mark Changed and raise PropertyChanged,
 * while SetAuftrag and SetFeld assign quietly. BaseObjectEquals compares both ids and Wert.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class MdAuftragFieldValue : BaseObject
	{
		private MdAuftragBase _auftrag;
		private AuftragFieldDefBase _feld;
		private string _wert;
		private bool _auftragLoaded;
		private long _auftragId;
		private bool _feldLoaded;
		private long _feldId;

		public MdAuftragFieldValue()
		{
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual MdAuftragBase Auftrag {
			get {
				return _auftrag;
			}
			set {
				if (_auftrag != value) {
					_auftrag = value;
					Changed = true;
					AuftragId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual AuftragFieldDefBase Feld {
			get {
				return _feld;
			}
			set {
				// _feld is stored before FeldId is set, so the id setter sees a matching Id and
				// keeps the new object; null drops FeldId to 0.
				if (_feld != value) {
					_feld = value;
					Changed = true;
					FeldId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Feld"));
				}
			}
		}

		[Required(true)]
		public virtual string Wert {
			get {
				return _wert;
			}
			set {
				// Strings compare by value, so assigning an equal string leaves Changed untouched.
				if (_wert != value) {
					_wert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
				}
			}
		}

		[Browsable(false)]
		public bool AuftragLoaded {
			get { return _auftragLoaded; }
			set { _auftragLoaded = value; }
		}

		public virtual long AuftragId {
			get {
				return (Auftrag != null) ? Auftrag.Id : _auftragId;
			}
			set {
				if (_auftragId != value) {
					_auftragId = value;
					OnPropertyChanged("AuftragId");
					Changed = true;
					// Example: an Auftrag with Id 3 is loaded and AuftragId is set to 9. Auftrag =
					// null makes its setter reset the id to 0, so 9 is stored again and raised a
					// second time. AuftragLoaded goes false because no object backs the id now.
					if ((_auftrag != null) && (_auftrag.Id != value)) {
						Auftrag = null;
						_auftragLoaded = false;
						_auftragId = value;
						OnPropertyChanged("AuftragId");
					}
				}
			}
		}

		protected internal void SetAuftrag(MdAuftragBase value, bool raisePropertyChanged)
		{
			_auftrag = value;
			if (value == null) {
				_auftragId = 0;
			} else {
				_auftragId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Auftrag");
			}
		}

		[Browsable(false)]
		public bool FeldLoaded {
			get { return _feldLoaded; }
			set { _feldLoaded = value; }
		}

		public virtual long FeldId {
			get {
				return (Feld != null) ? Feld.Id : _feldId;
			}
			set {
				if (_feldId != value) {
					_feldId = value;
					OnPropertyChanged("FeldId");
					Changed = true;
					if ((_feld != null) && (_feld.Id != value)) {
						Feld = null;
						_feldLoaded = false;
						_feldId = value;
						OnPropertyChanged("FeldId");
					}
				}
			}
		}

		/// <summary>
		/// Sets Feld and its id without marking Changed, without the id-mismatch handling and
		/// without touching FeldLoaded. Null stores id 0, and PropertyChanged follows only on
		/// request.
		/// </summary>
		protected internal void SetFeld(AuftragFieldDefBase value, bool raisePropertyChanged)
		{
			_feld = value;
			if (value == null) {
				_feldId = 0;
			} else {
				_feldId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Feld");
			}
		}
		public static bool BaseObjectEquals(MdAuftragFieldValue x, MdAuftragFieldValue y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Ids go through their getters, so a loaded Feld and a bare FeldId with the same number
		/// match. Each property that ignoreProperty accepts counts as equal, and Wert uses string
		/// value equality.
		/// </summary>
		public static bool BaseObjectEquals(MdAuftragFieldValue x, MdAuftragFieldValue y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(x, y)) {
				return true;
			}
			if ((x ==null) || (y == null)) {
				return false;
			}
			// all properties
			if ((((ignoreProperty != null) && ignoreProperty("AuftragId")) || (x.AuftragId == y.AuftragId))
				&& (((ignoreProperty != null) && ignoreProperty("FeldId")) || (x.FeldId == y.FeldId))
				&& (((ignoreProperty != null) && ignoreProperty("Wert")) || (x.Wert == y.Wert)))
			{
				return true;
			}
			return false;
		}
	}
}
