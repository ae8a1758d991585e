namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
	/// Objekt für die Tabelle opos_buchung.
    /// </summary>
    [PurgeHook("Vallalia.Rechnungswesen.OposBuchungPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    [SerializableAttribute()]
    public class OposBuchung: BaseObject
    {
		/// <summary>
		/// Standard-Konstruktor.
		/// </summary>
		public OposBuchung()  { }

		#region not saved in database
		/// <summary>
		/// Created per instance and never stored, so it tells apart new bookings that still share
		/// Id 0; it differs after every deserialisation.
		/// </summary>
		public Guid TemporaryGuid { get; } = Guid.NewGuid();
		#endregion

        #region fields 
        private OposZahlungsplan _oposZahlungsplan = default(OposZahlungsplan);
        private BuchungBilanzBase _buchung = default(BuchungBilanzBase);
        /// <summary>
        /// Running number of the booking; it takes part in BaseObjectEquals.
        /// </summary>
        private int _zaehler = default(int);
        private DateTime _belegdatum = default(DateTime);
        private decimal _rechnungsbetrag = default(decimal);
        private decimal _zahlungsbetrag = default(decimal);
        private decimal _skontobetrag = default(decimal);
        private bool _isUmbuchung = default(bool);
        private Buchungsquellen _quelle = default(Buchungsquellen);
        private decimal _skontoMaxBetrag = default(decimal);
        private OposBuchungType _type = default(OposBuchungType);
        #endregion
        #region properties 
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        [Required(true)]
        public virtual OposZahlungsplan OposZahlungsplan
        {
            get { return _oposZahlungsplan; }
            set {
                // Reference comparison: assigning another instance of the same plan still marks
                // the booking changed.
                if (!object.ReferenceEquals(_oposZahlungsplan, value))
                {
					_oposZahlungsplan = value;
					Changed = true;
					// Keeps the plan id in step; clearing the plan sets the id to 0.
					OposZahlungsplanId = (value != null) ? value.Id : (long) 0;
					OnPropertyChanged(new PropertyChangedEventArgs("OposZahlungsplan"));
                }
            }
        }
      
        private bool _oposZahlungsplanLoaded = default(bool);
        [Browsable(false)]
        public bool OposZahlungsplanLoaded
        {
            get { return _oposZahlungsplanLoaded; }
            set { _oposZahlungsplanLoaded = value; }
        }

        private long _oposZahlungsplanId;
        public virtual long OposZahlungsplanId
        {
            // While a plan object is attached its Id wins over the stored id.
            get { return (OposZahlungsplan != null) ? OposZahlungsplan.Id : _oposZahlungsplanId; }
            set
            {
                if (_oposZahlungsplanId != value)
                {
                    _oposZahlungsplanId = value;
                    OnPropertyChanged("OposZahlungsplanId");
					Changed = true;
                    // An id that no longer matches the attached plan drops the reference and marks
                    // it as not loaded.
                    if (_oposZahlungsplan != null && _oposZahlungsplan.Id != value)
                    {
						// Referenziertes Objekt hat nicht mehr die aktuelle Id, also löschen.
						OposZahlungsplan = null;
						_oposZahlungsplanLoaded = false;
						// Rewritten because setting OposZahlungsplan to null resets the stored id
						// to 0.
						_oposZahlungsplanId = value;
						OnPropertyChanged("OposZahlungsplanId");
					}
                }
            }
        }
        /// <summary>
        /// Setzt den Referenzierten OposZahlungsplan auf den
        /// angegeben Wert. Die OposZahlungsplanId wird entsprechend angepasst.
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="raisePropertyChanged">Flag ob Eventhandler benachrichtigt werden sollen.</param>
		protected internal void SetOposZahlungsplan(OposZahlungsplan value, bool raisePropertyChanged)
		{
			// Never sets Changed, so loading the plan this way leaves the booking clean.
			_oposZahlungsplan = value;
			if (value == null)
			{
				_oposZahlungsplanId = 0;
			}
			else
			{
				_oposZahlungsplanId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("OposZahlungsplan");
			}
		}
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual BuchungBilanzBase Buchung
        {
            get { return _buchung; }
            set {
                if (!object.ReferenceEquals(_buchung, value))
                {
					_buchung = value;
					Changed = true;
					BuchungId = (value != null) ? value.Id : (long) 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
                }
            }
        }
      
        private bool _buchungLoaded = default(bool);
        [Browsable(false)]
        public bool BuchungLoaded
        {
            get { return _buchungLoaded; }
            set { _buchungLoaded = value; }
        }

        private long _buchungId;
        public virtual long BuchungId
        {
            // While a booking object is attached its Id wins over the stored id.
            get { return (Buchung != null) ? Buchung.Id : _buchungId; }
            set
            {
                if (_buchungId != value)
                {
                    _buchungId = value;
                    OnPropertyChanged("BuchungId");
					Changed = true;
                    // An id that no longer matches the attached booking drops the reference and
                    // marks it as not loaded.
                    if (_buchung != null && _buchung.Id != value)
                    {
						// Referenziertes Objekt hat nicht mehr die aktuelle Id, also löschen.
						Buchung = null;
						_buchungLoaded = false;
						// Rewritten because setting Buchung to null resets the stored id to 0.
						_buchungId = value;
						OnPropertyChanged("BuchungId");
					}
                }
            }
        }
        /// <summary>
        /// Setzt den Referenzierten Buchung auf den
        /// angegeben Wert. Die BuchungId wird entsprechend angepasst.
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="raisePropertyChanged">Flag ob Eventhandler benachrichtigt werden sollen.</param>
		protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			// Never sets Changed, so loading the booking this way leaves the object clean.
			_buchung = value;
			if (value == null)
			{
				_buchungId = 0;
			}
			else
			{
				_buchungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Buchung");
			}
		}
        [DisplayFormat("0.")]
        public virtual int Zaehler
        {
            get { return _zaehler; }
            set {
                if (_zaehler != value)
                {
                    _zaehler = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zaehler"));
                }
            }
        }

        
        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
        public virtual DateTime Belegdatum
        {
            get { return _belegdatum; }
            set {
                if (_belegdatum != value)
                {
                    _belegdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Belegdatum"));
                }
            }
        }

        /// <summary>
        /// Format "0." only affects display; the stored decimal keeps its full precision.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual decimal Rechnungsbetrag
        {
            get { return _rechnungsbetrag; }
            set {
                if (_rechnungsbetrag != value)
                {
                    _rechnungsbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsbetrag"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Zahlungsbetrag
        {
            get { return _zahlungsbetrag; }
            set {
                if (_zahlungsbetrag != value)
                {
                    _zahlungsbetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zahlungsbetrag"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual decimal Skontobetrag
        {
            get { return _skontobetrag; }
            set {
                if (_skontobetrag != value)
                {
                    _skontobetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Skontobetrag"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsUmbuchung
        {
            get { return _isUmbuchung; }
            set {
                if (_isUmbuchung != value)
                {
                    _isUmbuchung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsUmbuchung"));
                }
            }
        }

        public virtual Buchungsquellen Quelle
        {
            get { return _quelle; }
            set {
                if (_quelle != value)
                {
                    _quelle = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
                }
            }
        }

        /// <summary>
        /// Upper limit for the discount amount; no setter here checks Skontobetrag against it.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual decimal SkontoMaxBetrag
        {
            get { return _skontoMaxBetrag; }
            set {
                if (_skontoMaxBetrag != value)
                {
                    _skontoMaxBetrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SkontoMaxBetrag"));
                }
            }
        }
        /// <summary>
        /// Art der Oposbuchung
        /// </summary>
        [Description("Art der Oposbuchung")]
        public virtual OposBuchungType Type
        {
            get { return _type; }
            set {
                if (_type != value)
                {
                    _type = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }
        #endregion


        /// <summary>
        /// Prüft, ob über alle Membervariablen gleiche Werte haben.
        /// (microsoft.net.framework.design.guidelines).
        /// </summary>
        /// <remarks>
        /// Hinweis auf die Beziehungen via Id-Referenzen
        /// werden Ids (Xxx.Id) verwendet. Bei eingebetteten Referenzen (Also Xxx.Yyy)
        /// werden die referenzierten Objekte geprüft, sonst immer die Id-Referenz.
        /// </remarks>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Gibt false wenn die Referenzen verschieden sind oder auch nur eines der beiden null ist</returns>
        public static bool BaseObjectEquals(OposBuchung x, OposBuchung y)
        {
            return BaseObjectEquals(x, y,true, (System.Predicate<string>)null);
        }

        /// <summary>
        /// Prüft, ob über alle Membervariablen gleiche Werte haben.
        /// </summary>
        /// <remarks>
        /// Hinweis auf die Beziehungen via Id-Referenzen
        /// werden Ids (Xxx.Id) verwendet. Bei eingebetteten Referenzen (Also Xxx.Yyy)
        /// werden die referenzierten Objekte geprüft, sonst immer die Id-Referenz.
        /// </remarks>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Gibt an, ob ein Null- und ein leeres Array als gleich betrachtet werden sollen.</param>
        /// <param name="ignoreProperty">Ist diese Funktion gesetzt, wird sie bei jedem Vergleich befragt, ob die entsprechende Property ignoriert werden soll. Gibt sie true aus, wird diese Property nicht verglichen.</param>
        /// <returns>Gibt false wenn die Referenzen verschieden sind oder auch nur eines der beiden null ist</returns>
        public static bool BaseObjectEquals(OposBuchung x, OposBuchung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
			// Same instance, or both null, counts as equal.
			if (object.ReferenceEquals(x, y)) { return true; }
			if (x == null || y == null) { return false; }

			// References are compared by id only; each field can be skipped through ignoreProperty
			// by its property name.
			if ((ignoreProperty != null && ignoreProperty.Invoke("OposZahlungsplanId")) || x.OposZahlungsplanId == y.OposZahlungsplanId)
			{
				if ((ignoreProperty != null && ignoreProperty.Invoke("BuchungId")) || x.BuchungId == y.BuchungId)
				{
					if ((ignoreProperty != null && ignoreProperty.Invoke("Zaehler")) || x.Zaehler == y.Zaehler)
					{
						if ((ignoreProperty != null && ignoreProperty.Invoke("Belegdatum")) || x.Belegdatum == y.Belegdatum)
						{
							if ((ignoreProperty != null && ignoreProperty.Invoke("Rechnungsbetrag")) || x.Rechnungsbetrag == y.Rechnungsbetrag)
							{
								if ((ignoreProperty != null && ignoreProperty.Invoke("Zahlungsbetrag")) || x.Zahlungsbetrag == y.Zahlungsbetrag)
								{
									if ((ignoreProperty != null && ignoreProperty.Invoke("Skontobetrag")) || x.Skontobetrag == y.Skontobetrag)
									{
										if ((ignoreProperty != null && ignoreProperty.Invoke("IsUmbuchung")) || x.IsUmbuchung == y.IsUmbuchung)
										{
											if ((ignoreProperty != null && ignoreProperty.Invoke("Quelle")) || x.Quelle == y.Quelle)
											{
												if ((ignoreProperty != null && ignoreProperty.Invoke("SkontoMaxBetrag")) || x.SkontoMaxBetrag == y.SkontoMaxBetrag)
												{
													// TemporaryGuid is not compared, so two separately
													// created bookings with equal fields are equal.
													if ((ignoreProperty != null && ignoreProperty.Invoke("Type")) || x.Type == y.Type) { return true; }
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;

        }


	}
}
