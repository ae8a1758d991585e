/*
 * Holds the data of one Zerlegung record as a change-tracking object. Each property setter stores
 * a value only when it differs from the current one, sets the inherited Changed flag and calls
 * OnPropertyChanged with the property name. Six references to other objects are kept twice: as the
 * object itself and as a long key. Setting an object copies its Id into the key. Setting a key
 * that no longer matches the held object drops that object and clears its Loaded flag, so the key
 * stands alone. The protected internal SetX methods fill an object and its key without marking the
 * record changed, and BaseObjectEquals compares two records field by field, using the keys rather
 * than the referenced objects.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Serializable makes binary serialization write every instance field, so the held reference
    /// objects are written along with their keys.
    /// </summary>
    [Serializable]
    public class GstZerlegungBase : BaseObject
    {
        /// <summary>
        /// Each of the six reference fields from here down pairs with a long key field and a Loaded
        /// flag in the foreign key region. The object field may be null while its key still names a
        /// record.
        /// </summary>
        private GstBerechnungBase _berechnung;
        DrariRia.PostfachAnschrift _postfachAnschrift;
        DrariRia.StrassenAnschrift _strassenAnschrift;
        DrariRia.BeraterdatenBase _beraterdaten;
        DrariRia.Finanzamt _finanzamt;
        Vallalia.Steuern.Empfangsvollmacht _vollmacht;
        private string _steuernummer;
        private GstAnschrift _anschriftZuordnung;
        private string _unternehmenFirma;
        private string _unternehmenArt;
        private string _telefon;
        private string _mobil;
        private string _fax;
        private string _email;
        private string _website;
        private string _bundeslandAbgabe;
        private bool _abweichendEmpfaenger;
        private GstZerlegungArt _zerlegungNach;
        private GstGewichtungsart _gewichtungsart;
        private EmpfangsvollmachtArt _vollmachtart;
        private string _land;

		#region public Accessors

		/// <summary>
		/// The != check skips all work, including Changed and the notification, when the same value
		/// is assigned again.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DefaultValue(null)]
		public virtual GstBerechnungBase Berechnung
        {
            get { return _berechnung; }
            set
            {
                if (_berechnung != value)
                {
                    // The object field is assigned before BerechnungId is set, so the key setter
                    // sees a held object whose Id already equals the new key and leaves it alone.
                    // With the two steps reversed, the key setter would find the old object with a
                    // different Id and clear Berechnung again.
                    _berechnung = value;
                    Changed = true;
                    // Example: assigning an object with Id 12 while the key is 3 makes the
                    // BerechnungId setter store 12 and mark the record changed. Because
                    // _berechnung.Id is already 12, it keeps the object. Assigning null stores key
                    // 0.
                    BerechnungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }

        /// <summary>
        /// Same order as Berechnung: field first, then the key through PostfachAnschriftId, then
        /// the notification. A null value sets the key to 0.
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.PostfachAnschrift PostfachAnschrift
        {
            get { return _postfachAnschrift; }
            set
            {
                if (_postfachAnschrift != value)
                {
                    _postfachAnschrift = value;
                    Changed = true;
                    PostfachAnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("PostfachAnschrift"));
                }
            }
        }

        /// <summary>
        /// Same order as Berechnung. The key setter must run after the field is assigned, or it
        /// would drop the new object.
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.StrassenAnschrift StrassenAnschrift
        {
            get { return _strassenAnschrift; }
            set
            {
                if (_strassenAnschrift != value)
                {
                    _strassenAnschrift = value;
                    Changed = true;
                    StrassenAnschriftId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));
                }
            }
        }

        /// <summary>
        /// Same pattern: the field is assigned first so that BeraterdatenId keeps the new object,
        /// and null sets the key to 0.
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.BeraterdatenBase Beraterdaten
        {
            get { return _beraterdaten; }
            set
            {
                if (_beraterdaten != value)
                {
                    _beraterdaten = value;
                    Changed = true;
                    BeraterdatenId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beraterdaten"));
                }
            }
        }

        /// <summary>
        /// Same pattern as the other reference properties, with FinanzamtId following the held
        /// object.
        /// </summary>
        [DefaultValue(null)]
        public virtual DrariRia.Finanzamt Finanzamt
        {
            get { return _finanzamt; }
            set
            {
                if (_finanzamt != value)
                {
                    _finanzamt = value;
                    Changed = true;
                    FinanzamtId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
                }
            }
        }

        /// <summary>
        /// Same pattern. VollmachtId is derived from the new object, or set to 0 when it is null.
        /// </summary>
        [DefaultValue(null)]
        public virtual Vallalia.Steuern.Empfangsvollmacht Vollmacht
        {
            get { return _vollmacht; }
            set
            {
                if (_vollmacht != value)
                {
                    _vollmacht = value;
                    Changed = true;
                    VollmachtId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vollmacht"));
                }
            }
        }

        /// <summary>
        /// The plain value properties from here on mark the record changed only on a real change.
        /// For strings, != compares contents, so assigning an equal string leaves Changed
        /// untouched, and null differs from an empty string.
        /// </summary>
        public virtual string Steuernummer
        {
            get { return _steuernummer; }
            set
            {
                if (_steuernummer != value)
                {
                    _steuernummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuernummer"));
                }
            }
        }

        /// <summary>
        /// AnschriftZuordnung has no key or Loaded flag. It is compared with != and takes part in
        /// BaseObjectEquals directly.
        /// </summary>
        public virtual GstAnschrift AnschriftZuordnung
        {
            get { return _anschriftZuordnung; }
            set
            {
                if (_anschriftZuordnung != value)
                {
                    _anschriftZuordnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnschriftZuordnung"));
                }
            }
        }

        public virtual string UnternehmenFirma
        {
            get { return _unternehmenFirma; }
            set
            {
                if (_unternehmenFirma != value)
                {
                    _unternehmenFirma = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternehmenFirma"));
                }
            }
        }

        public virtual string UnternehmenArt
        {
            get { return _unternehmenArt; }
            set
            {
                if (_unternehmenArt != value)
                {
                    _unternehmenArt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnternehmenArt"));
                }
            }
        }

        public virtual string Telefon
        {
            get { return _telefon; }
            set
            {
                if (_telefon != value)
                {
                    _telefon = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Telefon"));
                }
            }
        }

        public virtual string Mobil
        {
            get { return _mobil; }
            set
            {
                if (_mobil != value)
                {
                    _mobil = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mobil"));
                }
            }
        }

        public virtual string Fax
        {
            get { return _fax; }
            set
            {
                if (_fax != value)
                {
                    _fax = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Fax"));
                }
            }
        }

        public virtual string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Email"));
                }
            }
        }

        public virtual string Website
        {
            get { return _website; }
            set
            {
                if (_website != value)
                {
                    _website = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Website"));
                }
            }
        }

        public virtual string BundeslandAbgabe
        {
            get { return _bundeslandAbgabe; }
            set
            {
                if (_bundeslandAbgabe != value)
                {
                    _bundeslandAbgabe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BundeslandAbgabe"));
                }
            }
        }

        /// <summary>
        /// The bool is exposed through JaNeinConverter for display and editing that goes through
        /// type converters. The setter still compares the raw bool values.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool AbweichendEmpfaenger
        {
            get { return _abweichendEmpfaenger; }
            set
            {
                if (_abweichendEmpfaenger != value)
                {
                    _abweichendEmpfaenger = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbweichendEmpfaenger"));
                }
            }
        }

        /// <summary>
        /// Enum properties compare by underlying value, so setting the same member again does
        /// nothing.
        /// </summary>
        public virtual GstZerlegungArt ZerlegungNach
        {
            get { return _zerlegungNach; }
            set
            {
                if (_zerlegungNach != value)
                {
                    _zerlegungNach = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ZerlegungNach"));
                }
            }
        }

        public virtual GstGewichtungsart Gewichtungsart
        {
            get { return _gewichtungsart; }
            set
            {
                if (_gewichtungsart != value)
                {
                    _gewichtungsart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gewichtungsart"));
                }
            }
        }

        public virtual EmpfangsvollmachtArt Vollmachtart
        {
            get { return _vollmachtart; }
            set
            {
                if (_vollmachtart != value)
                {
                    _vollmachtart = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vollmachtart"));
                }
            }
        }

        public virtual string Land
        {
            get { return _land; }
            set
            {
                if (_land != value)
                {
                    _land = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Land"));
                }
            }
        }

        #endregion

        #region Private Members for Foreign Key references

		/// <summary>
		/// The Loaded flags can be set only through their protected internal setters. In this class
		/// they are cleared when a key change drops the held object, and SetBerechnung leaves them
		/// untouched.
		/// </summary>
		private bool _berechnungLoaded;
		private long _berechnungId;
		/// <summary>
		/// Browsable(false) hides the flag from property grids, while the key properties stay
		/// visible.
		/// </summary>
		[Browsable(false)]
		public bool BerechnungLoaded
		{ 
			get { return _berechnungLoaded; }
			protected internal set { _berechnungLoaded = value; }
		}

		/// <summary>
		/// The getter prefers the held object's Id and falls back to the stored key only while
		/// Berechnung is null. After a key change has dropped the object, the new key is what
		/// callers see.
		/// </summary>
		public long BerechnungId 
		{
            get { return Berechnung == null ? _berechnungId : Berechnung.Id; }
			set
			{
                // Work is skipped when the stored key already equals value. The held object is not
                // checked in that case.
                if (_berechnungId != value)
                {
                    _berechnungId = value;
                    Changed = true;
                    // Worked trace: the held object has Id 5 and the key is 5. Setting 7 stores 7
                    // and finds 5 != 7. Assigning Berechnung = null then runs the object setter,
                    // which sets BerechnungId to 0 and so overwrites the key. The Loaded flag is
                    // then cleared and the key restored to 7, after which the getter returns 7.
                    if (_berechnung != null && _berechnung.Id != value)
                    {
                        Berechnung = null; // delete object from cache because of Foreign Key update
                        _berechnungLoaded = false;
                        // note: we need to restore the FK (deleted in property Berechnung.set) because we rely on it in the BerechnungId Property
                        _berechnungId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Assigns object and key directly without going through the public setters. Changed is not
		/// set, the Loaded flag is left as it is, and the notification is raised only when
		/// raisePropertyChanged is true. A null value leaves key 0.
		/// </summary>
		protected internal void SetBerechnung(GstBerechnungBase value, bool raisePropertyChanged)
		{
			_berechnung = value;
			if (value == null)
				_berechnungId = 0;
			else
				_berechnungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
		}
		/// <summary>
		/// Flag and key for PostfachAnschrift, handled exactly as for Berechnung.
		/// </summary>
		private bool _postfachAnschriftLoaded;
		private long _postfachAnschriftId;
		[Browsable(false)]
		public bool PostfachAnschriftLoaded
		{ 
			get { return _postfachAnschriftLoaded; }
			protected internal set { _postfachAnschriftLoaded = value; }
		}

		/// <summary>
		/// Returns the held object's Id when one is present, otherwise the stored key.
		/// </summary>
		public long PostfachAnschriftId 
		{
            get { return PostfachAnschrift == null ? _postfachAnschriftId : PostfachAnschrift.Id; }
			set
			{
                if (_postfachAnschriftId != value)
                {
                    _postfachAnschriftId = value;
                    Changed = true;
                    // When the held object's Id differs, clearing PostfachAnschrift through its
                    // setter resets the key to 0. The flag is then cleared and the key restored,
                    // so the requested value survives.
                    if (_postfachAnschrift != null && _postfachAnschrift.Id != value)
                    {
                        PostfachAnschrift = null; // delete object from cache because of Foreign Key update
                        _postfachAnschriftLoaded = false;
                        // note: we need to restore the FK (deleted in property PostfachAnschrift.set) because we rely on it in the PostfachAnschriftId Property
                        _postfachAnschriftId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Fills object and key without marking the record changed. The notification is optional,
		/// and PostfachAnschriftLoaded is not touched.
		/// </summary>
		protected internal void SetPostfachAnschrift(DrariRia.PostfachAnschrift value, bool raisePropertyChanged)
		{
			_postfachAnschrift = value;
			if (value == null)
				_postfachAnschriftId = 0;
			else
				_postfachAnschriftId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("PostfachAnschrift"));
		}
		/// <summary>
		/// Flag and key for StrassenAnschrift, handled like the other references.
		/// </summary>
		private bool _strassenAnschriftLoaded;
		private long _strassenAnschriftId;
		[Browsable(false)]
		public bool StrassenAnschriftLoaded
		{ 
			get { return _strassenAnschriftLoaded; }
			protected internal set { _strassenAnschriftLoaded = value; }
		}

		/// <summary>
		/// Reads the held object's Id first and falls back to the stored key.
		/// </summary>
		public long StrassenAnschriftId 
		{
            get { return StrassenAnschrift == null ? _strassenAnschriftId : StrassenAnschrift.Id; }
			set
			{
                if (_strassenAnschriftId != value)
                {
                    _strassenAnschriftId = value;
                    Changed = true;
                    // Dropping a held object whose Id differs runs the StrassenAnschrift setter,
                    // which zeroes the key. Restoring the key on the following line undoes that.
                    if (_strassenAnschrift != null && _strassenAnschrift.Id != value)
                    {
                        StrassenAnschrift = null; // delete object from cache because of Foreign Key update
                        _strassenAnschriftLoaded = false;
                        // note: we need to restore the FK (deleted in property StrassenAnschrift.set) because we rely on it in the StrassenAnschriftId Property
                        _strassenAnschriftId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Direct fill of object and key with no Changed flag. Passing null sets key 0.
		/// </summary>
		protected internal void SetStrassenAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
		{
			_strassenAnschrift = value;
			if (value == null)
				_strassenAnschriftId = 0;
			else
				_strassenAnschriftId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("StrassenAnschrift"));
		}
		/// <summary>
		/// Flag and key for Beraterdaten, handled like the other references.
		/// </summary>
		private bool _beraterdatenLoaded;
		private long _beraterdatenId;
		[Browsable(false)]
		public bool BeraterdatenLoaded
		{ 
			get { return _beraterdatenLoaded; }
			protected internal set { _beraterdatenLoaded = value; }
		}

		/// <summary>
		/// Reads the held object's Id when present, otherwise the stored key.
		/// </summary>
		public long BeraterdatenId 
		{
            get { return Beraterdaten == null ? _beraterdatenId : Beraterdaten.Id; }
			set
			{
                if (_beraterdatenId != value)
                {
                    _beraterdatenId = value;
                    Changed = true;
                    // Example: with a held object of Id 4 and key 4, setting 9 drops the object,
                    // clears the flag and leaves key 9.
                    if (_beraterdaten != null && _beraterdaten.Id != value)
                    {
                        Beraterdaten = null; // delete object from cache because of Foreign Key update
                        _beraterdatenLoaded = false;
                        // note: we need to restore the FK (deleted in property Beraterdaten.set) because we rely on it in the BeraterdatenId Property
                        _beraterdatenId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Direct fill without Changed. The Loaded flag stays as it was.
		/// </summary>
		protected internal void SetBeraterdaten(DrariRia.BeraterdatenBase value, bool raisePropertyChanged)
		{
			_beraterdaten = value;
			if (value == null)
				_beraterdatenId = 0;
			else
				_beraterdatenId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("Beraterdaten"));
		}
		/// <summary>
		/// Flag and key for Finanzamt, handled like the other references.
		/// </summary>
		private bool _finanzamtLoaded;
		private long _finanzamtId;
		[Browsable(false)]
		public bool FinanzamtLoaded
		{ 
			get { return _finanzamtLoaded; }
			protected internal set { _finanzamtLoaded = value; }
		}

		/// <summary>
		/// Reads the held object's Id when present, otherwise the stored key.
		/// </summary>
		public long FinanzamtId 
		{
            get { return Finanzamt == null ? _finanzamtId : Finanzamt.Id; }
			set
			{
                if (_finanzamtId != value)
                {
                    _finanzamtId = value;
                    Changed = true;
                    // Setting the key to 0 while an object with a non-zero Id is held also drops
                    // that object, and the key stays 0.
                    if (_finanzamt != null && _finanzamt.Id != value)
                    {
                        Finanzamt = null; // delete object from cache because of Foreign Key update
                        _finanzamtLoaded = false;
                        // note: we need to restore the FK (deleted in property Finanzamt.set) because we rely on it in the FinanzamtId Property
                        _finanzamtId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Direct fill without Changed, and with an optional notification.
		/// </summary>
		protected internal void SetFinanzamt(DrariRia.Finanzamt value, bool raisePropertyChanged)
		{
			_finanzamt = value;
			if (value == null)
				_finanzamtId = 0;
			else
				_finanzamtId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
		}
		/// <summary>
		/// Flag and key for Vollmacht, handled like the other references.
		/// </summary>
		private bool _vollmachtLoaded;
		private long _vollmachtId;
		[Browsable(false)]
		public bool VollmachtLoaded
		{ 
			get { return _vollmachtLoaded; }
			protected internal set { _vollmachtLoaded = value; }
		}

		/// <summary>
		/// Reads the held object's Id when present, otherwise the stored key.
		/// </summary>
		public long VollmachtId 
		{
            get { return Vollmacht == null ? _vollmachtId : Vollmacht.Id; }
			set
			{
                if (_vollmachtId != value)
                {
                    _vollmachtId = value;
                    Changed = true;
                    // The object setter called here writes VollmachtId = 0 as a side effect, which
                    // is why the key is assigned once more afterwards.
                    if (_vollmacht != null && _vollmacht.Id != value)
                    {
                        Vollmacht = null; // delete object from cache because of Foreign Key update
                        _vollmachtLoaded = false;
                        // note: we need to restore the FK (deleted in property Vollmacht.set) because we rely on it in the VollmachtId Property
                        _vollmachtId = value;
                    }
                }
			}
		}
		/// <summary>
		/// Direct fill of object and key. Null gives key 0, and the record is not marked changed.
		/// </summary>
		protected internal void SetVollmacht(Vallalia.Steuern.Empfangsvollmacht value, bool raisePropertyChanged)
		{
			_vollmacht = value;
			if (value == null)
				_vollmachtId = 0;
			else
				_vollmachtId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged(new PropertyChangedEventArgs("Vollmacht"));
		}
		#endregion

        #region IEquatable implementation

        #region Equals & GetHashCodePatterns

        /// <summary>
        /// Throws ArgumentNullException for either null argument instead of treating null as
        /// unequal.
        /// </summary>
        public static bool BaseObjectEquals(GstZerlegungBase x, GstZerlegungBase y)
        {
            if (x == null)
                throw new ArgumentNullException("x");
            if (y == null)
                throw new ArgumentNullException("y");

            // References are compared through the key properties, so two records pointing at
            // different instances with the same Id count as equal, as do a loaded object and a
            // bare key holding the same number. Strings compare by contents, and two nulls match.
            // The record's own Id, Changed and the Loaded flags are not compared.
            return
				x.BerechnungId == y.BerechnungId && 
				x.PostfachAnschriftId == y.PostfachAnschriftId && 
				x.StrassenAnschriftId == y.StrassenAnschriftId && 
				x.BeraterdatenId == y.BeraterdatenId && 
				x.FinanzamtId == y.FinanzamtId && 
				x.VollmachtId == y.VollmachtId && 
				x.Steuernummer == y.Steuernummer && 
				x.AnschriftZuordnung == y.AnschriftZuordnung && 
				x.UnternehmenFirma == y.UnternehmenFirma && 
				x.UnternehmenArt == y.UnternehmenArt && 
				x.Telefon == y.Telefon && 
				x.Mobil == y.Mobil && 
				x.Fax == y.Fax && 
				x.Email == y.Email && 
				x.Website == y.Website && 
				x.BundeslandAbgabe == y.BundeslandAbgabe && 
				x.AbweichendEmpfaenger == y.AbweichendEmpfaenger && 
				x.ZerlegungNach == y.ZerlegungNach && 
				x.Gewichtungsart == y.Gewichtungsart && 
				x.Vollmachtart == y.Vollmachtart && 
				x.Land == y.Land;
        }

        #endregion

        #endregion
    }
}
