/*
 * Holds one record of a profit share: plain values plus three linked objects, each paired with a
 * numeric id and a loaded flag. Every public setter writes its field only when the new value
 * differs, then sets Changed and raises PropertyChanged. The object setters copy the new object's
 * Id, or 0 for null, into the matching id property. The id setters drop a held object whose Id
 * disagrees and clear its loaded flag. The Set methods attach an object without touching Changed.
 * BaseObjectEquals compares two instances field by field, using ids for the three linked objects.
 */
namespace Vallalia.Steuern {
    using System;
    using System.ComponentModel;

	[Serializable]
	public class GstGewinnanteileStillBase : BaseObject
	{
		public GstGewinnanteileStillBase()
		{
		}

		[global::Vallalia.ComponentModel.Required(true)]
		[DefaultValue(null)]
		public virtual Vallalia.Steuern.GstHinzurechnungenWirtschaftsjahrBase
			Hinzurechnungen {
			get { return _hinzurechnungen; }
			set
			{
				// Assigning a value that compares equal does nothing: Changed keeps its old value
				// and no event is raised.
				if ((_hinzurechnungen != value)) {
					_hinzurechnungen = value;
					Changed = true;
					// This keeps the id in step with the object. For example, assigning an object
					// with Id 5 calls the id setter with 5. There, _hinzurechnungen already equals
					// the new object, whose Id matches, so it is not dropped again. A null object
					// stores id 0.
					HinzurechnungenId = value?.Id ?? 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.StrassenAnschrift
			StrassenAnschrift {
			get { return _strassenAnschrift; }
			set
			{
				if ((_strassenAnschrift != value)) {
					_strassenAnschrift = value;
					Changed = true;
					StrassenAnschriftId = value?.Id ?? 0;
					OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.Finanzamt
			Finanzamt {
			get { return _finanzamt; }
			set
			{
				if ((_finanzamt != value)) {
					_finanzamt = value;
					Changed = true;
					FinanzamtId = value?.Id ?? 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
				}
			}
		}

		public virtual string Steuernummer {
			get { return _steuernummer; }
			set
			{
				if ((_steuernummer != value)) {
					_steuernummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuernummer"));
				}
			}
		}

		public virtual string IdentNummer {
			get { return _identNummer; }
			set
			{
				if ((_identNummer != value)) {
					_identNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IdentNummer"));
				}
			}
		}

		[global::Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Beteiligung {
			get { return _beteiligung; }
			set
			{
				if ((_beteiligung != value)) {
					_beteiligung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beteiligung"));
				}
			}
		}

		[global::Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Gewinnanteil {
			get { return _gewinnanteil; }
			set
			{
				if ((_gewinnanteil != value)) {
					_gewinnanteil = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gewinnanteil"));
				}
			}
		}

		[global::Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int OrderKennung {
			get { return _orderKennung; }
			set
			{
				if ((_orderKennung != value)) {
					_orderKennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
				}
			}
		}

		[global::Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.GstWirtschaftsjahr
			Wirtschaftsjahr {
			get { return _wirtschaftsjahr; }
			set
			{
				if ((_wirtschaftsjahr != value)) {
					_wirtschaftsjahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		public virtual string Name {
			get { return _name; }
			set
			{
				if ((_name != value)) {
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual string Vorname {
			get { return _vorname; }
			set
			{
				if ((_vorname != value)) {
					_vorname = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
				}
			}
		}

		public virtual string BetriebName {
			get { return _betriebName; }
			set
			{
				if ((_betriebName != value)) {
					_betriebName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetriebName"));
				}
			}
		}

		public virtual System.Guid Guid {
			get { return _guid; }
			set
			{
				if ((_guid != value)) {
					_guid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
				}
			}
		}

		/// <summary>
		/// Only code in this assembly or a subclass can set this flag. HinzurechnungenId sets it to
		/// false when it drops a held object whose Id no longer matches.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		public bool HinzurechnungenLoaded
		{
			get {
				return _hinzurechnungenLoaded;
			}
			protected internal set {
				_hinzurechnungenLoaded = value;
			}
		}
        
		public long
HinzurechnungenId {
			// While an object is held, its current Id is returned, not the stored
			// _hinzurechnungenId. Once the object has been dropped, the stored id is returned.
			get { return (Hinzurechnungen == null ? _hinzurechnungenId : Hinzurechnungen.Id); }
			set {
				if ((_hinzurechnungenId != value)) {
					_hinzurechnungenId = value;
					Changed =  true;
					// Example: the held object has Id 5 and the id is set to 7. The field becomes
					// 7, but the 5 no longer matches, so the object is dropped. Setting
					// Hinzurechnungen to null calls this setter with 0 and stores 0. That is why
					// the next lines write 7 back after clearing the loaded flag.
					if (((_hinzurechnungen != null) 
								&& (_hinzurechnungen.Id != value))) {
						Hinzurechnungen = null;
						_hinzurechnungenLoaded = false;
						_hinzurechnungenId = value;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the property setter, this method assigns without comparing and never sets Changed
		/// or the loaded flag. The event is raised only on request. The id follows the object, with
		/// 0 for null.
		/// </summary>
		protected internal void SetHinzurechnungen(Vallalia.Steuern.GstHinzurechnungenWirtschaftsjahrBase value, bool raisePropertyChanged)
		{
			_hinzurechnungen = value;
			if (value == null) {
				_hinzurechnungenId = 0;
			}
			else {
				_hinzurechnungenId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
			}
		}

		/// <summary>
		/// Follows the same rules as HinzurechnungenLoaded, reset by StrassenAnschriftId when it
		/// drops the address object.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		public bool StrassenAnschriftLoaded
		{
			get {
				return _strassenAnschriftLoaded;
			}
			protected internal set {
				_strassenAnschriftLoaded = value;
			}
		}
        
		public long
StrassenAnschriftId {
			// As with HinzurechnungenId, a held address object's own Id takes precedence over the
			// stored id.
			get { return (StrassenAnschrift == null ? _strassenAnschriftId : StrassenAnschrift.Id); }
			set {
				if ((_strassenAnschriftId != value)) {
					_strassenAnschriftId = value;
					Changed =  true;
					// When the held object's Id differs, it is dropped through the property, whose
					// id write of 0 is then overwritten with the requested id.
					if (((_strassenAnschrift != null) 
								&& (_strassenAnschrift.Id != value))) {
						StrassenAnschrift = null;
						_strassenAnschriftLoaded = false;
						_strassenAnschriftId = value;
					}
				}
			}
		}

		/// <summary>
		/// Attaches or clears the address without marking Changed. The id becomes the object's Id,
		/// or 0 for null.
		/// </summary>
		protected internal void SetStrassenAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
		{
			_strassenAnschrift = value;
			if (value == null) {
				_strassenAnschriftId = 0;
			}
			else {
				_strassenAnschriftId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));
			}
		}

		/// <summary>
		/// Cleared by FinanzamtId when it drops a Finanzamt whose Id no longer matches.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		public bool FinanzamtLoaded
		{
			get {
				return _finanzamtLoaded;
			}
			protected internal set {
				_finanzamtLoaded = value;
			}
		}
        
		public long
FinanzamtId {
			// A held Finanzamt's own Id wins over the stored _finanzamtId.
			get { return (Finanzamt == null ? _finanzamtId : Finanzamt.Id); }
			set {
				if ((_finanzamtId != value)) {
					_finanzamtId = value;
					Changed =  true;
					// Dropping the mismatched object resets the id to 0 through the property
					// setter, so the requested id is stored again afterwards.
					if (((_finanzamt != null) 
								&& (_finanzamt.Id != value))) {
						Finanzamt = null;
						_finanzamtLoaded = false;
						_finanzamtId = value;
					}
				}
			}
		}

		/// <summary>
		/// Attaches or clears the Finanzamt without setting Changed. The id is 0 for null.
		/// </summary>
		protected internal void SetFinanzamt(DrariRia.Finanzamt value, bool raisePropertyChanged)
		{
			_finanzamt = value;
			if (value == null) {
				_finanzamtId = 0;
			}
			else {
				_finanzamtId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
			}
		}

		/// <summary>
		/// Throws ArgumentNullException if either argument is null. The three links are compared
		/// through their id getters, so two instances holding different objects with equal Ids
		/// count as equal. A record whose object is not loaded but whose stored id matches also
		/// counts as equal. Strings are compared with the string == operator, which compares by
		/// value.
		/// </summary>
		public static bool BaseObjectEquals(GstGewinnanteileStillBase x, GstGewinnanteileStillBase y)
		{
			if ((x == null))
				throw new ArgumentNullException("x");
			if ((y == null))
				throw new ArgumentNullException("y");
			return (((((((((((((x.HinzurechnungenId == y.HinzurechnungenId) 
						&& (x.StrassenAnschriftId == y.StrassenAnschriftId))
						&& (x.FinanzamtId == y.FinanzamtId))
						&& (x.Steuernummer == y.Steuernummer))
						&& (x.IdentNummer == y.IdentNummer))
						&& (x.Beteiligung == y.Beteiligung))
						&& (x.Gewinnanteil == y.Gewinnanteil))
						&& (x.OrderKennung == y.OrderKennung))
						&& (x.Wirtschaftsjahr == y.Wirtschaftsjahr))
						&& (x.Name == y.Name))
						&& (x.Vorname == y.Vorname))
						&& (x.BetriebName == y.BetriebName))
						&& (x.Guid == y.Guid));
		}

        /// <summary>
        /// Linked objects start as null, their ids as 0 and loaded flags as false. 0 is also the id
        /// that the setters and Set methods store for no object.
        /// </summary>
        private GstHinzurechnungenWirtschaftsjahrBase _hinzurechnungen = null;
        private DrariRia.StrassenAnschrift _strassenAnschrift = null;
        private DrariRia.Finanzamt _finanzamt = null;
        private string _steuernummer = default(string);
        private string _identNummer = default(string);
        private decimal _beteiligung;
        private decimal _gewinnanteil;
        private int _orderKennung;
        /// <summary>
        /// Unlike the three links above, Wirtschaftsjahr has no id or loaded companion. Its setter
        /// only stores the object.
        /// </summary>
        private Vallalia.GstWirtschaftsjahr _wirtschaftsjahr;
        private string _name = default(string);
        private string _vorname = default(string);
        private string _betriebName = default(string);
        private System.Guid _guid = default(System.Guid);
        private bool _hinzurechnungenLoaded = false;
        private long _hinzurechnungenId = default(long);
        private bool _strassenAnschriftLoaded = false;
        private long _strassenAnschriftId = default(long);
        private bool _finanzamtLoaded = false;
        private long _finanzamtId = default(long);
    }
}
