using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace  Vallalia.Rechnungswesen
{
	/// <summary>
	/// One VAT advance return of a Mandant for a year, rhythm and period, with deadline, report
	/// date, protocol document, correction link, Elster pool and result posting. Setters change
	/// nothing when the value is unchanged; otherwise they set Changed and raise a notification.
	/// </summary>
	[Serializable]
	public class UStVASecondMeldung: BaseObject
	{
		public UStVASecondMeldung()
		{
		}

		#region Mandant

		/// <summary>
		/// Mandant
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if ((_mandant != value))
				{
					_mandant = value;
					Changed = true;
					// Key is updated before the "Mandant" notification; null gives key 0.
					MandantId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		private DrariRia.Mandant _mandant;

		#region MandantId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual System.Int64 MandantId
		{
			// A loaded Mandant's Id overrides the stored key.
			get { return Mandant != null ? Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId == value)
					return;
				_mandantId = value;
                OnPropertyChanged("MandantId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_mandant != null && _mandant.Id != value)
				{
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
                    OnPropertyChanged("MandantId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			// Sets object and key without Changed and without resetting the loaded flag.
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		private bool _mandantLoaded;
		private long _mandantId;
		#endregion

		#endregion
		#region VAJahr

		/// <summary>
		/// Jahr der Voranmeldung
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual System.Int16 VAJahr
		{
			get
			{
				return _vAJahr;
			}
			set
			{
				if (_vAJahr != value)
				{
					_vAJahr = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("VAJahr"));
				}
			}
		}
		private System.Int16 _vAJahr;
		#endregion
		#region VARhythmus

		/// <summary>
		/// Voranmeldungszeitraum
		/// </summary>
		[Required(true)]
		public virtual Vallalia.UStVARhythmus VARhythmus
        {
			get
			{
				return _vARhythmus;
			}
			set
			{
				if (_vARhythmus != value)
				{
					_vARhythmus = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("VARhythmus"));
				}
			}
		}
		private Vallalia.UStVARhythmus _vARhythmus;
		#endregion
		#region VAZeitraum

		/// <summary>
		/// Zeitraum im Voranmeldungszeitraum (1=I bzw. 1.Quartal, 2=II bzw. 2. Quartal,...,12=XII/12. Monat. Wenn VARhythmus = A dann 0)
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual System.Int16 VAZeitraum
		{
			get
			{
				return _vAZeitraum;
			}
			set
			{
				if (_vAZeitraum != value)
				{
					_vAZeitraum = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("VAZeitraum"));
				}
			}
		}
		private System.Int16 _vAZeitraum;
		#endregion
		#region VAKlardatum

		/// <summary>
		/// Klardatum bis wann die Voranmeldung abgegeben werden muss
		/// </summary>
		[Required(true)]
		[TypeConverter(typeof (DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime VAKlardatum
		{
			get
			{
				return _vAKlardatum;
			}
			set
			{
				// DateTime compares ticks only, so values differing just in Kind count as equal.
				if (_vAKlardatum != value)
				{
					_vAKlardatum = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("VAKlardatum"));
				}
			}
		}
		private System.DateTime _vAKlardatum;
		#endregion
		#region Meldedatum

		/// <summary>
		/// Datum der Ermittlung der Werte
		/// </summary>
		[Required(true)]
		public virtual System.DateTime Meldedatum
		{
			get
			{
				return _meldedatum;
			}
			set
			{
				if (_meldedatum != value)
				{
					_meldedatum = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Meldedatum"));
				}
			}
		}
		private System.DateTime _meldedatum;
		#endregion
		#region Meldeprotokoll

		/// <summary>
		/// Meldeprotokoll (Art="Elster-Protokoll") der jeweiligen Meldung oder Fehlerprotokoll bei einer Ablehnung der Anmeldung
		/// </summary>
		[FullDisplayName("Meldeprotokoll")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Meldeprotokoll
		{
			get
			{
				return _meldeprotokoll;
			}
			set
			{
				if ((_meldeprotokoll != value))
				{
					_meldeprotokoll = value;
					Changed = true;
					// Meldeprotokoll is optional; key 0 means no document.
					MeldeprotokollId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Meldeprotokoll"));
				}
			}
		}
		private Vallalia.Kanzlei.DokBase _meldeprotokoll;

		#region MeldeprotokollId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool MeldeprotokollLoaded
		{
			get { return _meldeprotokollLoaded; }
			set { _meldeprotokollLoaded = value; }
		}

		public virtual System.Int64 MeldeprotokollId
		{
			get { return Meldeprotokoll != null ? Meldeprotokoll.Id : _meldeprotokollId; }
			set
			{
				if (_meldeprotokollId == value)
					return;
				_meldeprotokollId = value;
                OnPropertyChanged("MeldeprotokollId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_meldeprotokoll != null && _meldeprotokoll.Id != value)
				{
					Meldeprotokoll = null;
					_meldeprotokollLoaded = false;
					_meldeprotokollId = value;
                    OnPropertyChanged("MeldeprotokollId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetMeldeprotokoll(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_meldeprotokoll = value;
			if (value == null)
			{
				_meldeprotokollId = 0;
			}
			else
			{
				_meldeprotokollId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Meldeprotokoll");
		}

		private bool _meldeprotokollLoaded;
		private long _meldeprotokollId;
		#endregion

		#endregion
		#region Meldeart

		/// <summary>
		/// Formularart
		/// </summary>
		public virtual Vallalia.UStVAFormularArt Meldeart
		{
			get
			{
				return _meldeart;
			}
			set
			{
				if (_meldeart != value)
				{
					_meldeart = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Meldeart"));
				}
			}
		}
		private UStVAFormularArt _meldeart;
		#endregion
		#region Abgabeart

		/// <summary>
		/// Abgabeart der Meldung
		/// </summary>
		public virtual Vallalia.UStVAAbgabeart Abgabeart
		{
			get
			{
				return _abgabeart;
			}
			set
			{
				if (_abgabeart != value)
				{
					_abgabeart = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("Abgabeart"));
				}
			}
		}
		private UStVAAbgabeart _abgabeart;
		#endregion
		#region HauptMeldung

		/// <summary>
		/// verweist ggfs auf die Hauptmeldung z.B. für eine Korrekturmeldung
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.UStVASecondMeldung HauptMeldung
		{
			get
			{
				return _hauptMeldung;
			}
			set
			{
				if ((_hauptMeldung != value))
				{
					_hauptMeldung = value;
					Changed = true;
					// A correction return points at its main return; an original has key 0. The
					// type refers to itself, so chains are possible and nothing here prevents a
					// return from pointing at itself.
					HauptMeldungId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("HauptMeldung"));
				}
			}
		}
		private Vallalia.Rechnungswesen.UStVASecondMeldung _hauptMeldung;

		#region HauptMeldungId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool HauptMeldungLoaded
		{
			get { return _hauptMeldungLoaded; }
			set { _hauptMeldungLoaded = value; }
		}

		public virtual System.Int64 HauptMeldungId
		{
			get { return HauptMeldung != null ? HauptMeldung.Id : _hauptMeldungId; }
			set
			{
				if (_hauptMeldungId == value)
					return;
				_hauptMeldungId = value;
                OnPropertyChanged("HauptMeldungId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_hauptMeldung != null && _hauptMeldung.Id != value)
				{
					HauptMeldung = null;
					_hauptMeldungLoaded = false;
					_hauptMeldungId = value;
                    OnPropertyChanged("HauptMeldungId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetHauptMeldung(Vallalia.Rechnungswesen.UStVASecondMeldung value, bool raisePropertyChanged)
		{
			_hauptMeldung = value;
			if (value == null)
			{
				_hauptMeldungId = 0;
			}
			else
			{
				_hauptMeldungId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("HauptMeldung");
		}

		private bool _hauptMeldungLoaded;
		private long _hauptMeldungId;
		#endregion

		#endregion
		#region ElsterPool

		/// <summary>
		/// Verweis auf eine GUID die den Durchlauf einer Datei durch Elster wiederspiegelt
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Steuern.ElsterPool ElsterPool
		{
			get
			{
				return _elsterPool;
			}
			set
			{
				if ((_elsterPool != value))
				{
					_elsterPool = value;
					Changed = true;
					// Optional reference; key 0 without a pool.
					ElsterPoolId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("ElsterPool"));
				}
			}
		}
		private Vallalia.Steuern.ElsterPool _elsterPool;

		#region ElsterPoolId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool ElsterPoolLoaded
		{
			get { return _elsterPoolLoaded; }
			set { _elsterPoolLoaded = value; }
		}

		public virtual System.Int64 ElsterPoolId
		{
			get { return ElsterPool != null ? ElsterPool.Id : _elsterPoolId; }
			set
			{
				if (_elsterPoolId == value)
					return;
				_elsterPoolId = value;
                OnPropertyChanged("ElsterPoolId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_elsterPool != null && _elsterPool.Id != value)
				{
					ElsterPool = null;
					_elsterPoolLoaded = false;
					_elsterPoolId = value;
                    OnPropertyChanged("ElsterPoolId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetElsterPool(Vallalia.Steuern.ElsterPool value, bool raisePropertyChanged)
		{
			_elsterPool = value;
			if (value == null)
			{
				_elsterPoolId = 0;
			}
			else
			{
				_elsterPoolId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("ElsterPool");
		}

		private bool _elsterPoolLoaded;
		private long _elsterPoolId;
		#endregion

		#endregion
		#region BearbeitbareKz

		/// <summary>
		/// Für eine Anzeige im Programm welche Kannzahlen bearbeitbar sind und somit auch in der letzten Umsatzsteuervoranmeldung in "abweichenden Sätzen" vorhanden waren
		/// </summary>
		public virtual string BearbeitbareKz
		{
			get
			{
				return _bearbeitbareKz;
			}
			set
			{
				// String comparison by value; null and empty are different, so switching between
				// them marks the object changed.
				if (_bearbeitbareKz != value)
				{
					_bearbeitbareKz = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("BearbeitbareKz"));
				}
			}
		}
		private string _bearbeitbareKz;
		#endregion
		#region Ergebnisbuchung

		/// <summary>
		/// Zahllast, oder Erstattung der steuer-USTVA also Soll-, und Habenbuchung mit %-Bildung auf dem Sollkonto
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.BuchungBilanzBase Ergebnisbuchung
		{
			get
			{
				return _ergebnisbuchung;
			}
			set
			{
				if ((_ergebnisbuchung != value))
				{
					_ergebnisbuchung = value;
					Changed = true;
					// Optional result posting; key 0 while none is attached.
					ErgebnisbuchungId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Ergebnisbuchung"));
				}
			}
		}
		private Vallalia.Rechnungswesen.BuchungBilanzBase _ergebnisbuchung;

		#region ErgebnisbuchungId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool ErgebnisbuchungLoaded
		{
			get { return _ergebnisbuchungLoaded; }
			set { _ergebnisbuchungLoaded = value; }
		}

		public virtual System.Int64 ErgebnisbuchungId
		{
			get { return Ergebnisbuchung != null ? Ergebnisbuchung.Id : _ergebnisbuchungId; }
			set
			{
				if (_ergebnisbuchungId == value)
					return;
				_ergebnisbuchungId = value;
                OnPropertyChanged("ErgebnisbuchungId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_ergebnisbuchung != null && _ergebnisbuchung.Id != value)
				{
					Ergebnisbuchung = null;
					_ergebnisbuchungLoaded = false;
					_ergebnisbuchungId = value;
                    OnPropertyChanged("ErgebnisbuchungId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetErgebnisbuchung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_ergebnisbuchung = value;
			if (value == null)
			{
				_ergebnisbuchungId = 0;
			}
			else
			{
				_ergebnisbuchungId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Ergebnisbuchung");
		}

		private bool _ergebnisbuchungLoaded;
		private long _ergebnisbuchungId;
		#endregion

		#endregion
		#region BemessungsgrundlageSVZ

		/// <summary>
		/// Summe der Bemessungsgrundlagen aller Buchungen der ersten Meldung einer Sondervorauszahlung
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal BemessungsgrundlageSVZ
		{
			get
			{
				return _bemessungsgrundlageSVZ;
			}
			set
			{
				// Exact decimal comparison, so scale alone, as in 1.0 against 1.00, does not count
				// as a change.
				if (_bemessungsgrundlageSVZ != value)
				{
					_bemessungsgrundlageSVZ = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("BemessungsgrundlageSVZ"));
				}
			}
		}
		private decimal _bemessungsgrundlageSVZ;
		#endregion
		#region IstMigrationAltePgUStVA

		/// <summary>
		/// Kennzeichnet ob es sich um eine  Migrationsmeldung der pg.ustva handelt
		/// </summary>
		[TypeConverter(typeof (JaNeinConverter))]
		public virtual bool IstMigrationAltePgUStVA
		{
			get
			{
				return _istMigrationAltePgUStVA;
			}
			set
			{
				if (_istMigrationAltePgUStVA != value)
				{
					_istMigrationAltePgUStVA = value;
					Changed = true;
  					
   					OnPropertyChanged(new PropertyChangedEventArgs("IstMigrationAltePgUStVA"));
				}
			}
		}
		private bool _istMigrationAltePgUStVA;
		#endregion
	
		#region Comparison Functions
		/// <summary>
		/// Determines whether the specified BaseObjectsInstance instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.</returns>
		public static bool BaseObjectEquals(UStVASecondMeldung x, UStVASecondMeldung y)
		{
		    // Passes true for treatNullAndEmptyArrayAsEqual, which has no effect for the
		    // properties compared here.
		    return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Determines whether the specified UStVASecondMeldung instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> a null value for an IList or IBaseObject property is treated the same as an empty array (no items).</param>
		/// <param name="ignoreProperty">Optionally a predicate to decide whether a specific property should be compared. Return true from this function if the specified property should be ignored.</param>
		/// <returns>
		/// true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.
		/// </returns>
		public static bool BaseObjectEquals(UStVASecondMeldung x, UStVASecondMeldung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Same instance or both null is equal; one null is unequal.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;
			// Related objects compare by key, so a loaded and an unloaded reference with the same
			// key are equal.
			if ((ignoreProperty == null || !ignoreProperty("MandantId")) && x.MandantId != y.MandantId) return false;
			if ((ignoreProperty == null || !ignoreProperty("VAJahr")) && x.VAJahr != y.VAJahr) return false;
			if ((ignoreProperty == null || !ignoreProperty("VARhythmus")) && x.VARhythmus != y.VARhythmus) return false;
			if ((ignoreProperty == null || !ignoreProperty("VAZeitraum")) && x.VAZeitraum != y.VAZeitraum) return false;
			if ((ignoreProperty == null || !ignoreProperty("VAKlardatum")) && x.VAKlardatum != y.VAKlardatum) return false;
			if ((ignoreProperty == null || !ignoreProperty("Meldedatum")) && x.Meldedatum != y.Meldedatum) return false;
			if ((ignoreProperty == null || !ignoreProperty("MeldeprotokollId")) && x.MeldeprotokollId != y.MeldeprotokollId) return false;
			if ((ignoreProperty == null || !ignoreProperty("Meldeart")) && x.Meldeart != y.Meldeart) return false;
			if ((ignoreProperty == null || !ignoreProperty("Abgabeart")) && x.Abgabeart != y.Abgabeart) return false;
			if ((ignoreProperty == null || !ignoreProperty("HauptMeldungId")) && x.HauptMeldungId != y.HauptMeldungId) return false;
			if ((ignoreProperty == null || !ignoreProperty("ElsterPoolId")) && x.ElsterPoolId != y.ElsterPoolId) return false;
			// Uses string equality by value; null and empty differ.
			if ((ignoreProperty == null || !ignoreProperty("BearbeitbareKz")) && x.BearbeitbareKz != y.BearbeitbareKz) return false;
			if ((ignoreProperty == null || !ignoreProperty("ErgebnisbuchungId")) && x.ErgebnisbuchungId != y.ErgebnisbuchungId) return false;
			if ((ignoreProperty == null || !ignoreProperty("BemessungsgrundlageSVZ")) && x.BemessungsgrundlageSVZ != y.BemessungsgrundlageSVZ) return false;
			if ((ignoreProperty == null || !ignoreProperty("IstMigrationAltePgUStVA")) && x.IstMigrationAltePgUStVA != y.IstMigrationAltePgUStVA) return false;
			return true;
		}

		#endregion	
	}
}
