/*
 * Stores one change-tracked log record: a required action value, a required Sachbearbeiter and
 * Mandant reference, a message text and five long counters. Edits set the inherited Changed flag
 * and raise PropertyChanged. The two references are each held as an object plus a long id, with
 * the same rules as other records of this kind. The reference setter writes the object and then
 * its Id. The Id setter drops an object whose Id no longer matches, and SetX fills both halves
 * without marking a change. BaseObjectEquals compares two records by value, using ids for the
 * references.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;

namespace DrariRia {
	[Serializable]
	public class ImportExportLog : BaseObject {
		/// <summary>
		/// The object fields below pair with _sachbearbeiterId and _mandantId. An id of 0 means no
		/// reference, and the Loaded flags are only reset here, never set.
		/// </summary>
		private ImportExportAction _action;
		private SbBase _sachbearbeiter;
		private Mandant _mandant;
		private string _message;
		private long _countData;
		private long _oldNummer;
		private long _newNummer;
		private long _oldKundennummer;
		private long _newKundennummer;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
		private bool _mandantLoaded;
		private long _mandantId;

		public ImportExportLog() {
		}

		[Required(true)]
		public virtual ImportExportAction Action {
			get {
				return _action; 
			}
			set {
				// ImportExportAction is compared with !=, so reassigning the current action raises
				// no event.
				if (_action != value) {
					_action = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Action"));
				}
			}
		}

		/// <summary>
		/// Sachbearbeiter is marked Required but, unlike Mandant, has no OnReferredDeleted tag.
		/// </summary>
		[Required(true)]
		[DefaultValue((string)null)]
		public virtual SbBase Sachbearbeiter {
			get {
				return _sachbearbeiter; 
			}
			set {
				if (!ReferenceEquals(_sachbearbeiter, value)) {
					_sachbearbeiter = value;
					Changed = true;
					// The object field is set first, so the SachbearbeiterId setter sees a
					// matching Id and keeps the new reference instead of clearing it.
					SachbearbeiterId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}

		[Required(true)]
		[DefaultValue((string)null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Mandant Mandant {
			get {
				return _mandant; 
			}
			set {
				if (!ReferenceEquals(_mandant, value)) {
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		public virtual string Message {
			get {
				return _message; 
			}
			set {
				if (_message != value) {
					_message = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Message"));
				}
			}
		}

		/// <summary>
		/// DisplayFormat is passed through to the display layer unchanged. CountData and the four
		/// number fields below are plain values with no link to any reference.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual long CountData {
			get {
				return _countData; 
			}
			set {
				if (_countData != value) {
					_countData = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CountData"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long OldNummer {
			get {
				return _oldNummer; 
			}
			set {
				if (_oldNummer != value) {
					_oldNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OldNummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long NewNummer {
			get {
				return _newNummer; 
			}
			set {
				if (_newNummer != value) {
					_newNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NewNummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long OldKundennummer {
			get {
				return _oldKundennummer; 
			}
			set {
				if (_oldKundennummer != value) {
					_oldKundennummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OldKundennummer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long NewKundennummer {
			get {
				return _newKundennummer; 
			}
			set {
				if (_newKundennummer != value) {
					_newKundennummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("NewKundennummer"));
				}
			}
		}


		[Browsable(false)]
		public bool SachbearbeiterLoaded {
			get {
				return _sachbearbeiterLoaded; 
			}
			set {
				 _sachbearbeiterLoaded = value;
			}
		}

		/// <summary>
		/// Returns Sachbearbeiter.Id while an object is held. Setting a different id drops the
		/// object, resets SachbearbeiterLoaded and then restores the new id, which clearing the
		/// reference had set to 0.
		/// </summary>
		public virtual long SachbearbeiterId {
			get {
				return ((Sachbearbeiter == null) ? _sachbearbeiterId:Sachbearbeiter.Id); 
			}
			set {
 				if (_sachbearbeiterId == value) {
					return;
				}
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

		/// <summary>
		/// Fills both halves of the pair without setting Changed or touching SachbearbeiterLoaded;
		/// the event fires only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged) {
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
		
		[Browsable(false)]
		public bool MandantLoaded {
			get {
				return _mandantLoaded; 
			}
			set {
				 _mandantLoaded = value;
			}
		}

		/// <summary>
		/// Same as SachbearbeiterId. For example, with Mandant Id 3 held, setting MandantId to 9
		/// ends with Mandant null, MandantLoaded false and MandantId 9.
		/// </summary>
		public virtual long MandantId {
			get {
				return ((Mandant == null) ? _mandantId:Mandant.Id); 
			}
			set {
 				if (_mandantId == value) {
					return;
				}
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				if ((_mandant != null) && (_mandant.Id != value)) {
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
			_mandant = value;
			if (value == null) {
				_mandantId = 0;
			} else {
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Mandant");
			}
		}

		/// <summary>
		/// Shortcut with treatNullAndEmptyArrayAsEqual set to true and no property ignored.
		/// </summary>
		public static bool BaseObjectEquals( ImportExportLog x, ImportExportLog y) {
			return BaseObjectEquals(x,y,true,null);
		}

		/// <summary>
		/// Same instance gives true and a single null gives false. Otherwise all nine values must
		/// match, each unless ignoreProperty names it, with references compared by id and Message
		/// by content.
		/// </summary>
		public static bool BaseObjectEquals(ImportExportLog x, ImportExportLog y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(ReferenceEquals(x,y)) {
				return true;
			}
			if((x==null)||(y==null)) {
				return false;
			}
			if((((ignoreProperty!=null)&&ignoreProperty("Action"))||((x.Action==y.Action)))&&(((ignoreProperty!=null)&&ignoreProperty("SachbearbeiterId"))||((x.SachbearbeiterId==y.SachbearbeiterId)))&&(((ignoreProperty!=null)&&ignoreProperty("MandantId"))||((x.MandantId==y.MandantId)))&&(((ignoreProperty!=null)&&ignoreProperty("Message"))||((x.Message==y.Message)))&&(((ignoreProperty!=null)&&ignoreProperty("CountData"))||((x.CountData==y.CountData)))&&(((ignoreProperty!=null)&&ignoreProperty("OldNummer"))||((x.OldNummer==y.OldNummer)))&&(((ignoreProperty!=null)&&ignoreProperty("NewNummer"))||((x.NewNummer==y.NewNummer)))&&(((ignoreProperty!=null)&&ignoreProperty("OldKundennummer"))||((x.OldKundennummer==y.OldKundennummer)))&&(((ignoreProperty!=null)&&ignoreProperty("NewKundennummer"))||((x.NewKundennummer==y.NewKundennummer)))) {
				return true;
			}
			return false;
		}
	}
}
