/*
 * Holds the data fields of an Einheit record that points to a Haus and an EinheitArt. Each
 * property setter returns early on an equal value. Otherwise it stores the value, sets Changed and
 * raises a notification named after the property. The two references are paired with numeric ids:
 * the id getters prefer the loaded object's Id, and assigning a differing id drops a loaded object
 * whose Id no longer matches. SetHaus and SetEinheitart attach an object and its id without
 * touching Changed. BaseObjectEquals compares two instances property by property, and a predicate
 * can skip properties by name.
 */
using System;
using System.Xml.Serialization;
using System.Data.SqlClient;
using Vallalia.IO;
using Vallalia.Extensions;


using Vallalia.Hausverwaltung;
using Vallalia.Personenverwaltung;
using Vallalia.Buchhaltung;
using Vallalia.Texteverarbeitung;
using Vallalia.Mieteverwaltung;
using Vallalia.Beratung;
using Vallalia.ApplicationServices;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Serializable BaseObject subclass. The fields below back the properties of the same name.
	/// Haus and Einheitart are additionally tracked through _hausId and _einheitartId in the region
	/// further down.
	/// </summary>
	[System.Serializable()]
	public class Einheit : BaseObject
	{
		/// <summary>
		/// Loaded Haus object. While it is non-null, the HausId getter reports its Id instead of
		/// _hausId.
		/// </summary>
		private Haus _haus;
		private short _position;
		private System.Guid _positionGuid;
		private short _nummer;
		private string _bezeichnung;
		/// <summary>
		/// DateTime fields start at DateTime.MinValue until assigned, so two instances with an
		/// unset Beginn, Ende or offer date compare equal on those properties in BaseObjectEquals.
		/// </summary>
		private System.DateTime _beginn;
		private bool _nichtAbrechnen;
		private System.DateTime _ende;
		/// <summary>
		/// Loaded EinheitArt. While it is non-null, EinheitartId reports its Id instead of
		/// _einheitartId.
		/// </summary>
		private EinheitArt _einheitart;
		private bool _gewerblich;
		/// <summary>
		/// Decimal fields compare by numeric value in the setters and in BaseObjectEquals, so
		/// assigning 2.50m over a stored 2.5m counts as no change.
		/// </summary>
		private decimal _anteil;
		private decimal _anteilGarage;
		private decimal _wohnflaeche;
		private decimal _heizflaeche;
		private decimal _garagenflaeche;
		private int _anzahlZimmer;
		private int _anzahlGaragen;
		private string _buchungskennzeichen;
		private bool _zurVermietung;
		private System.DateTime _zurVermietungAb;
		private bool _zumVerkauf;
		private System.DateTime _zumVerkaufAb;
		private int _kostenstelle;
		private int _mandantKostenstelle;

		#region constructors
		/// <summary>
		/// All fields keep their type defaults: null references, ids of 0, false flags, zero
		/// numbers and MinValue dates.
		/// </summary>
		public Einheit() : base()
		{
		}
		#endregion

		#region properties
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Hausverwaltung.Haus Haus
		{
			get 
			{
				return this._haus;
			}
			// The reference is stored before HausId is assigned, so the nested HausId setter finds
			// _haus.Id equal to the new id and does not clear the object again. Example: assigning
			// a Haus with Id 12 while _hausId is 0 sets Changed, stores 12, raises HausId and then
			// raises Haus. Assigning null sets HausId to 0.
			set 
			{
				if (this._haus != value) 
				{
					this._haus = value;
					this.Changed = true;
					this.HausId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Haus"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Position
		{
			get 
			{
				return this._position;
			}
			set 
			{
				// An equal value returns early, so reassigning the current value neither sets
				// Changed nor raises PropertyChanged. Each setter in this class that sets Changed
				// uses the same guard.
				if (this._position != value) 
				{
					this._position = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
				}
			}
		}

		public virtual System.Guid PositionGuid
		{
			get 
			{
				return this._positionGuid;
			}
			set 
			{
				if (this._positionGuid != value) 
				{
					this._positionGuid = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Nummer
		{
			get 
			{
				return this._nummer;
			}
			set 
			{
				if (this._nummer != value) 
				{
					this._nummer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get 
			{
				return this._bezeichnung;
			}
			set 
			{
				// String != compares by value, so an equal string from another source is a no-op,
				// while null and the empty string count as different.
				if (this._bezeichnung != value) 
				{
					this._bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy"), System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual System.DateTime Beginn
		{
			get 
			{
				return this._beginn;
			}
			set 
			{
				if (this._beginn != value) 
				{
					this._beginn = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beginn"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool NichtAbrechnen
		{
			get 
			{
				return this._nichtAbrechnen;
			}
			set 
			{
				if (this._nichtAbrechnen != value) 
				{
					this._nichtAbrechnen = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NichtAbrechnen"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy"), System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual System.DateTime Ende
		{
			get 
			{
				return this._ende;
			}
			set 
			{
				if (this._ende != value) 
				{
					this._ende = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ende"));
				}
			}
		}

		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual EinheitArt Einheitart
		{
			get 
			{
				return this._einheitart;
			}
			set 
			{
				// Works like the Haus setter: the reference is stored first so the nested
				// EinheitartId assignment sees a matching Id, and null yields EinheitartId 0.
				if (this._einheitart != value) 
				{
					this._einheitart = value;
					this.Changed = true;
					this.EinheitartId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheitart"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Gewerblich
		{
			get 
			{
				return this._gewerblich;
			}
			set 
			{
				if (this._gewerblich != value) 
				{
					this._gewerblich = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gewerblich"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Anteil
		{
			get 
			{
				return this._anteil;
			}
			set 
			{
				if (this._anteil != value) 
				{
					this._anteil = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Anteil"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal AnteilGarage
		{
			get 
			{
				return this._anteilGarage;
			}
			set 
			{
				if (this._anteilGarage != value) 
				{
					this._anteilGarage = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnteilGarage"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Wohnflaeche
		{
			get 
			{
				return this._wohnflaeche;
			}
			set 
			{
				if (this._wohnflaeche != value) 
				{
					this._wohnflaeche = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wohnflaeche"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Heizflaeche
		{
			get 
			{
				return this._heizflaeche;
			}
			set 
			{
				if (this._heizflaeche != value) 
				{
					this._heizflaeche = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Heizflaeche"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Garagenflaeche
		{
			get 
			{
				return this._garagenflaeche;
			}
			set 
			{
				if (this._garagenflaeche != value) 
				{
					this._garagenflaeche = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Garagenflaeche"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int AnzahlZimmer
		{
			get 
			{
				return this._anzahlZimmer;
			}
			set 
			{
				if (this._anzahlZimmer != value) 
				{
					this._anzahlZimmer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlZimmer"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int AnzahlGaragen
		{
			get 
			{
				return this._anzahlGaragen;
			}
			set 
			{
				if (this._anzahlGaragen != value) 
				{
					this._anzahlGaragen = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlGaragen"));
				}
			}
		}

		public virtual string Buchungskennzeichen
		{
			get 
			{
				return this._buchungskennzeichen;
			}
			set 
			{
				if (this._buchungskennzeichen != value) 
				{
					this._buchungskennzeichen = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchungskennzeichen"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool ZurVermietung
		{
			get 
			{
				return this._zurVermietung;
			}
			set 
			{
				if (this._zurVermietung != value) 
				{
					this._zurVermietung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZurVermietung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy"), System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual System.DateTime ZurVermietungAb
		{
			get 
			{
				return this._zurVermietungAb;
			}
			set 
			{
				if (this._zurVermietungAb != value) 
				{
					this._zurVermietungAb = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZurVermietungAb"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool ZumVerkauf
		{
			get 
			{
				return this._zumVerkauf;
			}
			set 
			{
				if (this._zumVerkauf != value) 
				{
					this._zumVerkauf = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZumVerkauf"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy"), System.ComponentModel.TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		public virtual System.DateTime ZumVerkaufAb
		{
			get 
			{
				return this._zumVerkaufAb;
			}
			set 
			{
				if (this._zumVerkaufAb != value) 
				{
					this._zumVerkaufAb = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZumVerkaufAb"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int Kostenstelle
		{
			get 
			{
				return this._kostenstelle;
			}
			set 
			{
				if (this._kostenstelle != value) 
				{
					this._kostenstelle = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int MandantKostenstelle
		{
			get 
			{
				return this._mandantKostenstelle;
			}
			set 
			{
				if (this._mandantKostenstelle != value) 
				{
					this._mandantKostenstelle = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantKostenstelle"));
				}
			}
		}

		#region properties no database
		/// <summary>
		/// Plain flag that raises no notification and does not affect Changed. The HausId setter
		/// clears it when it drops a mismatched Haus; SetHaus and the Haus setter leave it
		/// unchanged.
		/// </summary>
		private bool _hausLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool HausLoaded
		{
			get { return _hausLoaded; }
			set { _hausLoaded = value; }
		}

		private long _hausId;
		public virtual long HausId
		{
			// Reads Haus.Id at call time whenever a Haus is attached. With none attached it
			// returns the stored id, which is 0 by default.
			get { return (Haus != null) ? Haus.Id : _hausId; }
			set
			{
				// The guard compares against the stored _hausId, not against the getter's result.
				if (_hausId == value)
					return;
				_hausId = value;
				// In this setter the notification is raised before Changed is set, the reverse of
				// the order used by the ordinary setters.
				OnPropertyChanged("HausId");

				Changed = true;

				// Drops a loaded Haus whose Id differs from the new id. Example with _haus.Id 5
				// and value 7: Haus = null runs the Haus setter, which assigns HausId = 0, sets
				// _hausId to 0, raises HausId and then raises Haus. After that, the flag is
				// cleared, _hausId is restored to 7 and HausId is raised again, so HausId reads 7
				// with no Haus loaded.
				if (_haus != null && _haus.Id != value)
				{
					Haus = null;
					_hausLoaded = false;
					_hausId = value;
					OnPropertyChanged("HausId");
				}
			}
		}

		/// <summary>
		/// Assigns the reference and the id directly, bypassing both property setters. Changed is
		/// not touched and no HausId notification is raised. Haus is announced only when
		/// raisePropertyChanged is true, and HausLoaded is left as it is.
		/// </summary>
		protected internal void SetHaus(Haus value, bool raisePropertyChanged)
{
			_haus = value;
			if (value == null)
				_hausId = 0;
			else
				_hausId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Haus");
		}

        /// <summary>
        /// Plain flag like HausLoaded. Only the EinheitartId setter clears it, when it drops a
        /// mismatched EinheitArt.
        /// </summary>
        private bool _einheitartLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool EinheitartLoaded
        {
            get { return _einheitartLoaded; }
            set { _einheitartLoaded = value; }
        }

		private long _einheitartId;
		public virtual long EinheitartId
		{
            // Applies the same rule as HausId: a loaded Einheitart's Id wins, otherwise the stored
            // id is returned.
            get { return (Einheitart != null) ? Einheitart.Id : _einheitartId; }
            set
            {
                if (_einheitartId == value)
                    return;
                _einheitartId = value;
                OnPropertyChanged("EinheitartId");

                Changed = true;

                // Mirrors HausId: clearing Einheitart re-enters this setter with 0, so
                // _einheitartId is restored to value afterwards and EinheitartId is raised a
                // second time.
                if (_einheitart != null && _einheitart.Id != value)
                {
                    Einheitart = null;
                    _einheitartLoaded = false;
                    _einheitartId = value;
                    OnPropertyChanged("EinheitartId");
                }
            }
        }

		/// <summary>
		/// Sets the reference and id together without marking Changed or raising EinheitartId.
		/// Einheitart is announced only on request.
		/// </summary>
		protected internal void SetEinheitart(EinheitArt value, bool raisePropertyChanged)
{
            _einheitart = value;
            if (value == null)
                _einheitartId = 0;
            else
                _einheitartId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Einheitart");
		}

        #endregion
        #endregion

        #region methods
		/// <summary>
		/// Passes true for the flag and no predicate, so every property in the chain takes part.
		/// </summary>
		public static bool BaseObjectEquals(Einheit x, Einheit y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Returns true for the same reference and false when exactly one side is null. Otherwise
		/// it returns true only if each property in the chain matches or is skipped because
		/// ignoreProperty returns true for its name. References are compared through HausId and
		/// EinheitartId, so two units holding different Haus instances with the same Id count as
		/// equal. Id and Changed are not among the compared properties.
		/// </summary>
		public static bool BaseObjectEquals(Einheit x, Einheit y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// The predicate is asked once per name, in this order, and only up to the first
			// mismatch. For example, Nummer 3 against Nummer 4 ends the comparison with false
			// unless ignoreProperty("Nummer") is true, and later names are then never asked.
			if ((ignoreProperty != null && ignoreProperty.Invoke("HausId")) || x.HausId == y.HausId)
				if ((ignoreProperty != null && ignoreProperty.Invoke("Position")) || x.Position == y.Position)
					if ((ignoreProperty != null && ignoreProperty.Invoke("PositionGuid")) || x.PositionGuid == y.PositionGuid)
						if ((ignoreProperty != null && ignoreProperty.Invoke("Nummer")) || x.Nummer == y.Nummer)
							if ((ignoreProperty != null && ignoreProperty.Invoke("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
								if ((ignoreProperty != null && ignoreProperty.Invoke("Beginn")) || x.Beginn == y.Beginn)
									if ((ignoreProperty != null && ignoreProperty.Invoke("NichtAbrechnen")) || x.NichtAbrechnen == y.NichtAbrechnen)
										if ((ignoreProperty != null && ignoreProperty.Invoke("Ende")) || x.Ende == y.Ende)
											if ((ignoreProperty != null && ignoreProperty.Invoke("EinheitartId")) || x.EinheitartId == y.EinheitartId)
												if ((ignoreProperty != null && ignoreProperty.Invoke("Gewerblich")) || x.Gewerblich == y.Gewerblich)
													if ((ignoreProperty != null && ignoreProperty.Invoke("Anteil")) || x.Anteil == y.Anteil)
														if ((ignoreProperty != null && ignoreProperty.Invoke("AnteilGarage")) || x.AnteilGarage == y.AnteilGarage)
															if ((ignoreProperty != null && ignoreProperty.Invoke("Wohnflaeche")) || x.Wohnflaeche == y.Wohnflaeche)
																if ((ignoreProperty != null && ignoreProperty.Invoke("Heizflaeche")) || x.Heizflaeche == y.Heizflaeche)
																	if ((ignoreProperty != null && ignoreProperty.Invoke("Garagenflaeche")) || x.Garagenflaeche == y.Garagenflaeche)
																		if ((ignoreProperty != null && ignoreProperty.Invoke("AnzahlZimmer")) || x.AnzahlZimmer == y.AnzahlZimmer)
																			if ((ignoreProperty != null && ignoreProperty.Invoke("AnzahlGaragen")) || x.AnzahlGaragen == y.AnzahlGaragen)
																				if ((ignoreProperty != null && ignoreProperty.Invoke("Buchungskennzeichen")) || x.Buchungskennzeichen == y.Buchungskennzeichen)
																					if ((ignoreProperty != null && ignoreProperty.Invoke("ZurVermietung")) || x.ZurVermietung == y.ZurVermietung)
																						if ((ignoreProperty != null && ignoreProperty.Invoke("ZurVermietungAb")) || x.ZurVermietungAb == y.ZurVermietungAb)
																							if ((ignoreProperty != null && ignoreProperty.Invoke("ZumVerkauf")) || x.ZumVerkauf == y.ZumVerkauf)
																								if ((ignoreProperty != null && ignoreProperty.Invoke("ZumVerkaufAb")) || x.ZumVerkaufAb == y.ZumVerkaufAb)
																									if ((ignoreProperty != null && ignoreProperty.Invoke("Kostenstelle")) || x.Kostenstelle == y.Kostenstelle)
																										if ((ignoreProperty != null && ignoreProperty.Invoke("MandantKostenstelle")) || x.MandantKostenstelle == y.MandantKostenstelle)
																											return true;
			// Reached as soon as any property that is not ignored differs.
			return false;
		}


		#endregion
	}
}
