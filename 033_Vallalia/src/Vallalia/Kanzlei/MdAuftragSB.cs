/*
 * Assigns one Sachbearbeiter to one Auftrag together with a decimal StdSatz. Both references are
 * held as a loaded object and as a long id. A reference setter copies the object's Id into the id
 * property. An id setter given a number that differs from the loaded object's Id drops the object
 * and clears its Loaded flag. Public setters mark Changed and raise PropertyChanged, whereas
 * SetAuftrag and SetSachbearbeiter assign without marking Changed. Equality covers both ids and
 * StdSatz.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ComponentModel;
using Vallalia.Common;
using DrariRia;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class MdAuftragSB : BaseObject
	{
		private MdAuftragBase _auftrag;
		private SbBase _sachbearbeiter;
		private decimal _stdSatz;
		private bool _auftragLoaded;
		private long _auftragId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;

		public MdAuftragSB()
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
		public virtual SbBase Sachbearbeiter {
			get {
				return _sachbearbeiter;
			}
			set {
				// _sachbearbeiter is stored first, so the SachbearbeiterId setter sees a matching
				// Id and keeps the object; null yields 0.
				if (_sachbearbeiter != value) {
					_sachbearbeiter = value;
					Changed = true;
					SachbearbeiterId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}

		[DisplayFormat("N0")]
		public virtual decimal StdSatz {
			get {
				return _stdSatz;
			}
			set {
				// decimal compares by numeric value, so changing 80.0 to 80.00 does not mark
				// Changed.
				if (_stdSatz != value) {
					_stdSatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StdSatz"));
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
					// Example: an Auftrag with Id 4 is loaded and AuftragId is set to 8. Auftrag =
					// null drives the id to 0 through the Auftrag setter, so 8 is written back,
					// raised again, and AuftragLoaded is cleared.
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
		public bool SachbearbeiterLoaded {
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}

		public virtual long SachbearbeiterId {
			get {
				// A loaded Sachbearbeiter's Id takes precedence over the cached id.
				return (Sachbearbeiter != null) ? Sachbearbeiter.Id : _sachbearbeiterId;
			}
			set {
				if (_sachbearbeiterId != value) {
					_sachbearbeiterId = value;
					OnPropertyChanged("SachbearbeiterId");
					Changed = true;
					if ((_sachbearbeiter != null) && (_sachbearbeiter.Id != value)) {
						Sachbearbeiter = null;
						_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						OnPropertyChanged("SachbearbeiterId");
					}
				}
			}
		}

		/// <summary>
		/// Quiet assignment: no Changed flag, no mismatch handling, and SachbearbeiterLoaded is
		/// unchanged. Null stores id 0, and PropertyChanged is raised only on request.
		/// </summary>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null) {
				_sachbearbeiterId = 0;
			} else {
				_sachbearbeiterId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Sachbearbeiter");
			}
		}
		public static bool BaseObjectEquals(MdAuftragSB x, MdAuftragSB y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares both ids through their getters, plus StdSatz by decimal value, so 50.0 and
		/// 50.00 match. Any property accepted by ignoreProperty is skipped.
		/// </summary>
		public static bool BaseObjectEquals(MdAuftragSB x, MdAuftragSB y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
				&& (((ignoreProperty != null) && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
				&& (((ignoreProperty != null) && ignoreProperty("StdSatz")) || (x.StdSatz == y.StdSatz)))
			{
				return true;
			}
			return false;
		}
	}
}
