/*
 * Links one Auftrag to one LeaTypBase entry named Lea, with no data of its own. Each side is held
 * as a loaded object and as a long id. Setting the object copies its Id, and setting a different
 * id while an object is loaded drops the object and resets its Loaded flag. Public setters mark
 * Changed and raise PropertyChanged, while SetAuftrag and SetLea assign without marking Changed.
 * Two links are equal when both ids match.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class MdAuftragLea : BaseObject
	{
		private MdAuftragBase _auftrag;
		private LeaTypBase _lea;
		private bool _auftragLoaded;
		private long _auftragId;
		private bool _leaLoaded;
		private long _leaId;

		public MdAuftragLea()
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
		public virtual LeaTypBase Lea {
			get {
				return _lea;
			}
			set {
				// Assigning _lea before LeaId lets the id setter find a matching Id, so the object
				// is kept. For example, a Lea with Id 12 sets _leaId to 12.
				if (_lea != value) {
					_lea = value;
					Changed = true;
					LeaId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Lea"));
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
					if ((_auftrag != null) && (_auftrag.Id != value)) {
						Auftrag = null;
						_auftragLoaded = false;
						_auftragId = value;
						OnPropertyChanged("AuftragId");
					}
				}
			}
		}

		/// <summary>
		/// Quiet assignment for Auftrag: no Changed flag, no mismatch check, and AuftragLoaded is
		/// left untouched. Null gives id 0.
		/// </summary>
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
		public bool LeaLoaded {
			get { return _leaLoaded; }
			set { _leaLoaded = value; }
		}

		public virtual long LeaId {
			get {
				// The loaded Lea's Id comes first; _leaId is used only when nothing is loaded.
				return (Lea != null) ? Lea.Id : _leaId;
			}
			set {
				if (_leaId != value) {
					_leaId = value;
					OnPropertyChanged("LeaId");
					Changed = true;
					// The loaded Lea has another Id. Lea = null calls the Lea setter, which sets
					// the id to 0, so the requested value is written back and raised again.
					if ((_lea != null) && (_lea.Id != value)) {
						Lea = null;
						_leaLoaded = false;
						_leaId = value;
						OnPropertyChanged("LeaId");
					}
				}
			}
		}

		protected internal void SetLea(LeaTypBase value, bool raisePropertyChanged)
		{
			_lea = value;
			if (value == null) {
				_leaId = 0;
			} else {
				_leaId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Lea");
			}
		}
		public static bool BaseObjectEquals(MdAuftragLea x, MdAuftragLea y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Only AuftragId and LeaId are compared, and each can be skipped through ignoreProperty.
		/// </summary>
		public static bool BaseObjectEquals(MdAuftragLea x, MdAuftragLea y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
				&& (((ignoreProperty != null) && ignoreProperty("LeaId")) || (x.LeaId == y.LeaId)))
			{
				return true;
			}
			return false;
		}
	}
}
