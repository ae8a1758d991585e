/*
 * Holds a change-tracked record with four references (Anschrift typed DrariRia.Anschrift,
 * Eigentuemer, Grundbuchamt, Notar), free text beside three of them, and plain strings, decimals
 * and a date. Data setters skip unchanged values; otherwise they store the value, set the
 * inherited Changed flag and raise PropertyChanged. Every reference is paired with an id and a
 * Loaded flag. Assigning an object copies its Id into the id, while assigning a different id
 * releases a mismatched object and clears the flag. SetX methods load object and id silently, and
 * BaseObjectEquals compares records property by property, references by id.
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
	/// Serializable BaseObject: Changed and OnPropertyChanged, called by the data setters, are
	/// inherited, and the private fields form its serialized state.
	/// </summary>
	[global::System.Serializable]
    public class WgGrStueckDaten : Vallalia.BaseObject
    {
		#region BaseObject Attributes
		
		/// <summary>
		/// _anschrift is typed DrariRia.Anschrift; it and _eigentuemer are two of four held
		/// reference objects whose ids and Loaded flags sit in the nested region below.
		/// </summary>
		private DrariRia.Anschrift _anschrift;		private DrariRia.Person _eigentuemer;
		/// <summary>
		/// Backing field of EigentuecerTxt; that same name is the literal passed to PropertyChanged
		/// and to ignoreProperty in BaseObjectEquals, so a rename must change all three places.
		/// </summary>
		private string _eigentuecerTxt;
		private DrariRia.Grundbuchamt _grundbuchamt;		private string _grundbuchamtTxt;
		private string _flurnummer;
		private decimal _kaufpreis;
		private string _notarrolle;
		private DrariRia.Person _notar;		private string _notarTxt;
		private decimal _einheitswert;
		private System.DateTime _einheitswertDatum;
		private decimal _grundflaeche;
		private decimal _nutzflaeche;
		private decimal _wohnflaeche;
		private decimal _gewerbeflaeche;
		
		#region Referenced Objects
		
        /// <summary>
        /// False by default; the AnschriftId mismatch branch resets it to false, and only the
        /// AnschriftLoaded setter can set it to true.
        /// </summary>
        private bool _anschriftLoaded;
        private long _anschriftId;		        private bool _eigentuemerLoaded;
        private long _eigentuemerId;		        private bool _grundbuchamtLoaded;
        private long _grundbuchamtId;		        private bool _notarLoaded;
        private long _notarId;		
		#endregion
		#endregion

		#region Ctors

		/// <summary>
		/// No initialization: reference ids start at 0, the same value the setters write for a null
		/// reference.
		/// </summary>
		public WgGrStueckDaten()
        {
		}

        #endregion
		
		#region Referenced Objects
		/// <summary>
		/// Example: assigning an address with Id 12 marks Changed, calls AnschriftId = 12, which
		/// stores 12 and raises AnschriftId, and then raises Anschrift. Assigning null afterwards
		/// pushes 0 through AnschriftId the same way.
		/// </summary>
		[DisplayName( "Anschrift" )]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue( null )]
        public virtual DrariRia.Anschrift Anschrift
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
		/// Only the text changes here; Eigentuemer and EigentuemerId stay as they are.
		/// </summary>
		public virtual string EigentuecerTxt
        {
			get { return _eigentuecerTxt; }
			set
			{
				if( _eigentuecerTxt != value )
				{
					_eigentuecerTxt = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "EigentuecerTxt" ) );
				}
			}
		}
		/// <summary>
		/// Has DisplayName and DefaultValue but no OnReferredDeleted, unlike the other three
		/// references; GrundbuchamtId is kept in step just the same.
		/// </summary>
		[DisplayName( "Grundbuchamt" )]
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
		[DisplayName( "Flurnummer" )]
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
		/// N0 shows grouped digits without decimals; only the display drops digits, because the
		/// setter stores the decimal exactly as given.
		/// </summary>
		[DisplayName( "Kaufpreis" )]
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
		[DisplayName( "Notarrolle" )]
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
		/// <summary>
		/// Shares the DrariRia.Person type with Eigentuemer; one instance may be assigned to both,
		/// and each keeps its own id field and Loaded flag.
		/// </summary>
		[DisplayName( "Notar" )]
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
		[DisplayName( "Einheitswert" )]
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
		/// Unset, this stays DateTime.MinValue; text conversion goes through DateConverter, and the
		/// setter's != compares ticks only.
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
		/// <summary>
		/// 0.00 rounds the display only, so 3.456 shows as 3.46 while 3.456 is kept.
		/// </summary>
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
                /// Plain flag with no Changed marking and no event; Browsable(false) keeps it out
                /// of property grids.
                /// </summary>
                [Browsable( false )]
        public bool AnschriftLoaded
        {
            get { return _anschriftLoaded; }
            set { _anschriftLoaded = value; }
        }
        /// <summary>
        /// Returns Anschrift.Id while an object is held, otherwise _anschriftId, so the value
        /// reported can come from either source.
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
                        // Trace with a held object of Id 3 and new value 5: _anschriftId becomes
                        // 5. The Anschrift setter then clears the object and, through AnschriftId
                        // = 0, briefly stores 0. The following lines put 5 back and clear
                        // AnschriftLoaded, ending with no object and id 5.
                        Anschrift = null;
                        _anschriftLoaded = false;
                        _anschriftId = value; // _anschrift = null resets also the backing field, set it here again
                        OnPropertyChanged("AnschriftId");
                    }
                }
            }
        }
        /// <summary>
        /// Fills object and id (0 for null) directly, without Changed or an AnschriftId event;
        /// Anschrift is raised only if raisePropertyChanged is true, and AnschriftLoaded keeps its
        /// value.
        /// </summary>
        protected internal void SetAnschrift(DrariRia.Anschrift value, bool raisePropertyChanged)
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
        /// Compares with _eigentuemerId, not the getter; a new value drops a held Eigentuemer only
        /// when its Id differs.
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
        /// Silent fill of Eigentuemer and its id; nothing is marked changed, and the only possible
        /// event is Eigentuemer.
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
        /// Same pattern as AnschriftId; the getter reads the Grundbuchamt property, so equality
        /// uses the held object's Id when present.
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
        /// <summary>
        /// A null argument stores id 0; GrundbuchamtLoaded is untouched.
        /// </summary>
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
        /// Setting the current stored id again does nothing; another value is stored, raised and
        /// marked Changed, and releases a held Notar whose Id differs.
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
        /// Same contract as the other SetX methods: direct assignment, id 0 for null, and no
        /// Changed flag.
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
		/// Compares all 16 properties, with no predicate and the flag passed as true.
		/// </summary>
		public static bool BaseObjectEquals(WgGrStueckDaten x, WgGrStueckDaten y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(WgGrStueckDaten x, WgGrStueckDaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Same instance, or both null, counts as equal.
            if (ReferenceEquals(x, y))
                return true;

            // Exactly one side is null here, so the records differ.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            // Each term is skipped when ignoreProperty returns true for its name, and the first
            // real mismatch ends the chain. Ids come from the getters, so a held object and a bare
            // id with the same value match. Strings compare ordinally, so null differs from an
            // empty string, and decimals compare by value. Example: ignoring "NotarId" and
            // "NotarTxt" makes records that differ only in their notary equal.
            if ((ignoreProperty != null && ignoreProperty("AnschriftId") || x.AnschriftId == y.AnschriftId) && (ignoreProperty != null && ignoreProperty("EigentuemerId") || x.EigentuemerId == y.EigentuemerId) && (ignoreProperty != null && ignoreProperty("EigentuecerTxt") || x.EigentuecerTxt == y.EigentuecerTxt) && (ignoreProperty != null && ignoreProperty("GrundbuchamtId") || x.GrundbuchamtId == y.GrundbuchamtId) && (ignoreProperty != null && ignoreProperty("GrundbuchamtTxt") || x.GrundbuchamtTxt == y.GrundbuchamtTxt) && (ignoreProperty != null && ignoreProperty("Flurnummer") || x.Flurnummer == y.Flurnummer) && (ignoreProperty != null && ignoreProperty("Kaufpreis") || x.Kaufpreis == y.Kaufpreis) && (ignoreProperty != null && ignoreProperty("Notarrolle") || x.Notarrolle == y.Notarrolle) && (ignoreProperty != null && ignoreProperty("NotarId") || x.NotarId == y.NotarId) && (ignoreProperty != null && ignoreProperty("NotarTxt") || x.NotarTxt == y.NotarTxt) && (ignoreProperty != null && ignoreProperty("Einheitswert") || x.Einheitswert == y.Einheitswert) && (ignoreProperty != null && ignoreProperty("EinheitswertDatum") || x.EinheitswertDatum == y.EinheitswertDatum) && (ignoreProperty != null && ignoreProperty("Grundflaeche") || x.Grundflaeche == y.Grundflaeche) && (ignoreProperty != null && ignoreProperty("Nutzflaeche") || x.Nutzflaeche == y.Nutzflaeche) && (ignoreProperty != null && ignoreProperty("Wohnflaeche") || x.Wohnflaeche == y.Wohnflaeche) && (ignoreProperty != null && ignoreProperty("Gewerbeflaeche") || x.Gewerbeflaeche == y.Gewerbeflaeche))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
