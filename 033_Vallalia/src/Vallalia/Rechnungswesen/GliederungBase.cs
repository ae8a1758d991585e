using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Common;
using DrariRia;
using Vallalia.Sys;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Encapsulates data for Gliederung entities.
	/// </summary>
	[Serializable]
	[Vallalia.ComponentModel.PurgeHook("Vallalia.Rechnungswesen.GliederungBasePurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8" )]
	public class GliederungBase : BaseObject
	{
		#region Members

		// Data.
		private int _nummer;
		private int _vbNummer;
		private GliederungsArt _vbArt;
		private string _bezeichnung;
		private DrariRia.Mandant _mandant;
		private GliederungBase _archivGliederung;
		private ArchivKennzeichnen _archivKz;
		private int _fontStyleDefault;
		private double _fontSizeDefault;
		private string _fontNameDefault;
		private DateTime _importUpdateTime;
		private string _bMTabelle;
		private bool _hilfsgliederung;
		private Abschlussarten _abschlussart;
		private int _taxonomieTyp;
		private string _seitenraenderHoch;
		private string _seitenraenderQuer;
		private Gliederungstyp _typ;
		private GliederungKontenPruefung _kontenpruefung;
		private int _disconnectedProperties;
		private bool _archivabgleichV2;
		private string _gliederungFuer;
		private string _berichtsfachbereiche;
		private string _importUpdateZusatzinfos;
		private int _versionZaehler;
		private bool _keinArchivabgleich;
		private bool _autoArchivabgleich;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GliederungBase"/> class.
		/// </summary>
		public GliederungBase()
		{
		}

		#endregion

		#region Properties

		[Vallalia.ComponentModel.Required( true )]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set
			{
				// Changed and PropertyChanged are raised only on a real change. Writing back the
				// same value leaves the entity unmodified.
				if ( _nummer != value )
				{
					_nummer = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Nummer" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int VbNummer
		{
			get { return _vbNummer; }
			set
			{
				if ( _vbNummer != value )
				{
					_vbNummer = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "VbNummer" ) );
				}
			}
		}

		public virtual GliederungsArt VbArt
		{
			get { return _vbArt; }
			set
			{
				if ( _vbArt != value )
				{
					_vbArt = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "VbArt" ) );
				}
			}
		}

		[Vallalia.ComponentModel.Required( true )]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if ( _bezeichnung != value )
				{
					_bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Bezeichnung" ) );
				}
			}
		}

		[Vallalia.ComponentModel.OnReferredDeleted( Vallalia.ComponentModel.DeleteReferrerAction.Cascade )]
		[System.ComponentModel.DefaultValue( null )]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if ( _mandant != value )
				{
					_mandant = value;
					this.Changed = true;
					// This keeps the id in step with the object. Null gives 0, which is the "no
					// client" id used throughout this class.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Mandant" ) );
				}
			}
		}
		/// <summary>
		/// Only use this method internal inside of VallaliaRechnungswesen assembly!!!
		/// </summary>/// <param name="raisePropertyChanged">True to raise propertychanged otherwise it will save silently.</param>
		protected internal void SetMandant(DrariRia.Mandant value, 
		bool raisePropertyChanged)
		{
			// Unlike the property setter, this does not set Changed, so the assignment is not
			// reported as an edit. Property change is raised only on request.
			_mandant = value;
			if ( value == null )
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("Mandant");
			}
		}
		[Vallalia.ComponentModel.OnReferredDeleted( Vallalia.ComponentModel.DeleteReferrerAction.SetNull )]
		[System.ComponentModel.DefaultValue( null )]
		public virtual GliederungBase ArchivGliederung
		{
			get { return _archivGliederung; }
			set
			{
				if ( _archivGliederung != value )
				{
					_archivGliederung = value;
					this.Changed = true;
					ArchivGliederungId = value != null ? value.Id : 0;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ArchivGliederung" ) );
				}
			}
		}
		/// <summary>
		/// Only use this method internal inside of VallaliaRechnungswesen assembly!!!
		/// </summary>/// <param name="raisePropertyChanged">True to raise propertychanged otherwise it will save silently.</param>
		protected internal void SetArchivGliederung(GliederungBase value, 
		bool raisePropertyChanged)
		{
			// This does not set Changed, so loading or linking internally does not mark the entity
			// as edited.
			_archivGliederung = value;
			if ( value == null )
			{
				_archivGliederungId = 0;
			}
			else
			{
				_archivGliederungId = value.Id;
			}
			
			if (raisePropertyChanged == true)
			{
				OnPropertyChanged("ArchivGliederung");
			}
		}
		public virtual ArchivKennzeichnen ArchivKz
		{
			get { return _archivKz; }
			set
			{
				if ( _archivKz != value )
				{
					_archivKz = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ArchivKz" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int FontStyleDefault
		{
			get { return _fontStyleDefault; }
			set
			{
				if ( _fontStyleDefault != value )
				{
					_fontStyleDefault = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FontStyleDefault" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual double FontSizeDefault
		{
			get { return _fontSizeDefault; }
			set
			{
				// A plain double comparison is used, so NaN never compares equal and assigning NaN
				// always counts as a change.
				if ( _fontSizeDefault != value )
				{
					_fontSizeDefault = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FontSizeDefault" ) );
				}
			}
		}

		public virtual string FontNameDefault
		{
			get { return _fontNameDefault; }
			set
			{
				if ( _fontNameDefault != value )
				{
					_fontNameDefault = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "FontNameDefault" ) );
				}
			}
		}

		public virtual DateTime ImportUpdateTime
		{
			get { return _importUpdateTime; }
			set
			{
				if ( _importUpdateTime != value )
				{
					_importUpdateTime = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ImportUpdateTime" ) );
				}
			}
		}

		public virtual string BMTabelle
		{
			get { return _bMTabelle; }
			set
			{
				if ( _bMTabelle != value )
				{
					_bMTabelle = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "BMTabelle" ) );
				}
			}
		}

		[System.ComponentModel.TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter ) )]
		public virtual bool Hilfsgliederung
		{
			get { return _hilfsgliederung; }
			set
			{
				if ( _hilfsgliederung != value )
				{
					_hilfsgliederung = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Hilfsgliederung" ) );
				}
			}
		}

		public virtual Abschlussarten Abschlussart
		{
			get { return _abschlussart; }
			set
			{
				if ( _abschlussart != value )
				{
					_abschlussart = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Abschlussart" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int TaxonomieTyp
		{
			get { return _taxonomieTyp; }
			set
			{
				if ( _taxonomieTyp != value )
				{
					_taxonomieTyp = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "TaxonomieTyp" ) );
				}
			}
		}

		public virtual string SeitenraenderHoch
		{
			get { return _seitenraenderHoch; }
			set
			{
				if ( _seitenraenderHoch != value )
				{
					_seitenraenderHoch = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "SeitenraenderHoch" ) );
				}
			}
		}

		public virtual string SeitenraenderQuer
		{
			get { return _seitenraenderQuer; }
			set
			{
				if ( _seitenraenderQuer != value )
				{
					_seitenraenderQuer = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "SeitenraenderQuer" ) );
				}
			}
		}

		public virtual Gliederungstyp Typ
		{
			get { return _typ; }
			set
			{
				if ( _typ != value )
				{
					_typ = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Typ" ) );
				}
			}
		}

		public virtual GliederungKontenPruefung Kontenpruefung
		{
			get { return _kontenpruefung; }
			set
			{
				if ( _kontenpruefung != value )
				{
					_kontenpruefung = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Kontenpruefung" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int DisconnectedProperties
		{
			get { return _disconnectedProperties; }
			set
			{
				if ( _disconnectedProperties != value )
				{
					_disconnectedProperties = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "DisconnectedProperties" ) );
				}
			}
		}

		[System.ComponentModel.TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter ) )]
		public virtual bool ArchivabgleichV2
		{
			get { return _archivabgleichV2; }
			set
			{
				if ( _archivabgleichV2 != value )
				{
					_archivabgleichV2 = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ArchivabgleichV2" ) );
				}
			}
		}

		public virtual string GliederungFuer
		{
			get { return _gliederungFuer; }
			set
			{
				if ( _gliederungFuer != value )
				{
					_gliederungFuer = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "GliederungFuer" ) );
				}
			}
		}

		public virtual string Berichtsfachbereiche
		{
			get { return _berichtsfachbereiche; }
			set
			{
				if ( _berichtsfachbereiche != value )
				{
					_berichtsfachbereiche = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Berichtsfachbereiche" ) );
				}
			}
		}

		public virtual string ImportUpdateZusatzinfos
		{
			get { return _importUpdateZusatzinfos; }
			set
			{
				if ( _importUpdateZusatzinfos != value )
				{
					_importUpdateZusatzinfos = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "ImportUpdateZusatzinfos" ) );
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int VersionZaehler
		{
			get { return _versionZaehler; }
			set
			{
				if ( _versionZaehler != value )
				{
					_versionZaehler = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "VersionZaehler" ) );
				}
			}
		}

		[System.ComponentModel.TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter ) )]
		public virtual bool KeinArchivabgleich
		{
			get { return _keinArchivabgleich; }
			set
			{
				if ( _keinArchivabgleich != value )
				{
					_keinArchivabgleich = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "KeinArchivabgleich" ) );
				}
			}
		}

		[System.ComponentModel.TypeConverter( typeof( Vallalia.ComponentModel.JaNeinConverter ) )]
		public virtual bool AutoArchivabgleich
		{
			get { return _autoArchivabgleich; }
			set
			{
				if ( _autoArchivabgleich != value )
				{
					_autoArchivabgleich = value;
					this.Changed = true;
					OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "AutoArchivabgleich" ) );
				}
			}
		}

        #endregion

        #region LazyLoading

        private bool _mandantLoaded;

        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;

        public virtual long MandantId
        {
            // A loaded Mandant takes priority over the stored id, so the returned id always
            // matches the object that is held.
            get { return Mandant != null ? Mandant.Id : _mandantId; }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    this.Changed = true;

                    // If the new id does not match the loaded Mandant, the object is dropped and
                    // the loaded flag is reset so that it is reloaded on demand. Setting Mandant
                    // to null also makes its setter write MandantId as 0, so the id has to be put
                    // back right after.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        Mandant = null;
                        MandantLoaded = false; 
                        // This restores the id that the Mandant = null call just overwrote with 0.
                        // Without it the requested id would be lost.
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        private bool _archivGliederungLoaded;

        [System.ComponentModel.Browsable(false)]
        public bool ArchivGliederungLoaded
        {
            get { return _archivGliederungLoaded; }
            set { _archivGliederungLoaded = value; }
        }

        private long _archivGliederungId;

        public virtual long ArchivGliederungId
        {
            // A loaded archive layout takes priority over the stored id.
            get { return ArchivGliederung != null ? ArchivGliederung.Id : _archivGliederungId; }
            set
            {
                if (_archivGliederungId != value)
                {
                    _archivGliederungId = value;
                    OnPropertyChanged("ArchivGliederungId");
                    this.Changed = true;

                    // This works the same way as MandantId: the loaded archive layout is dropped
                    // when its id differs, and the id is restored afterwards because the setter
                    // resets it to 0.
                    if (_archivGliederung != null && _archivGliederung.Id != value)
                    {
                        ArchivGliederung = null;
                        ArchivGliederungLoaded = false; 
                        _archivGliederungId = value;
                        OnPropertyChanged("ArchivGliederungId");
                    }
                }
            }
        }

        #endregion LazyLoading

        #region ToString, Equals, GetHashCode

        /// <summary>
        /// Returns the designation of the instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // string.Concat turns a null Bezeichnung into an empty string, so ToString never
            // returns null.
            return string.Concat( Bezeichnung );
        }

        /// <summary>
        /// Tests whether two <see cref="GliederungBase"/> instances are equivalent by
		/// comparing all properties.
        /// </summary>
        /// <remarks>Currently the procedure is calling <see cref="BaseObjectEquals(GliederungBase, GliederungBase, bool, System.Predicate{string})" />
		/// with <paramref name="treatNullAndEmptyArrayAsEqual"/> set to true.</remarks>
		/// <param name="x">First instance to compare.</param>
		/// <param name="y">Second instance to compare.</param>
		/// <returns>True when both instances are regarded as the same.</returns>
		public static bool BaseObjectEquals( GliederungBase x, GliederungBase y )
		{
			return BaseObjectEquals( x, y, true, null );
		}
		/// <summary>
        /// Tests whether two <see cref="GliederungBase"/> instances are equivalent by
		/// comparing all properties.
        /// </summary>
		/// <param name="x">First instance to compare.</param>
		/// <param name="y">Second instance to compare.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Indicates if an empty array is regarded as equal to null.
		/// When false an empty array will not match a null array</param>
		/// <param name="ignoreProperty">Method used to determine if a property should be ignored while determining if two instances are equal.
		/// It must always return true or false if this parameter is assigned.</param>
		/// <returns>True when both instances are regarded as the same.</returns>
		public static bool BaseObjectEquals( GliederungBase x, GliederungBase y, 
        bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null )
        {
			// The same instance, or two nulls, counts as equal. If exactly one side is null, the
			// result is false.
			if ( object.ReferenceEquals( x, y ) )
				return true;

			if ( object.ReferenceEquals( x, null )
                || object.ReferenceEquals( y, null ) )
                return false;

			// Each property is skipped when ignoreProperty returns true for its name. The client
			// and archive layout are compared by id, not by reference, so separately loaded copies
			// can still be equal. treatNullAndEmptyArrayAsEqual is not read here because this type
			// has no array properties.
			if ( ( ( ignoreProperty != null && ignoreProperty( "Nummer" ) )
					|| ( x.Nummer == y.Nummer ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "VbNummer" ) )
					|| ( x.VbNummer == y.VbNummer ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "VbArt" ) )
					|| ( x.VbArt == y.VbArt )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "Bezeichnung" ) )
					|| ( x.Bezeichnung == y.Bezeichnung ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "MandantId" ) )
					|| ( x.MandantId == y.MandantId )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "ArchivGliederungId" ) )
					|| ( x.ArchivGliederungId == y.ArchivGliederungId )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "ArchivKz" ) )
					|| ( x.ArchivKz == y.ArchivKz )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "FontStyleDefault" ) )
					|| ( x.FontStyleDefault == y.FontStyleDefault ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "FontSizeDefault" ) )
					|| ( x.FontSizeDefault == y.FontSizeDefault ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "FontNameDefault" ) )
					|| ( x.FontNameDefault == y.FontNameDefault ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "ImportUpdateTime" ) )
					|| ( x.ImportUpdateTime == y.ImportUpdateTime ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "BMTabelle" ) )
					|| ( x.BMTabelle == y.BMTabelle ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "Hilfsgliederung" ) )
					|| ( x.Hilfsgliederung == y.Hilfsgliederung ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "Abschlussart" ) )
					|| ( x.Abschlussart == y.Abschlussart )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "TaxonomieTyp" ) )
					|| ( x.TaxonomieTyp == y.TaxonomieTyp ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "SeitenraenderHoch" ) )
					|| ( x.SeitenraenderHoch == y.SeitenraenderHoch ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "SeitenraenderQuer" ) )
					|| ( x.SeitenraenderQuer == y.SeitenraenderQuer ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "Typ" ) )
					|| ( x.Typ == y.Typ )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "Kontenpruefung" ) )
					|| ( x.Kontenpruefung == y.Kontenpruefung )
					)
					&& ( ( ignoreProperty != null && ignoreProperty( "DisconnectedProperties" ) )
					|| ( x.DisconnectedProperties == y.DisconnectedProperties ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "ArchivabgleichV2" ) )
					|| ( x.ArchivabgleichV2 == y.ArchivabgleichV2 ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "GliederungFuer" ) )
					|| ( x.GliederungFuer == y.GliederungFuer ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "Berichtsfachbereiche" ) )
					|| ( x.Berichtsfachbereiche == y.Berichtsfachbereiche ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "ImportUpdateZusatzinfos" ) )
					|| ( x.ImportUpdateZusatzinfos == y.ImportUpdateZusatzinfos ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "VersionZaehler" ) )
					|| ( x.VersionZaehler == y.VersionZaehler ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "KeinArchivabgleich" ) )
					|| ( x.KeinArchivabgleich == y.KeinArchivabgleich ) )
					&& ( ( ignoreProperty != null && ignoreProperty( "AutoArchivabgleich" ) )
					|| ( x.AutoArchivabgleich == y.AutoArchivabgleich ) ) )
					return true;
			else
				return false;
        }
		#endregion ToString, Equals, GetHashCode

        #region IsBilRUG

        /// <summary>
        /// Liefert ein Wert zurück der die Information enthält, ob es sich um eine BilRUG Gliederung handelt.
        /// </summary>
        public bool IsBilRUG
        {
            // The type is detected by a substring match on the name, ignoring case. A null
            // Bezeichnung throws here when Typ is Bilanz.
            get { return Typ == Gliederungstyp.Bilanz && (Bezeichnung.IndexOf("bilrug", StringComparison.OrdinalIgnoreCase) > -1 || Bezeichnung.IndexOf("ifrs", StringComparison.OrdinalIgnoreCase) > -1); }
        }

        #endregion

        #region IsUKV

        /// <summary>
        /// Liefert ein Wert zurück der die Information enthält, ob es sich um eine UKV Gliederung handelt.
        /// </summary>
        public bool IsUKV
        {
            // The UKV check uses the same name-based detection and has the same null rule for
            // Bezeichnung.
            get { return Typ == Gliederungstyp.Bilanz && Bezeichnung.IndexOf("ukv", StringComparison.OrdinalIgnoreCase) > -1; }
        }

        #endregion

        #region IsDiFin

        /// <summary>
        /// Liefert ein Wert zurück der die Information enthält, ob es sich um eine DiFin Gliederung handelt.
        /// </summary>
        public bool IsDiFin
        {
            // The DiFin check uses the same name-based detection and has the same null rule for
            // Bezeichnung.
            get { return Typ == Gliederungstyp.Bilanz && Bezeichnung.IndexOf("difin", StringComparison.OrdinalIgnoreCase) > -1; }
        }

        #endregion

        #region IsDefaultAssignableArchivGliederung

        /// <summary>
        /// Liefert ein Wert zurück der die Information enthält, ob hierzu automatisch Zuordnungen zu Archivgliederungen erzeugt werden dürfen.
        /// (Im Bilanzarchiv steht hier die passenden EBilanz-Gliedeurungen)
        /// </summary>
        public bool IsDefaultAssignableArchivGliederung
        {
            get { return Typ == Gliederungstyp.Bilanz || Typ == Gliederungstyp.BWA; }
        }

        #endregion

        #region GliederungFuer (Serialisierung)


        /// <summary>
        /// Liefert die gespeicherten Daten der Eigenschaft GliederungFuer als Aufgespaltene Daten.
        /// </summary>
        /// <param name="formIch">"true - es wird § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet, false - es wird § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; Null - keine Werteauswertung w鋒e erforderlich;</param>
        /// <param name="rechtsformen">Zulässige Rechtsformen. Ein leere Lister bedeuten alle Rechtsformen.</param>
        /// <param name="groessenklassen">Zulässige Größenklassen nach HGB. Ein leere Lister bedeuten alle Grö鋞enklassen.</param>
        /// <param name="onlySb">True - es wird ausschließlich die SB-Version des § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet; False - es wird ausschließlich § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; NULL - keine Auswertung mit Rücksicht auf SB erforderlich.</param>
		public void GetGliederungFuer(out bool? formIch, out List<Rechtsformen> rechtsformen, out List<RechtsformGroessenklassen> groessenklassen, out bool? onlySb, out List<long> kontenplanNrs, out EBilanzVersionen? mindestEBilVers)
		{
            // This reads the stored GliederungFuer value using the rules of the static overload.
            GetGliederungFuer(GliederungFuer, out formIch, out rechtsformen, out groessenklassen, out onlySb, out kontenplanNrs, out mindestEBilVers);
		}
        /// <summary>
        /// Liefert die die serialisierten Daten einer Zuordnung einer Gliederung als Aufgespaltene Daten.
        /// </summary>
        /// <param name="brf">Serialisierte Zuordnung.</param>
        /// <param name="formIch">"true - es wird § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet, false - es wird § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; Null - keine Werteauswertung w鋒e erforderlich;</param>
        /// <param name="rechtsformen">Zulässige Rechtsformen. Ein leere Lister bedeuten alle Rechtsformen.</param>
        /// <param name="groessenklassen">Zulässige Größenklassen nach HGB. Ein leere Lister bedeuten alle Grö鋞enklassen.</param>
        /// <param name="onlySb">True - es wird ausschließlich die SB-Version des § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet; False - es wird ausschließlich § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; NULL - keine Auswertung mit Rücksicht auf SB erforderlich.</param>
		public static void GetGliederungFuer(string brf, out bool? formIch, out List<Rechtsformen> rechtsformen, out List<RechtsformGroessenklassen> groessenklassen, out bool? onlySb, out List<long> kontenplanNrs, out EBilanzVersionen? mindestEBilVers)
		{
			// Every out value gets its default before the empty-input return, so callers always
			// receive non-null lists. A null or empty string means no restriction at all.
			formIch = null;
			rechtsformen = new List<Rechtsformen>();
			groessenklassen = new List<RechtsformGroessenklassen>();
			onlySb = null;
			kontenplanNrs = new List<long>();
			mindestEBilVers = null;
            if (string.IsNullOrEmpty(brf))
                return;

            // The six pipe-separated fields are, in order: formIch, legal forms, size classes,
            // onlySb, account plan numbers, minimum e-filing version. StringSplitOptions.None
            // keeps empty fields, so each field keeps its position even when an earlier one is
            // blank. Example: "true|1,2||false|5|" gives split.Length 6 with fields 2 and 5 empty.
            string[] split = brf.Split(new string[] { "|" }, StringSplitOptions.None);
            // Each field is read only if the string is long enough, so a shorter string is still
            // accepted. Example: "false|3" sets formIch and legal forms and leaves the rest at
            // their defaults.
            if (split.Length >= 1)
            {
                string a1 = split[0].Trim();
                if (!string.IsNullOrEmpty(a1))
                {
                    // Only "true" or "false" (any case) are recognised. Any other text leaves
                    // formIch null, the same as an empty field.
                    if (a1.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        formIch = true;
                    }
                    else if (a1.Equals("false", StringComparison.OrdinalIgnoreCase))
                    {
                        formIch = false;
                    }
                }
            }
            if (split.Length >= 2) //rechtsformen
            {
                string[] rfs = split[1].Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string rf in rfs)
                {
                    int rfNr;
                    // Entries that are not numbers or are not defined in Rechtsformen are skipped
                    // silently, so a bad entry never makes the whole read fail.
                    if (int.TryParse(rf.Trim(), out rfNr) && Enum.IsDefined(typeof(Rechtsformen), rfNr))
                    {
                        Rechtsformen rechtsform = (Rechtsformen)rfNr;
                        switch (rechtsform)
                        {
                            // Undefiniert and Custom are never returned, even if they are stored.
                            // An empty result list means all legal forms.
                            case Rechtsformen.Undefiniert: //wird nicht inkludiert
                            case Rechtsformen.Custom:
                                continue; //nicht zu includieren
                        }

                        // Legal forms and account plan numbers are de-duplicated here. Size
                        // classes are not, so "2,2" yields two entries.
                        if (!rechtsformen.Contains(rechtsform))
                            rechtsformen.Add(rechtsform);
                    }
                }
            }
            if (split.Length >= 3)
            {
                string[] groessenklassen_ = split[2].Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string groessenklasse_ in groessenklassen_)
                {
                    int groessenklasseNr;
                    if (int.TryParse(groessenklasse_.Trim(), out groessenklasseNr) && Enum.IsDefined(typeof(RechtsformGroessenklassen), groessenklasseNr))
                    {
                        RechtsformGroessenklassen groessenklasse = (RechtsformGroessenklassen)groessenklasseNr;
                        // The default size class value is dropped, just as Undefiniert is dropped
                        // for legal forms.
                        if (groessenklasse == default(RechtsformGroessenklassen)) continue; //wird nicht inkludiert
                        groessenklassen.Add(groessenklasse);
                    }
                }
            }

            if (split.Length >= 4)
            {
                string a4 = split[3].Trim();
                if (!string.IsNullOrEmpty(a4))
                {
                    if (a4.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        onlySb = true;
                    }
                    else if (a4.Equals("false", StringComparison.OrdinalIgnoreCase))
                    {
                        onlySb = false;
                    }
                }
            }
            if (split.Length >= 5) //kontenplanNrs
            {
                string[] nrs = split[4].Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string kontenplanNr in nrs)
                {
                    long nr;
                    if (long.TryParse(kontenplanNr.Trim(), out nr) && !kontenplanNrs.Contains(nr))
                        kontenplanNrs.Add(nr);
                }
            }
            if (split.Length >= 6)
            {
                string ebil = split[5].Trim();
                int mindestEBilVer;
                // The version is accepted only if it is an integer defined in EBilanzVersionen;
                // otherwise mindestEBilVers stays null.
                if (!string.IsNullOrEmpty(ebil) && int.TryParse(ebil, out mindestEBilVer) && Enum.IsDefined(typeof(EBilanzVersionen), mindestEBilVer))
                    mindestEBilVers = (EBilanzVersionen)mindestEBilVer;
            }
		}

        /// <summary>
        /// Serialisiert die übergebene Zuordnung so dass sie in der Eigenschaft <see cref="GliederungFuer"/> gespeichert werden kann.
        /// </summary>
        /// <param name="formIch">"true - es wird § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet, false - es wird § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; Null - keine Werteauswertung w鋒e erforderlich;</param>
        /// <param name="rechtsformen">Zulässige Rechtsformen. Ein leere Lister bedeuten alle Rechtsformen.</param>
        /// <param name="groessenklassen">Zulässige Größenklassen nach HGB. Ein leere Lister bedeuten alle Grö鋞enklassen.</param>
		/// <param name="onlySb">True - es wird ausschließlich die SB-Version des § 266 HGB (mit gesamter Untergliederung) bzw § 275 HGB (schematischer Aufbau des Anhangs) verwendet; False - es wird ausschließlich § 266 HGB (ohne gesamte Untergliederung) bzw § 275 HGB (Gesamtkostenverfahren) verwendet; NULL - keine Auswertung mit Rücksicht auf SB erforderlich.</param>
        public void SetGliederungFuer(bool? formIch, IEnumerable<Rechtsformen> rechtsformen, IEnumerable<RechtsformGroessenklassen> groessenklassen, bool? onlySb, IEnumerable<long> kontenplanNrs, EBilanzVersionen? mindestEBilVers)
		{
			string formIchStr = string.Empty;
			// A null formIch becomes an empty field, which round-trips back to null.
			if( formIch == true ) formIchStr = "true";
			else if( formIch == false ) formIchStr = "false";

            string rfs = String.Empty;
            // A null list is written the same as an empty one, which the reader treats as "all
            // legal forms". Undefiniert or Custom are written as passed, but the reader drops
            // them.
            foreach (Rechtsformen rechtsform in rechtsformen ?? new Rechtsformen[] { })
                rfs = Strings.AppendText(rfs, ",") + ((int)rechtsform).ToString();

            string gs = String.Empty;
            foreach (RechtsformGroessenklassen groessenklasse in groessenklassen ?? new RechtsformGroessenklassen[] { })
                gs = Strings.AppendText(gs, ",") + ((int)groessenklasse).ToString();

            string onlySbStr = string.Empty;
			if( onlySb == true ) onlySbStr = "true";
			else if( onlySb == false ) onlySbStr = "false";

            string kontenplanNrsStr = string.Empty;
            foreach (long kontenplanNr in kontenplanNrs ?? new long[] { })
                kontenplanNrsStr = Strings.AppendText(kontenplanNrsStr, ",") + kontenplanNr;

            // A null version becomes an empty field, which the reader turns back into null.
            string mindestEBilVersStr = mindestEBilVers.HasValue ? ((int)mindestEBilVers).ToString() : String.Empty;

			// Always writes all six fields, so the reader finds every field in its position.
			// Example: formIch true, legal forms {1,2}, nothing else gives "true|1,2||||". No
			// escaping is done, so the writer relies on the values never containing "|" or ",".
			GliederungFuer = formIchStr + "|" + rfs + "|" + gs + "|" + onlySbStr + "|" + kontenplanNrsStr + "|" + mindestEBilVersStr;
		}
		#endregion

		#region Berichtsfachbereiche (Serialisierung)

        /// <summary>
        /// Liefert die gespeicherten Daten der Eigenschaft <see cref="Berichtsfachbereiche"/> als Aufgespaltene Daten.
        /// </summary>
        public void GetBerichtsfachbereiche(out List<short> fachbereicheNr)
        {
            fachbereicheNr = new List<short>();
            string brfbs = Berichtsfachbereiche;
            if (string.IsNullOrEmpty(brfbs))
                return;

            // Empty entries between commas are skipped. Non-numeric entries and values outside the
            // short range are ignored, and duplicates are removed. Example: "3, 3,x,70000" gives
            // [3].
            string[] split = brfbs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string b in split)
            {
                short nr;
                if (short.TryParse(b.Trim(), out nr) && !fachbereicheNr.Contains(nr))
                    fachbereicheNr.Add(nr);
            }
        }

        /// <summary>
        /// Serialisiert die übergebenen Berichtsfachbereiche so dass sie in der Eigenschaft <see cref="Berichtsfachbereiche"/> gespeichert werden können.
        /// </summary>
        /// <param name="fachbereicheNr">Gewünschte Berichtsfachbereiche der Gliederung.</param>
        public void SetBerichtsfachbereiche(IEnumerable<short> fachbereicheNr)
        {
            string brfbs = string.Empty;
            // A null input gives an empty string, which the reader returns as an empty list.
            // Duplicates are written as passed.
            foreach (short fachbereich in fachbereicheNr ?? new short[] { })
                brfbs = Strings.AppendText(brfbs, ",") + fachbereich;

            Berichtsfachbereiche = brfbs;
        }

        #endregion
	}
}
