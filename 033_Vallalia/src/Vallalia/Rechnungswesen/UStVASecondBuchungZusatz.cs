using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace  Vallalia.Rechnungswesen
{
	/// <summary>
	/// Tracks one extra amount of a VAT return posting: base amount, amount, type, account and
	/// optional tax key. Every setter that changes a value sets Changed and raises a change
	/// notification, and does nothing when the new value equals the old one.
	/// </summary>
	[Serializable]
	public class UStVASecondBuchungZusatz: BaseObject
	{
		public UStVASecondBuchungZusatz()
		{
		}

		#region UStVABuchung

		/// <summary>
		/// Container für die Ust-Beträge
		/// </summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual UStVASecondBuchung UStVABuchung
		{
			get
			{
				return _uStVABuchung;
			}
			set
			{
				if ((_uStVABuchung != value))
				{
					_uStVABuchung = value;
					Changed = true;
					// The key is set before the notification for the object, so listeners on
					// "UStVABuchung" already see the matching UStVABuchungId. A null object always
					// gives key 0.
					UStVABuchungId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("UStVABuchung"));
				}
			}
		}
		private UStVASecondBuchung _uStVABuchung;

		#region UStVABuchungId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool UStVABuchungLoaded
		{
			get { return _uStVABuchungLoaded; }
			set { _uStVABuchungLoaded = value; }
		}

		public virtual System.Int64 UStVABuchungId
		{
			// While the object is loaded its Id wins over the stored key, so the key always
			// follows the object, including an Id the object receives after it was attached.
			get { return UStVABuchung != null ? UStVABuchung.Id : _uStVABuchungId; }
			set
			{
				// Compares with the stored field, not the getter, so setting a key equal to the
				// loaded object's Id is a no-op only if the field already held it.
				if (_uStVABuchungId == value)
					return;
				_uStVABuchungId = value;
                OnPropertyChanged("UStVABuchungId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_uStVABuchung != null && _uStVABuchung.Id != value)
				{
					UStVABuchung = null;
					_uStVABuchungLoaded = false;
					_uStVABuchungId = value;
                    OnPropertyChanged("UStVABuchungId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetUStVABuchung(UStVASecondBuchung value, bool raisePropertyChanged)
		{
			// Fills the object field and key without setting Changed and without going through the
			// key setter, so the loaded flag stays as it is. A notification is raised for
			// "Konto"-style object names only, never for the key.
			_uStVABuchung = value;
			if (value == null)
			{
				_uStVABuchungId = 0;
			}
			else
			{
				_uStVABuchungId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("UStVABuchung");
		}

		private bool _uStVABuchungLoaded;
		private long _uStVABuchungId;
		#endregion

		#endregion
		#region Konto

		/// <summary>
		/// Konto
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Konto Konto
		{
			get
			{
				return _konto;
			}
			set
			{
				if ((_konto != value))
				{
					_konto = value;
					Changed = true;
					// Same order as for UStVABuchung: key first, then notification; null gives key
					// 0.
					KontoId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}
		private Vallalia.Rechnungswesen.Konto _konto;

		#region KontoId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set { _kontoLoaded = value; }
		}

		public virtual System.Int64 KontoId
		{
			get { return Konto != null ? Konto.Id : _kontoId; }
			set
			{
				if (_kontoId == value)
					return;
				_kontoId = value;
                OnPropertyChanged("KontoId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_konto != null && _konto.Id != value)
				{
					Konto = null;
					_kontoLoaded = false;
					_kontoId = value;
                    OnPropertyChanged("KontoId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetKonto(Vallalia.Rechnungswesen.Konto value, bool raisePropertyChanged)
		{
			_konto = value;
			if (value == null)
			{
				_kontoId = 0;
			}
			else
			{
				_kontoId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Konto");
		}

		private bool _kontoLoaded;
		private long _kontoId;
		#endregion

		#endregion

        #region Bemessungsgrundlage

        /// <summary>
        /// Decimal is compared exactly, so 1.0 and 1.00 count as equal and do not mark the object
        /// changed.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual decimal Bemessungsgrundlage
        {
            get
            {
                return _bemessungsgrundlage;
            }
            set
            {
                if (_bemessungsgrundlage != value)
                {
                    _bemessungsgrundlage = value;
                    Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Bemessungsgrundlage"));
                }
            }
        }
		private decimal _bemessungsgrundlage;
		#endregion
		#region Betrag

		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get
			{
				return _betrag;
			}
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}
		private decimal _betrag;
		#endregion
		#region Typ

		/// <summary>
		/// Typ der Buchung
		/// </summary>
		public virtual Vallalia.BuchungBilZusatzBetraege Typ
		{
			get
			{
				return _typ;
			}
			set
			{
				if (_typ != value)
				{
					_typ = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
				}
			}
		}
		private BuchungBilZusatzBetraege _typ;
		#endregion
		#region Steuerschluessel

		/// <summary>
		/// Optionaler Wert, vermerkt den Steuerschlüssel der bei der Erfassung mitgegeben wurde
		/// </summary>
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Steuerschluessel Steuerschluessel
		{
			get
			{
				return _steuerschluessel;
			}
			set
			{
				if ((_steuerschluessel != value))
				{
					_steuerschluessel = value;
					Changed = true;
					// Steuerschluessel is optional; without one the key is 0.
					SteuerschluesselId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}
		private Vallalia.Rechnungswesen.Steuerschluessel _steuerschluessel;

		#region SteuerschluesselId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool SteuerschluesselLoaded
		{
			get { return _steuerschluesselLoaded; }
			set { _steuerschluesselLoaded = value; }
		}

		public virtual System.Int64 SteuerschluesselId
		{
			get { return Steuerschluessel != null ? Steuerschluessel.Id : _steuerschluesselId; }
			set
			{
				if (_steuerschluesselId == value)
					return;
				_steuerschluesselId = value;
                OnPropertyChanged("SteuerschluesselId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_steuerschluessel != null && _steuerschluessel.Id != value)
				{
					Steuerschluessel = null;
					_steuerschluesselLoaded = false;
					_steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetSteuerschluessel(Vallalia.Rechnungswesen.Steuerschluessel value, bool raisePropertyChanged)
		{
			_steuerschluessel = value;
			if (value == null)
			{
				_steuerschluesselId = 0;
			}
			else
			{
				_steuerschluesselId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Steuerschluessel");
		}

		private bool _steuerschluesselLoaded;
		private long _steuerschluesselId;
		#endregion

		#endregion

		#region MigrationAltePgUStVA
		
		/// <summary>
		/// Art der Migration
		/// </summary>
		public virtual Vallalia.UStVASecondMigrationArt MigrationAltePgUStVA
		{
			get
			{
				return _migrationAltePgUStVA;
			}
			set
			{
				if (_migrationAltePgUStVA != value)
				{
					_migrationAltePgUStVA = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("MigrationAltePgUStVA"));
				}
			}
		}
		private UStVASecondMigrationArt _migrationAltePgUStVA;
		#endregion
	
		#region Comparison Functions
		/// <summary>
		/// Determines whether the specified BaseObjectsInstance instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.</returns>
		public static bool BaseObjectEquals(UStVASecondBuchungZusatz x, UStVASecondBuchungZusatz y)
		{
		    // Uses true for treatNullAndEmptyArrayAsEqual; this class has no list or object
		    // property compared directly, so the flag has no effect here.
		    return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Determines whether the specified UStVASecondBuchungZusatz instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> a null value for an IList or IBaseObject property is treated the same as an empty array (no items).</param>
		/// <param name="ignoreProperty">Optionally a predicate to decide whether a specific property should be compared. Return true from this function if the specified property should be ignored.</param>
		/// <returns>
		/// true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.
		/// </returns>
		public static bool BaseObjectEquals(UStVASecondBuchungZusatz x, UStVASecondBuchungZusatz y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Two nulls or the same instance are equal; exactly one null is unequal.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;
			// References are compared by key only, so two instances pointing at different but
			// equal objects still differ, and an unloaded reference with a matching stored key is
			// equal to a loaded one.
			if ((ignoreProperty == null || !ignoreProperty("UStVABuchungId")) && x.UStVABuchungId != y.UStVABuchungId) return false;
			if ((ignoreProperty == null || !ignoreProperty("KontoId")) && x.KontoId != y.KontoId) return false;
			if ((ignoreProperty == null || !ignoreProperty("Bemessungsgrundlage")) && x.Bemessungsgrundlage != y.Bemessungsgrundlage) return false;
			if ((ignoreProperty == null || !ignoreProperty("Betrag")) && x.Betrag != y.Betrag) return false;
			if ((ignoreProperty == null || !ignoreProperty("Typ")) && x.Typ != y.Typ) return false;
			if ((ignoreProperty == null || !ignoreProperty("SteuerschluesselId")) && x.SteuerschluesselId != y.SteuerschluesselId) return false;
			if ((ignoreProperty == null || !ignoreProperty("MigrationAltePgUStVA")) && x.MigrationAltePgUStVA != y.MigrationAltePgUStVA) return false;
			return true;
		}

		#endregion	
	}
}
