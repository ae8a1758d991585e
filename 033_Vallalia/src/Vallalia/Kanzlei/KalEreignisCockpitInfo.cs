/*
 * Holds a record tied to a KalEreignisBase and optionally a DrariRia.Mandant, with a text label,
 * three Guid keys and three values named for a Vorprogramm, and reports every real change through
 * Changed and PropertyChanged. Each link lives twice, as an object reference and as a long id, and
 * the paired setters keep the two in step: assigning an object writes its Id, and assigning an id
 * the held object does not have drops that object. SetKalEreignis and SetMandant assign a link
 * without marking the record changed, and BaseObjectEquals compares records property by property
 * through the ids.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// The base definition of a Kanzlei.KalEreignisCockpitInfo object.
	/// </summary>
	[Serializable()]
	public class KalEreignisCockpitInfo : Vallalia.BaseObject {

		/// <summary>
		/// The two references are mirrored by _kalEreignisId and _mandantId further down, which
		/// keep the link when no object is held.
		/// </summary>
		private KalEreignisBase _kalEreignis;
		private DrariRia.Mandant _mandant;
		private string _bezeichnung;
		private Guid _hostProzessId;
		private Guid _hostPositionId;
		private Guid _keyElementId;
		private long _mandNrVorprogramm;
		private string _adressCodeVorprogramm;
		private long _terminIdVorprogramm;

		#region constructors
		public KalEreignisCockpitInfo(){}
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
				if (_kalEreignis != value) {
					// The field is written before KalEreignisId so the id setter finds the new
					// object already holding the matching Id and keeps it instead of dropping it.
					_kalEreignis = value;
					this.Changed = true;
					// Null stores id 0; an object with Id 12 stores 12.
					this.KalEreignisId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignis"));
				} // set
			} // set object
		} // property object

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant {
			get {
				return _mandant;
			}
			set {
				if (_mandant != value) {
					_mandant = value;
					this.Changed = true;
					this.MandantId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				} // set
			} // set object
		} // property object

		/// <summary>
		/// Value properties share one rule: only a real change stores the value, sets Changed and
		/// raises PropertyChanged; strings compare by value, so null and empty differ.
		/// </summary>
		public virtual string Bezeichnung {
			get {
				return _bezeichnung;
			}
			set {
				if (_bezeichnung != value) {
					_bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				} // set
			} // set property
		} // property Bezeichnung

		public virtual Guid HostProzessId {
			get {
				return _hostProzessId;
			}
			set {
				if (_hostProzessId != value) {
					_hostProzessId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HostProzessId"));
				} // set
			} // set property
		} // property HostProzessId

		public virtual Guid HostPositionId {
			get {
				return _hostPositionId;
			}
			set {
				if (_hostPositionId != value) {
					_hostPositionId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("HostPositionId"));
				} // set
			} // set property
		} // property HostPositionId

		public virtual Guid KeyElementId {
			get {
				return _keyElementId;
			}
			set {
				if (_keyElementId != value) {
					_keyElementId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KeyElementId"));
				} // set
			} // set property
		} // property KeyElementId

		[DisplayFormatAttribute("0.", null)]
		public virtual long MandNrVorprogramm {
			get {
				return _mandNrVorprogramm;
			}
			set {
				if (_mandNrVorprogramm != value) {
					_mandNrVorprogramm = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MandNrVorprogramm"));
				} // set
			} // set property
		} // property MandNrVorprogramm

		public virtual string AdressCodeVorprogramm {
			get {
				return _adressCodeVorprogramm;
			}
			set {
				if (_adressCodeVorprogramm != value) {
					_adressCodeVorprogramm = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AdressCodeVorprogramm"));
				} // set
			} // set property
		} // property AdressCodeVorprogramm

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

			/// <summary>
			/// Read and written only through KalEreignisLoaded, and cleared when the id setter
			/// drops a mismatching object; SetKalEreignis leaves it alone.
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
				// A held object's Id wins, so a later change of that object's Id shows here
				// although _kalEreignisId keeps the old number.
				return ((this.KalEreignis == null) ? _kalEreignisId : this.KalEreignis.Id);
			}
			set {
				if (_kalEreignisId != value) {
					_kalEreignisId = value;
					OnPropertyChanged("KalEreignisId");
					this.Changed = true;
					// Example: an object with Id 5 is held and KalEreignisId is set to 7; 7 is
					// stored, then 5 != 7 drops the object.
					if ((_kalEreignis != null) && (_kalEreignis.Id != value)) {
						// The KalEreignis setter calls back here with 0 and overwrites
						// _kalEreignisId, so 7 is written again below; the end state is no object,
						// id 7, loaded flag false.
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
			// Skips the change check, Changed and the loaded flag, and raises only KalEreignis,
			// never KalEreignisId, when asked.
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

		private bool _mandantLoaded;
		[Browsable(false)]
		public bool MandantLoaded {
			get {
				return _mandantLoaded;
			}
			set {
				_mandantLoaded = value;
			}
		} // MandantLoaded

		private long _mandantId;
		public virtual long MandantId {
			get {
				return ((this.Mandant == null) ? _mandantId : this.Mandant.Id);
			}
			set {
				if (_mandantId != value) {
					_mandantId = value;
					OnPropertyChanged("MandantId");
					this.Changed = true;
					// Same drop-and-restore path as KalEreignisId: the Mandant setter resets
					// _mandantId to 0 before the value is written back.
					if ((_mandant != null) && (_mandant.Id != value)) {
						this.Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					} // if	
				} // if	
			} // set property
		} // property MandantId

		// Setter ohne Autoload
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) {
			// Mandant twin of SetKalEreignis: no Changed, no loaded flag.
			this._mandant = value;
			if (value == null) {
				this._mandantId = 0;
			} else {
				this._mandantId = value.Id;
			} // if
			if (raisePropertyChanged) {
				this.OnPropertyChanged("Mandant");
			} // if
		} // SetMandant
		#endregion

		#region compare methods
		#region BaseObjectEquals
		public static bool BaseObjectEquals(KalEreignisCockpitInfo x, KalEreignisCockpitInfo y) {
			return BaseObjectEquals(x, y, true, null);
		} // BaseObjectEquals

		public static bool BaseObjectEquals(KalEreignisCockpitInfo x, KalEreignisCockpitInfo y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Same reference, both null included, is equal; one null is not.
			if (x == y) return true;
			if ((x == null) || (y == null)) return false;
			// Links compare by id, so different instances with equal Id match; a predicate
			// returning true for a name skips that check, e.g. name => name == "Bezeichnung" lets
			// records differing only there match.
			if (((ignoreProperty != null) && (ignoreProperty("KalEreignisId"))) || (x.KalEreignisId == y.KalEreignisId))
				if (((ignoreProperty != null) && (ignoreProperty("MandantId"))) || (x.MandantId == y.MandantId))
					if (((ignoreProperty != null) && (ignoreProperty("Bezeichnung"))) || (x.Bezeichnung == y.Bezeichnung))
						if (((ignoreProperty != null) && (ignoreProperty("HostProzessId"))) || (x.HostProzessId == y.HostProzessId))
							if (((ignoreProperty != null) && (ignoreProperty("HostPositionId"))) || (x.HostPositionId == y.HostPositionId))
								if (((ignoreProperty != null) && (ignoreProperty("KeyElementId"))) || (x.KeyElementId == y.KeyElementId))
									if (((ignoreProperty != null) && (ignoreProperty("MandNrVorprogramm"))) || (x.MandNrVorprogramm == y.MandNrVorprogramm))
										if (((ignoreProperty != null) && (ignoreProperty("AdressCodeVorprogramm"))) || (x.AdressCodeVorprogramm == y.AdressCodeVorprogramm))
											if (((ignoreProperty != null) && (ignoreProperty("TerminIdVorprogramm"))) || (x.TerminIdVorprogramm == y.TerminIdVorprogramm))
				return true;
			return false;
		} // BaseObjectEquals
		#endregion
		#endregion

	} // class KalEreignisCockpitInfo

} // namespace Vallalia.Kanzlei
