/*
 * Keeps a change-tracked record made of four object references (Anschrift, Eigentuemer,
 * Grundbuchamt, Notar), free-text strings beside three of them, and strings, decimals and a date
 * for the remaining values. Each data property's setter does nothing when the value is unchanged;
 * otherwise it stores the value, sets the inherited Changed flag and raises PropertyChanged. Each
 * reference has a numeric id and a Loaded flag beside it. Setting the object rewrites the id, and
 * setting an id that no longer matches the held object drops that object. The SetX methods fill
 * object and id together without touching Changed, and BaseObjectEquals compares two records value
 * by value, with references compared by id.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ApplicationServices.DataMapper;
using Vallalia.ApplicationServices.DataMapper.Mapping;
using Vallalia.ApplicationServices.DataMapper.Criterion;
using Vallalia.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.ApplicationServices.Services;
using Vallalia.Validation;
using Vallalia.Exceptions;
using System.Design;
using Vallalia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Serializable, so its private fields, including held reference objects and Loaded flags,
	/// belong to its serialized state; Changed and OnPropertyChanged, used by every data setter,
	/// are inherited.
	/// </summary>
	[global::System.Serializable]
    public class WgGebDaten : Vallalia.BaseObject
    {
		#region BaseObject Attributes
		
		/// <summary>
		/// _anschrift and _eigentuemer hold the loaded objects; their ids sit in the Referenced
		/// Objects fields below and are kept in step by the property setters and by SetAnschrift
		/// and SetEigentuemer.
		/// </summary>
		private DrariRia.StrassenAnschrift _anschrift;		private DrariRia.Person _eigentuemer;
		private string _eigentuemerTxt;
		private DrariRia.Grundbuchamt _grundbuchamt;		private string _grundbuchamtTxt;
		private string _flurnummer;
		private decimal _kaufpreis;
		private string _notarrolle;
		private DrariRia.Person _notar;		private string _notarTxt;
		private decimal _einheitswert;
		/// <summary>
		/// Stays at default(DateTime), which is DateTime.MinValue, until assigned, so two fresh
		/// records have equal dates.
		/// </summary>
		private System.DateTime _einheitswertDatum;
		private decimal _grundflaeche;
		private decimal _nutzflaeche;
		private decimal _wohnflaeche;
		private decimal _gewerbeflaeche;
		
		#region Referenced Objects
		
        /// <summary>
        /// Set to false by the AnschriftId setter when it drops a mismatched object; only the
        /// AnschriftLoaded setter can make it true.
        /// </summary>
        private bool _anschriftLoaded;
        /// <summary>
        /// Id of the referenced address while no object is held; 0 means no reference, since the
        /// setters write 0 when Anschrift or SetAnschrift receives null.
        /// </summary>
        private long _anschriftId;		        private bool _eigentuemerLoaded;
        private long _eigentuemerId;		        private bool _grundbuchamtLoaded;
        private long _grundbuchamtId;		        private bool _notarLoaded;
        private long _notarId;		
		#endregion
		#endregion

		#region Ctors

		/// <summary>
		/// Leaves every field at its default: references and strings null, ids 0, Loaded flags
		/// false, decimals 0.
		/// </summary>
		public WgGebDaten()
        {
		}

        #endregion
		
		#region Referenced Objects
		/// <summary>
		/// Setter order: store the object, mark Changed, push its Id through AnschriftId, which
		/// raises AnschriftId first, then raise Anschrift. Example: assigning an address with Id 7
		/// while the id is 0 stores 7, and the id setter's mismatch check sees 7 equals 7, so it
		/// keeps the object. Assigning another instance with the same Id still raises Anschrift,
		/// but the id setter does nothing.
		/// </summary>
		[DisplayName( "Anschrift" )]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue( null )]
        public virtual DrariRia.StrassenAnschrift Anschrift
        {
			get { return _anschrift; }
			set
			{
				if( _anschrift != value )
				{
					_anschrift = value;
					Changed = true;
					AnschriftId = value == null ? 0 : value.Id;
					OnPropertyChanged( new PropertyChangedEventArgs( "Anschrift" ) );
				}
			}
		}		[DisplayName( "Eigentümer" )]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue( null )]
        public virtual DrariRia.Person Eigentuemer
        {
			get { return _eigentuemer; }
			set
			{
				// Assigning the same instance again, or null over null, ends here with no Changed
				// flag and no event.
				if( _eigentuemer != value )
				{
					_eigentuemer = value;
					Changed = true;
					EigentuemerId = value == null ? 0 : value.Id;
					OnPropertyChanged( new PropertyChangedEventArgs( "Eigentuemer" ) );
				}
			}
		}
		/// <summary>
		/// Free text independent of Eigentuemer: setting it neither clears nor alters the reference
		/// or EigentuemerId.
		/// </summary>
		public virtual string EigentuemerTxt
        {
			get { return _eigentuemerTxt; }
			set
			{
				if( _eigentuemerTxt != value )
				{
					_eigentuemerTxt = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "EigentuemerTxt" ) );
				}
			}
		}
		/// <summary>
		/// Carries DefaultValue but, unlike Anschrift, Eigentuemer and Notar, no OnReferredDeleted
		/// attribute; the setter keeps GrundbuchamtId in step the same way.
		/// </summary>
		[DefaultValue( null )]
        public virtual DrariRia.Grundbuchamt Grundbuchamt
        {
			get { return _grundbuchamt; }
			set
			{
				if( _grundbuchamt != value )
				{
					_grundbuchamt = value;
					Changed = true;
					GrundbuchamtId = value == null ? 0 : value.Id;
					OnPropertyChanged( new PropertyChangedEventArgs( "Grundbuchamt" ) );
				}
			}
		}
		public virtual string GrundbuchamtTxt
        {
			get { return _grundbuchamtTxt; }
			set
			{
				if( _grundbuchamtTxt != value )
				{
					_grundbuchamtTxt = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "GrundbuchamtTxt" ) );
				}
			}
		}
		public virtual string Flurnummer
        {
			get { return _flurnummer; }
			set
			{
				if( _flurnummer != value )
				{
					_flurnummer = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Flurnummer" ) );
				}
			}
		}
		/// <summary>
		/// N0 is a .NET numeric format with group separators and no decimal places, so 250000 shows
		/// as 250,000 in invariant culture. The != check compares decimals by value, so replacing
		/// 100m with 100.00m does not mark Changed.
		/// </summary>
		[DisplayFormat( "N0" )]
		public virtual decimal Kaufpreis
        {
			get { return _kaufpreis; }
			set
			{
				if( _kaufpreis != value )
				{
					_kaufpreis = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Kaufpreis" ) );
				}
			}
		}
		public virtual string Notarrolle
        {
			get { return _notarrolle; }
			set
			{
				if( _notarrolle != value )
				{
					_notarrolle = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Notarrolle" ) );
				}
			}
		}
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue( null )]
        public virtual DrariRia.Person Notar
        {
			get { return _notar; }
			set
			{
				if( _notar != value )
				{
					_notar = value;
					Changed = true;
					NotarId = value == null ? 0 : value.Id;
					OnPropertyChanged( new PropertyChangedEventArgs( "Notar" ) );
				}
			}
		}
		public virtual string NotarTxt
        {
			get { return _notarTxt; }
			set
			{
				if( _notarTxt != value )
				{
					_notarTxt = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "NotarTxt" ) );
				}
			}
		}
		[DisplayFormat( "N0" )]
		public virtual decimal Einheitswert
        {
			get { return _einheitswert; }
			set
			{
				if( _einheitswert != value )
				{
					_einheitswert = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Einheitswert" ) );
				}
			}
		}
		/// <summary>
		/// Text conversion is handed to DateConverter; dd.MM.yyyy shows day, month and four-digit
		/// year separated by dots. DateTime != compares ticks only, so values differing only in
		/// Kind do not mark Changed.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat( "dd.MM.yyyy" )]
		public virtual System.DateTime EinheitswertDatum
        {
			get { return _einheitswertDatum; }
			set
			{
				if( _einheitswertDatum != value )
				{
					_einheitswertDatum = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "EinheitswertDatum" ) );
				}
			}
		}
		/// <summary>
		/// 0.00 shows exactly two decimals, so 12.5 displays as 12.50; the stored value is not
		/// rounded, and the three area properties below use the same format.
		/// </summary>
		[DisplayFormat( "0.00" )]
		public virtual decimal Grundflaeche
        {
			get { return _grundflaeche; }
			set
			{
				if( _grundflaeche != value )
				{
					_grundflaeche = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Grundflaeche" ) );
				}
			}
		}
		[DisplayFormat( "0.00" )]
		public virtual decimal Nutzflaeche
        {
			get { return _nutzflaeche; }
			set
			{
				if( _nutzflaeche != value )
				{
					_nutzflaeche = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Nutzflaeche" ) );
				}
			}
		}
		[DisplayFormat( "0.00" )]
		public virtual decimal Wohnflaeche
        {
			get { return _wohnflaeche; }
			set
			{
				if( _wohnflaeche != value )
				{
					_wohnflaeche = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Wohnflaeche" ) );
				}
			}
		}
		[DisplayFormat( "0.00" )]
		public virtual decimal Gewerbeflaeche
        {
			get { return _gewerbeflaeche; }
			set
			{
				if( _gewerbeflaeche != value )
				{
					_gewerbeflaeche = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Gewerbeflaeche" ) );
				}
			}
		}
                /// <summary>
                /// Plain flag: its setter neither marks Changed nor raises PropertyChanged, and
                /// Browsable(false) hides it from property grids.
                /// </summary>
                [Browsable( false )]
        public bool AnschriftLoaded
        {
            get { return _anschriftLoaded; }
            set { _anschriftLoaded = value; }
        }
        /// <summary>
        /// The getter prefers the held object's Id and falls back to _anschriftId only while
        /// Anschrift is null, as after SetAnschrift(null) or the mismatch branch below.
        /// </summary>
        public virtual long AnschriftId
        {
            get { return Anschrift != null ? Anschrift.Id : _anschriftId; }
            set
            {
                if (_anschriftId != value)
                {
                    _anschriftId = value;
                    OnPropertyChanged("AnschriftId");
                    Changed = true;

                    // if we already have a value here, and an id different from key, something
                    // obviously went wrong, because referenced object id was changed. setting
                    // this member to null will cause a re-load from the database the next
                    // time Anschrift is requested.
                    if (_anschrift != null && _anschrift.Id != value)
                    {
                        // Trace with a held object of Id 7 and new value 9: _anschriftId becomes
                        // 9. Anschrift = null then runs that setter, which calls AnschriftId = 0,
                        // storing 0 and raising AnschriftId and Anschrift. The next lines restore
                        // 9, clear the Loaded flag and raise AnschriftId again. The result is no
                        // object, id 9, three AnschriftId events and one Anschrift event.
                        Anschrift = null;
                        _anschriftLoaded = false;
                        _anschriftId = value; // _anschrift = null resets also the backing field, set it here again
                        OnPropertyChanged("AnschriftId");
                    }
                }
            }
        }
        /// <summary>
        /// Stores the object and its id (0 for null) directly, bypassing the property setters.
        /// Changed is not set, the Loaded flag is left as is, no AnschriftId event is raised, and
        /// Anschrift is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetAnschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
        {
            _anschrift = value;
            if (value == null)
            {
                _anschriftId = 0;
            }
            else
            {
                _anschriftId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Anschrift");
            }
        }        [Browsable( false )]
        public bool EigentuemerLoaded
        {
            get { return _eigentuemerLoaded; }
            set { _eigentuemerLoaded = value; }
        }
        /// <summary>
        /// Same rules as AnschriftId: the held Eigentuemer's Id wins in the getter, and a new id
        /// that differs from that object drops it and clears EigentuemerLoaded.
        /// </summary>
        public virtual long EigentuemerId
        {
            get { return Eigentuemer != null ? Eigentuemer.Id : _eigentuemerId; }
            set
            {
                if (_eigentuemerId != value)
                {
                    _eigentuemerId = value;
                    OnPropertyChanged("EigentuemerId");
                    Changed = true;

                    // if we already have a value here, and an id different from key, something
                    // obviously went wrong, because referenced object id was changed. setting
                    // this member to null will cause a re-load from the database the next
                    // time Eigentuemer is requested.
                    if (_eigentuemer != null && _eigentuemer.Id != value)
                    {
                        Eigentuemer = null;
                        _eigentuemerLoaded = false;
                        _eigentuemerId = value; // _eigentuemer = null resets also the backing field, set it here again
                        OnPropertyChanged("EigentuemerId");
                    }
                }
            }
        }
        /// <summary>
        /// Fills Eigentuemer and its id without marking Changed; with raisePropertyChanged false,
        /// listeners see no change at all.
        /// </summary>
        protected internal void SetEigentuemer(DrariRia.Person value, bool raisePropertyChanged)
        {
            _eigentuemer = value;
            if (value == null)
            {
                _eigentuemerId = 0;
            }
            else
            {
                _eigentuemerId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Eigentuemer");
            }
        }        [Browsable( false )]
        public bool GrundbuchamtLoaded
        {
            get { return _grundbuchamtLoaded; }
            set { _grundbuchamtLoaded = value; }
        }
        /// <summary>
        /// Because the getter reads the Grundbuchamt property, BaseObjectEquals sees the object's
        /// Id whenever one is held, and the stored id otherwise.
        /// </summary>
        public virtual long GrundbuchamtId
        {
            get { return Grundbuchamt != null ? Grundbuchamt.Id : _grundbuchamtId; }
            set
            {
                if (_grundbuchamtId != value)
                {
                    _grundbuchamtId = value;
                    OnPropertyChanged("GrundbuchamtId");
                    Changed = true;

                    // if we already have a value here, and an id different from key, something
                    // obviously went wrong, because referenced object id was changed. setting
                    // this member to null will cause a re-load from the database the next
                    // time Grundbuchamt is requested.
                    if (_grundbuchamt != null && _grundbuchamt.Id != value)
                    {
                        Grundbuchamt = null;
                        _grundbuchamtLoaded = false;
                        _grundbuchamtId = value; // _grundbuchamt = null resets also the backing field, set it here again
                        OnPropertyChanged("GrundbuchamtId");
                    }
                }
            }
        }
        protected internal void SetGrundbuchamt(DrariRia.Grundbuchamt value, bool raisePropertyChanged)
        {
            _grundbuchamt = value;
            if (value == null)
            {
                _grundbuchamtId = 0;
            }
            else
            {
                _grundbuchamtId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Grundbuchamt");
            }
        }        [Browsable( false )]
        public bool NotarLoaded
        {
            get { return _notarLoaded; }
            set { _notarLoaded = value; }
        }
        /// <summary>
        /// With _notarId 4 and a held object of Id 4, setting 4 does nothing; any other value
        /// stores it and drops the object, as in AnschriftId.
        /// </summary>
        public virtual long NotarId
        {
            get { return Notar != null ? Notar.Id : _notarId; }
            set
            {
                if (_notarId != value)
                {
                    _notarId = value;
                    OnPropertyChanged("NotarId");
                    Changed = true;

                    // if we already have a value here, and an id different from key, something
                    // obviously went wrong, because referenced object id was changed. setting
                    // this member to null will cause a re-load from the database the next
                    // time Notar is requested.
                    if (_notar != null && _notar.Id != value)
                    {
                        Notar = null;
                        _notarLoaded = false;
                        _notarId = value; // _notar = null resets also the backing field, set it here again
                        OnPropertyChanged("NotarId");
                    }
                }
            }
        }
        /// <summary>
        /// Leaves NotarLoaded unchanged; only the NotarLoaded setter or the NotarId mismatch branch
        /// alter that flag.
        /// </summary>
        protected internal void SetNotar(DrariRia.Person value, bool raisePropertyChanged)
        {
            _notar = value;
            if (value == null)
            {
                _notarId = 0;
            }
            else
            {
                _notarId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Notar");
            }
        }
		#endregion

		#region Equals
		/// <summary>
		/// Passes true and no ignore predicate, so all 16 compared properties must match.
		/// </summary>
		public static bool BaseObjectEquals(WgGebDaten x, WgGebDaten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(WgGebDaten x, WgGebDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Also covers both arguments being null, which count as equal.
            if (ReferenceEquals(x, y))
                return true;

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            // The chain short-circuits at the first mismatch. References are compared through the
            // Id getters, so a held object with Id 5 equals a bare stored id 5. Strings use
            // ordinal ==, so null and an empty string differ, and decimals compare by value.
            // Example: ignoreProperty = p => p == "Kaufpreis" makes two records that differ only
            // in price equal.
            if ((ignoreProperty != null && ignoreProperty("AnschriftId") || x.AnschriftId == y.AnschriftId) && (ignoreProperty != null && ignoreProperty("EigentuemerId") || x.EigentuemerId == y.EigentuemerId) && (ignoreProperty != null && ignoreProperty("EigentuemerTxt") || x.EigentuemerTxt == y.EigentuemerTxt) && (ignoreProperty != null && ignoreProperty("GrundbuchamtId") || x.GrundbuchamtId == y.GrundbuchamtId) && (ignoreProperty != null && ignoreProperty("GrundbuchamtTxt") || x.GrundbuchamtTxt == y.GrundbuchamtTxt) && (ignoreProperty != null && ignoreProperty("Flurnummer") || x.Flurnummer == y.Flurnummer) && (ignoreProperty != null && ignoreProperty("Kaufpreis") || x.Kaufpreis == y.Kaufpreis) && (ignoreProperty != null && ignoreProperty("Notarrolle") || x.Notarrolle == y.Notarrolle) && (ignoreProperty != null && ignoreProperty("NotarId") || x.NotarId == y.NotarId) && (ignoreProperty != null && ignoreProperty("NotarTxt") || x.NotarTxt == y.NotarTxt) && (ignoreProperty != null && ignoreProperty("Einheitswert") || x.Einheitswert == y.Einheitswert) && (ignoreProperty != null && ignoreProperty("EinheitswertDatum") || x.EinheitswertDatum == y.EinheitswertDatum) && (ignoreProperty != null && ignoreProperty("Grundflaeche") || x.Grundflaeche == y.Grundflaeche) && (ignoreProperty != null && ignoreProperty("Nutzflaeche") || x.Nutzflaeche == y.Nutzflaeche) && (ignoreProperty != null && ignoreProperty("Wohnflaeche") || x.Wohnflaeche == y.Wohnflaeche) && (ignoreProperty != null && ignoreProperty("Gewerbeflaeche") || x.Gewerbeflaeche == y.Gewerbeflaeche))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
