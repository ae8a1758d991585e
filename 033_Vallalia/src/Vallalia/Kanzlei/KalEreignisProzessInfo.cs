/*
 * Attaches to a KalEreignisBase a set of values: a TerminIdVorprogramm number, five further long
 * values and four strings whose names start with P. Every setter stores only real changes, sets
 * Changed and raises PropertyChanged. The KalEreignis link is held both as an object and as
 * KalEreignisId, kept in step by the paired setters, with SetKalEreignis as a quiet assignment
 * path. BaseObjectEquals compares two instances through KalEreignisId and all value properties.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// The base definition of a Kanzlei.KalEreignisProzessInfo object.
	/// </summary>
	[Serializable()]
	public class KalEreignisProzessInfo : Vallalia.BaseObject {

		/// <summary>
		/// Only _kalEreignis is a reference; its id lives in _kalEreignisId below, and every other
		/// field is a plain value with its own property.
		/// </summary>
		private KalEreignisBase _kalEreignis;
		private long _terminIdVorprogramm;
		private long _pBereichsNr;
		private long _pProcessTyp;
		private string _pProzBeschreibung;
		private string _pVZR;
		private string _pAdressCode;
		private string _pAuftragsCode;
		private long _pMandantNr;
		private long _pPosID;
		private long _pProcessID;

		#region constructors
		public KalEreignisProzessInfo(){}
		#endregion

		#region public methods
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual KalEreignisBase KalEreignis {
			get {
				return _kalEreignis;
			}
			set {
				// Reference comparison; the field is assigned before KalEreignisId so the id
				// setter finds the new object's matching Id and keeps it.
				if (_kalEreignis != value) {
					_kalEreignis = value;
					this.Changed = true;
					// Example: an event with Id 40 makes KalEreignisId 40; null makes it 0.
					this.KalEreignisId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignis"));
				} // set
			} // set object
		} // property object

		/// <summary>
		/// Numeric values compare exactly; 0 is both the default and a storable value, so an unset
		/// number and a stored 0 look the same.
		/// </summary>
		[DisplayFormatAttribute("0.", null)]
		public virtual long TerminIdVorprogramm {
			get {
				return _terminIdVorprogramm;
			}
			set {
				if (_terminIdVorprogramm != value) {
					_terminIdVorprogramm = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TerminIdVorprogramm"));
				} // set
			} // set property
		} // property TerminIdVorprogramm

		[DisplayFormatAttribute("0.", null)]
		public virtual long PBereichsNr {
			get {
				return _pBereichsNr;
			}
			set {
				if (_pBereichsNr != value) {
					_pBereichsNr = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PBereichsNr"));
				} // set
			} // set property
		} // property PBereichsNr

		[DisplayFormatAttribute("0.", null)]
		public virtual long PProcessTyp {
			get {
				return _pProcessTyp;
			}
			set {
				if (_pProcessTyp != value) {
					_pProcessTyp = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PProcessTyp"));
				} // set
			} // set property
		} // property PProcessTyp

		/// <summary>
		/// String properties compare with ==, which is ordinal by value, so switching between null
		/// and an empty string counts as a change.
		/// </summary>
		public virtual string PProzBeschreibung {
			get {
				return _pProzBeschreibung;
			}
			set {
				if (_pProzBeschreibung != value) {
					_pProzBeschreibung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PProzBeschreibung"));
				} // set
			} // set property
		} // property PProzBeschreibung

		public virtual string PVZR {
			get {
				return _pVZR;
			}
			set {
				if (_pVZR != value) {
					_pVZR = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PVZR"));
				} // set
			} // set property
		} // property PVZR

		public virtual string PAdressCode {
			get {
				return _pAdressCode;
			}
			set {
				if (_pAdressCode != value) {
					_pAdressCode = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PAdressCode"));
				} // set
			} // set property
		} // property PAdressCode

		public virtual string PAuftragsCode {
			get {
				return _pAuftragsCode;
			}
			set {
				if (_pAuftragsCode != value) {
					_pAuftragsCode = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PAuftragsCode"));
				} // set
			} // set property
		} // property PAuftragsCode

		[DisplayFormatAttribute("0.", null)]
		public virtual long PMandantNr {
			get {
				return _pMandantNr;
			}
			set {
				if (_pMandantNr != value) {
					_pMandantNr = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PMandantNr"));
				} // set
			} // set property
		} // property PMandantNr

		[DisplayFormatAttribute("0.", null)]
		public virtual long PPosID {
			get {
				return _pPosID;
			}
			set {
				if (_pPosID != value) {
					_pPosID = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PPosID"));
				} // set
			} // set property
		} // property PPosID

		[DisplayFormatAttribute("0.", null)]
		public virtual long PProcessID {
			get {
				return _pProcessID;
			}
			set {
				if (_pProcessID != value) {
					_pProcessID = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PProcessID"));
				} // set
			} // set property
		} // property PProcessID

			/// <summary>
			/// Only KalEreignisLoaded and the drop path in the KalEreignisId setter change this
			/// flag.
			/// </summary>
			private bool _kalEreignisLoaded;
		[Browsable(false)]
		public bool KalEreignisLoaded {
			get {
				return _kalEreignisLoaded;
			}
			set {
				_kalEreignisLoaded = value;
			}
		} // KalEreignisLoaded

		private long _kalEreignisId;
		public virtual long KalEreignisId {
			get {
				// Prefers the held object's Id, falling back to the stored id when only the id is
				// known.
				return ((this.KalEreignis == null) ? _kalEreignisId : this.KalEreignis.Id);
			}
			set {
				if (_kalEreignisId != value) {
					_kalEreignisId = value;
					OnPropertyChanged("KalEreignisId");
					this.Changed = true;
					// Example: an event with Id 40 is held and KalEreignisId is set to 41; the
					// mismatch drops the event, the KalEreignis setter calls back with 0, and 41
					// is written again, ending with no event, id 41, flag false and three
					// KalEreignisId notifications.
					if ((_kalEreignis != null) && (_kalEreignis.Id != value)) {
						this.KalEreignis = null;
						_kalEreignisLoaded = false;
						_kalEreignisId = value;
						OnPropertyChanged("KalEreignisId");
					} // if	
				} // if	
			} // set property
		} // property KalEreignisId

		// Setter ohne Autoload
		protected internal void SetKalEreignis(KalEreignisBase value, bool raisePropertyChanged) {
			// Quiet path: no change check, no Changed, loaded flag untouched, and only the
			// KalEreignis notification when raisePropertyChanged is true.
			this._kalEreignis = value;
			if (value == null) {
				this._kalEreignisId = 0;
			} else {
				this._kalEreignisId = value.Id;
			} // if
			if (raisePropertyChanged) {
				this.OnPropertyChanged("KalEreignis");
			} // if
		} // SetKalEreignis
		#endregion

		#region compare methods
		#region BaseObjectEquals
		public static bool BaseObjectEquals(KalEreignisProzessInfo x, KalEreignisProzessInfo y) {
			// Compares every property, ignoring none.
			return BaseObjectEquals(x, y, true, null);
		} // BaseObjectEquals

		public static bool BaseObjectEquals(KalEreignisProzessInfo x, KalEreignisProzessInfo y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Same reference, including both null, is equal; one null alone is not.
			if (x == y) return true;
			if ((x == null) || (y == null)) return false;
			// Properties are checked in a fixed order starting with KalEreignisId, and the first
			// mismatch ends the chain, so ignoreProperty is asked only about names up to that
			// point; returning true for a name skips its comparison.
			if (((ignoreProperty != null) && (ignoreProperty("KalEreignisId"))) || (x.KalEreignisId == y.KalEreignisId))
				if (((ignoreProperty != null) && (ignoreProperty("TerminIdVorprogramm"))) || (x.TerminIdVorprogramm == y.TerminIdVorprogramm))
					if (((ignoreProperty != null) && (ignoreProperty("PBereichsNr"))) || (x.PBereichsNr == y.PBereichsNr))
						if (((ignoreProperty != null) && (ignoreProperty("PProcessTyp"))) || (x.PProcessTyp == y.PProcessTyp))
							if (((ignoreProperty != null) && (ignoreProperty("PProzBeschreibung"))) || (x.PProzBeschreibung == y.PProzBeschreibung))
								if (((ignoreProperty != null) && (ignoreProperty("PVZR"))) || (x.PVZR == y.PVZR))
									if (((ignoreProperty != null) && (ignoreProperty("PAdressCode"))) || (x.PAdressCode == y.PAdressCode))
										if (((ignoreProperty != null) && (ignoreProperty("PAuftragsCode"))) || (x.PAuftragsCode == y.PAuftragsCode))
											if (((ignoreProperty != null) && (ignoreProperty("PMandantNr"))) || (x.PMandantNr == y.PMandantNr))
												if (((ignoreProperty != null) && (ignoreProperty("PPosID"))) || (x.PPosID == y.PPosID))
													if (((ignoreProperty != null) && (ignoreProperty("PProcessID"))) || (x.PProcessID == y.PProcessID))
				return true;
			// Reached on the first differing property that was not ignored.
			return false;
		} // BaseObjectEquals
		#endregion
		#endregion

	} // class KalEreignisProzessInfo

} // namespace Vallalia.Kanzlei
