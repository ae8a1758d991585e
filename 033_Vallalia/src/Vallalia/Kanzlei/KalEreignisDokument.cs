/*
 * Links a DokBase to a KalEreignisBase and carries a number named VorprogrammId, reporting each
 * real change through Changed and PropertyChanged. Both links are kept as an object reference plus
 * a long id, held in step by the paired setters: setting the object writes its Id, and setting an
 * id the held object lacks drops the object. SetDokument and SetKalEreignis assign links quietly,
 * and BaseObjectEquals compares two instances through the ids and VorprogrammId.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// The base definition of a Kanzlei.KalEreignisDokument object.
	/// </summary>
	[Serializable()]
	public class KalEreignisDokument : Vallalia.BaseObject {

		private DokBase _dokument;
		private long _vorprogrammId;
		private KalEreignisBase _kalEreignis;

		#region constructors
		public KalEreignisDokument(){}
		#endregion

		#region public methods
		[FullDisplayNameAttribute("Kalender Ereignis")]
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase Dokument {
			get {
				return _dokument;
			}
			set {
				if (_dokument != value) {
					// Stored before DokumentId so the id setter sees a matching Id and keeps the
					// new object; null sets DokumentId to 0.
					_dokument = value;
					this.Changed = true;
					this.DokumentId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				} // set
			} // set object
		} // property object

		[DisplayFormatAttribute("0.", null)]
		public virtual long VorprogrammId {
			get {
				return _vorprogrammId;
			}
			set {
				// Plain value with no tie to either object; only a real change sets Changed and
				// notifies.
				if (_vorprogrammId != value) {
					_vorprogrammId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VorprogrammId"));
				} // set
			} // set property
		} // property VorprogrammId

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual KalEreignisBase KalEreignis {
			get {
				return _kalEreignis;
			}
			set {
				if (_kalEreignis != value) {
					_kalEreignis = value;
					this.Changed = true;
					this.KalEreignisId = ((value == null) ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignis"));
				} // set
			} // set object
		} // property object

			/// <summary>
			/// Changed only through DokumentLoaded or when DokumentId drops a mismatching document.
			/// </summary>
			private bool _dokumentLoaded;
		[Browsable(false)]
		public bool DokumentLoaded {
			get {
				return _dokumentLoaded;
			}
			set {
				_dokumentLoaded = value;
			}
		} // DokumentLoaded

		private long _dokumentId;
		public virtual long DokumentId {
			get {
				// Returns the held document's Id when there is one, else the stored id.
				return ((this.Dokument == null) ? _dokumentId : this.Dokument.Id);
			}
			set {
				if (_dokumentId != value) {
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					this.Changed = true;
					// Example: a document with Id 3 is held and DokumentId is set to 9; setting
					// Dokument to null calls back with 0, so 9 is written again, leaving no
					// document, id 9 and the flag false.
					if ((_dokument != null) && (_dokument.Id != value)) {
						this.Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					} // if	
				} // if	
			} // set property
		} // property DokumentId

		// Setter ohne Autoload
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged) {
			// Bypasses the change check and Changed, leaves DokumentLoaded alone, and raises only
			// Dokument when asked.
			this._dokument = value;
			if (value == null) {
				this._dokumentId = 0;
			} else {
				this._dokumentId = value.Id;
			} // if
			if (raisePropertyChanged) {
				this.OnPropertyChanged("Dokument");
			} // if
		} // SetDokument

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
				return ((this.KalEreignis == null) ? _kalEreignisId : this.KalEreignis.Id);
			}
			set {
				if (_kalEreignisId != value) {
					_kalEreignisId = value;
					OnPropertyChanged("KalEreignisId");
					this.Changed = true;
					// Same drop-and-restore handling as DokumentId, applied to the KalEreignis
					// link.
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
			// Quiet assignment like SetDokument; null gives id 0.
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
		public static bool BaseObjectEquals(KalEreignisDokument x, KalEreignisDokument y) {
			return BaseObjectEquals(x, y, true, null);
		} // BaseObjectEquals

		public static bool BaseObjectEquals(KalEreignisDokument x, KalEreignisDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Identical references, both null included, are equal; exactly one null is not.
			if (x == y) return true;
			if ((x == null) || (y == null)) return false;
			// Checks DokumentId, VorprogrammId and KalEreignisId in that order, each skipped when
			// ignoreProperty returns true for its name; the link objects themselves, Changed and
			// the loaded flags are not compared.
			if (((ignoreProperty != null) && (ignoreProperty("DokumentId"))) || (x.DokumentId == y.DokumentId))
				if (((ignoreProperty != null) && (ignoreProperty("VorprogrammId"))) || (x.VorprogrammId == y.VorprogrammId))
					if (((ignoreProperty != null) && (ignoreProperty("KalEreignisId"))) || (x.KalEreignisId == y.KalEreignisId))
				return true;
			return false;
		} // BaseObjectEquals
		#endregion
		#endregion

	} // class KalEreignisDokument

} // namespace Vallalia.Kanzlei
