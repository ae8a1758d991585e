/*
 * Holds one change-tracked record of text fields, start and end times, flags, enumeration values
 * and numeric bookkeeping fields, plus one reference to a KalTerminart mirrored by a long
 * TerminartId. Each value and reference setter stores a new value only when it differs from the
 * old one, then sets Changed and raises a notification carrying the property name. Assigning
 * Terminart writes its Id into TerminartId. Assigning a TerminartId that differs from the attached
 * object's Id drops the object but keeps the new id. BaseObjectEquals compares two records over
 * every value property and TerminartId.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia;
using Vallalia.ComponentModel;
#pragma warning disable 0162

namespace Vallalia.Kanzlei{
	[Serializable]
	public class KalEreignisBase : Vallalia.BaseObject	{

		
		/// <summary>
		/// Backing fields start at their type defaults: strings null, DateTimes DateTime.MinValue,
		/// numbers 0 and enumerations their zero value.
		/// </summary>
		private int _vorprogrammId;
		private KalEreignisBaseTyp _ereignisBaseTyp;
		private string _beschreibung;
		private string _betreff;
		private System.DateTime _beginn;
		private bool _allDay;
		private KalPrioritaet _prio;
		private bool _privat;
		private KalBusyStatus _busyStatus;
		/// <summary>
		/// Loaded related object; it may be null while _terminartId still holds an id.
		/// </summary>
		private KalTerminart _terminart;
		private bool _reserviert;
		private KalEreignisStatus _status;
		private bool _blockiert;
		private System.DateTime _ende;
		private string _iCalenderUid;
		private decimal _erledigtProzent;
		private System.DateTime _geaendertAmVorprogramm;
		private System.DateTime _erstelltAmVorprogramm;
		private short _quellprogrammId;
		private string _quellprogrammURL;

		public KalEreignisBase()	{
		}

	[DisplayFormat("0.")]
		public virtual  int VorprogrammId {
			get {
				return _vorprogrammId;
			}
	
			set {
				if(this._vorprogrammId != value) {
					this._vorprogrammId = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("VorprogrammId"));
				}
			}
		}

	
		public virtual  KalEreignisBaseTyp EreignisBaseTyp {
			get {
				return _ereignisBaseTyp;
			}
	
			set {
				if(this._ereignisBaseTyp != value) {
					this._ereignisBaseTyp = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("EreignisBaseTyp"));
				}
			}
		}

	
		public virtual  string Beschreibung {
			get {
				return _beschreibung;
			}
	
			set {
				// String != compares content ordinally. Replacing null with an empty string counts
				// as a change, but assigning an equal string from another instance does not.
				if(this._beschreibung != value) {
					this._beschreibung = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

	
		public virtual  string Betreff {
			get {
				return _betreff;
			}
	
			set {
				if(this._betreff != value) {
					this._betreff = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Betreff"));
				}
			}
		}

	
		/// <summary>
		/// Required(true) marks Beginn for code that reads the attribute. The setter itself accepts
		/// DateTime.MinValue like any other value.
		/// </summary>
		[Required(true)]
		public virtual  System.DateTime Beginn {
			get {
				return _beginn;
			}
	
			set {
				if(this._beginn != value) {
					this._beginn = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
				}
			}
		}

	
	[TypeConverter(typeof(JaNeinConverter))]
		public virtual  bool AllDay {
			get {
				return _allDay;
			}
	
			set {
				if(this._allDay != value) {
					this._allDay = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("AllDay"));
				}
			}
		}

	
		public virtual  KalPrioritaet Prio {
			get {
				return _prio;
			}
	
			set {
				if(this._prio != value) {
					this._prio = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Prio"));
				}
			}
		}

	
	[TypeConverter(typeof(JaNeinConverter))]
		public virtual  bool Privat {
			get {
				return _privat;
			}
	
			set {
				if(this._privat != value) {
					this._privat = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Privat"));
				}
			}
		}

	
		public virtual  KalBusyStatus BusyStatus {
			get {
				return _busyStatus;
			}
	
			set {
				if(this._busyStatus != value) {
					this._busyStatus = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("BusyStatus"));
				}
			}
		}

	/// <summary>
	/// Unlike the Cascade references in the other records, Terminart is declared with
	/// DeleteReferrerAction.SetNull.
	/// </summary>
	[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual  KalTerminart Terminart {
			get {
				return _terminart;
			}
			set {
				if(ReferenceEquals(this._terminart, value) == false) {
					this._terminart = value;
					this.Changed = true; 
					// Null writes 0 into TerminartId and a non-null object writes its Id. Because
					// _terminart already holds value, the TerminartId setter does not clear it
					// again here.
					this.TerminartId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Terminart"));
				}
			}
		}
		/// <summary>
		/// Sets object and id together without touching Changed or raising TerminartId. Only the
		/// Terminart notification is optional.
		/// </summary>
		protected internal void SetTerminart(KalTerminart value, bool raisePropertyChanged) {
			this._terminart = value;
			if (value == null) {
				this._terminartId = 0;
			} else {
				this._terminartId = value.Id;
			}
			if(raisePropertyChanged) {
				OnPropertyChanged("Terminart");
			}
		}

	[TypeConverter(typeof(JaNeinConverter))]
		public virtual  bool Reserviert {
			get {
				return _reserviert;
			}
	
			set {
				if(this._reserviert != value) {
					this._reserviert = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Reserviert"));
				}
			}
		}

	
		public virtual  KalEreignisStatus Status {
			get {
				return _status;
			}
	
			set {
				if(this._status != value) {
					this._status = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}

	
	[TypeConverter(typeof(JaNeinConverter))]
		public virtual  bool Blockiert {
			get {
				return _blockiert;
			}
	
			set {
				if(this._blockiert != value) {
					this._blockiert = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Blockiert"));
				}
			}
		}

	
		public virtual  System.DateTime Ende {
			get {
				return _ende;
			}
	
			// Ende is compared only with its own previous value; nothing here checks it against
			// Beginn or AllDay.
			set {
				if(this._ende != value) {
					this._ende = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
				}
			}
		}

	
		public virtual  string ICalenderUid {
			get {
				return _iCalenderUid;
			}
	
			set {
				if(this._iCalenderUid != value) {
					this._iCalenderUid = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("ICalenderUid"));
				}
			}
		}

	[DisplayFormat("0.00")]
		public virtual  decimal ErledigtProzent {
			get {
				return _erledigtProzent;
			}
	
			set {
				// Decimal equality ignores scale. With 12.5 stored, assigning 12.50 counts as
				// equal, so the old value and its scale stay and no change is reported.
				if(this._erledigtProzent != value) {
					this._erledigtProzent = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("ErledigtProzent"));
				}
			}
		}

	
		public virtual  System.DateTime GeaendertAmVorprogramm {
			get {
				return _geaendertAmVorprogramm;
			}
	
			set {
				if(this._geaendertAmVorprogramm != value) {
					this._geaendertAmVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("GeaendertAmVorprogramm"));
				}
			}
		}

	
		public virtual  System.DateTime ErstelltAmVorprogramm {
			get {
				return _erstelltAmVorprogramm;
			}
	
			set {
				if(this._erstelltAmVorprogramm != value) {
					this._erstelltAmVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("ErstelltAmVorprogramm"));
				}
			}
		}

	[DisplayFormat("0.")]
		public virtual  short QuellprogrammId {
			get {
				return _quellprogrammId;
			}
	
			set {
				if(this._quellprogrammId != value) {
					this._quellprogrammId = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("QuellprogrammId"));
				}
			}
		}

	
		public virtual  string QuellprogrammURL {
			get {
				return _quellprogrammURL;
			}
	
			set {
				if(this._quellprogrammURL != value) {
					this._quellprogrammURL = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("QuellprogrammURL"));
				}
			}
		}
		/// <summary>
		/// Only its own setter writes this flag, and the TerminartId mismatch branch clears it;
		/// nothing in this class sets it to true.
		/// </summary>
		private bool _terminartLoaded;
		private long _terminartId;
	[System.ComponentModel.Browsable(false)]
		public bool TerminartLoaded{
			get { return this._terminartLoaded; }
			set { this._terminartLoaded = value; }
		}
		public virtual long TerminartId
		{
			get
			{
				// The attached object's Id takes priority. The stored id is returned only while
				// Terminart is null, for example 0 after Terminart was assigned null.
				var terminart = this.Terminart;
				if (terminart != null)
				{
					return terminart.Id;
				}
				return _terminartId;
			}
			set
			{
				// The comparison is with the stored field, and an equal value exits before any
				// notification or Changed flag.
				if(this._terminartId == value) { return; }
				
				this._terminartId = value;
				OnPropertyChanged("TerminartId");
				this.Changed = true; 
				// With an attached type of Id 3 and value 4, the field becomes 4. Terminart = null
				// re-enters this setter with 0 and zeroes the field, so the flag is reset and 4 is
				// written back and reported again.
				if(this._terminart != null && this._terminart.Id != value)
				{
					Terminart = null;
					this._terminartLoaded = false;
					this._terminartId = value;
					OnPropertyChanged("TerminartId");
				}
			}
		}
				
		/// <summary>
		/// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate.
		/// </summary>
		public static bool BaseObjectEquals(KalEreignisBase x, KalEreignisBase y) {
			return BaseObjectEquals(x, y, true);
		}


		public static bool BaseObjectEquals(KalEreignisBase x, KalEreignisBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// The same instance, or both null, gives true; exactly one null gives false.
			if(object.ReferenceEquals(x, y)) {
				return true;
			}
			if(x == null || y == null) {
				return false;
			}		
			// Strings are compared by content and DateTimes by ticks. ErledigtProzent is compared
			// by numeric value, so 1.0 equals 1.00. Terminart counts only through TerminartId, so
			// records referring to different objects with the same Id are equal.
			return false
				|| ((ignoreProperty != null && ignoreProperty("VorprogrammId")) || ((x.VorprogrammId == y.VorprogrammId)))				
				&& ((ignoreProperty != null && ignoreProperty("EreignisBaseTyp")) || ((x.EreignisBaseTyp == y.EreignisBaseTyp)))				
				&& ((ignoreProperty != null && ignoreProperty("Beschreibung")) || ((x.Beschreibung == y.Beschreibung)))				
				&& ((ignoreProperty != null && ignoreProperty("Betreff")) || ((x.Betreff == y.Betreff)))				
				&& ((ignoreProperty != null && ignoreProperty("Beginn")) || ((x.Beginn == y.Beginn)))				
				&& ((ignoreProperty != null && ignoreProperty("AllDay")) || ((x.AllDay == y.AllDay)))				
				&& ((ignoreProperty != null && ignoreProperty("Prio")) || ((x.Prio == y.Prio)))				
				&& ((ignoreProperty != null && ignoreProperty("Privat")) || ((x.Privat == y.Privat)))				
				&& ((ignoreProperty != null && ignoreProperty("BusyStatus")) || ((x.BusyStatus == y.BusyStatus)))				
				&& ((ignoreProperty != null && ignoreProperty("TerminartId")) || ((x.TerminartId == y.TerminartId)))				
				&& ((ignoreProperty != null && ignoreProperty("Reserviert")) || ((x.Reserviert == y.Reserviert)))				
				&& ((ignoreProperty != null && ignoreProperty("Status")) || ((x.Status == y.Status)))				
				&& ((ignoreProperty != null && ignoreProperty("Blockiert")) || ((x.Blockiert == y.Blockiert)))				
				&& ((ignoreProperty != null && ignoreProperty("Ende")) || ((x.Ende == y.Ende)))				
				&& ((ignoreProperty != null && ignoreProperty("ICalenderUid")) || ((x.ICalenderUid == y.ICalenderUid)))				
				&& ((ignoreProperty != null && ignoreProperty("ErledigtProzent")) || ((x.ErledigtProzent == y.ErledigtProzent)))				
				&& ((ignoreProperty != null && ignoreProperty("GeaendertAmVorprogramm")) || ((x.GeaendertAmVorprogramm == y.GeaendertAmVorprogramm)))				
				&& ((ignoreProperty != null && ignoreProperty("ErstelltAmVorprogramm")) || ((x.ErstelltAmVorprogramm == y.ErstelltAmVorprogramm)))				
				&& ((ignoreProperty != null && ignoreProperty("QuellprogrammId")) || ((x.QuellprogrammId == y.QuellprogrammId)))				
				&& ((ignoreProperty != null && ignoreProperty("QuellprogrammURL")) || ((x.QuellprogrammURL == y.QuellprogrammURL)))				
			;
		}
    }
}
