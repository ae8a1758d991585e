/*
 * Models one cash-report movement, holding an amount, texts and references to a report, counter
 * account, tax key, cost centre, cost carrier and main movement. Each reference is kept both as a
 * loaded object and as a raw id, and the two are kept in step. A movement can act as a main
 * movement that owns split movements, kept in a dictionary sorted by Zaehler. Each split points
 * back through HauptBewegungId. When a split is created or added, the parent copies its Id,
 * KassenberichtId and Art onto it; these are copies, so UpdateTeilbewegungen must run again after
 * the parent's values change. Split edits can be captured and rolled back with
 * BeginEditTeilbewegung, EndEditTeilbewegung and CancelEditTeilbewegung.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Serialization;
using Vallalia.Types;




namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Provides <c>BusinessObject</c> for logical Entity <c>KassenBerichtBewegung</c>.
	/// </summary>
	[global::System.Serializable]
	public class KassenBerichtBewegung : BaseObject
	{
        /// <summary>
        /// Stays null until the first AddTeilbewegung. Keys are Zaehler values in ascending order,
        /// which the gap search in CreateTeilbuchung relies on; adding a second split with an
        /// existing counter throws from SortedDictionary.Add.
        /// </summary>
        private SortedDictionary<short, KassenBerichtBewegung> teilbewegungen;
        /// <summary>
        /// Snapshot taken by BeginEditTeilbewegung; the slot order 0 to 6 must match the casts in
        /// CancelEditTeilbewegung.
        /// </summary>
        private object[] backup;

        public long TextbausteinId { get; set; }

        public bool IsTeilbewegung
        {
            // The HauptBewegungId getter prefers the loaded HauptBewegung's Id, so a split whose
            // parent has Id 0 does not count as a split yet.
            get { return HauptBewegungId > 0; }
        }

        public bool AnyTeilbewegungChanged
        {
            get
            {
                // Returns false when there are no splits. It also checks splits flagged Geloescht
                // that were kept because they have a nonzero Id.
                foreach (KassenBerichtBewegung kbb in Teilbewegungen)
                {
                    if (kbb.Changed) return true;
                }
                return false;
            }
        }

        public IEnumerable<KassenBerichtBewegung> Teilbewegungen
        {
            get
            {
                // Yields nothing when no split was ever added; otherwise it yields in ascending
                // Zaehler order.
                if (teilbewegungen != null)
                {
                    foreach (var kbb in teilbewegungen.Values)
                    {
                        yield return kbb;
                    }
                }
            }
        }

        /// <summary>
        /// Includes splits flagged Geloescht that are still held, in the same counter order as
        /// Teilbewegungen.
        /// </summary>
        public IEnumerable<long> TeilbewegungIds
        {
            get
            {
                foreach (var kbb in Teilbewegungen)
                {
                    yield return kbb.Id;
                }
            }
        }

        public bool ContainsTeilbewegungen
        {
            // Counts entries still in the dictionary, including those flagged Geloescht.
            get { return teilbewegungen != null && teilbewegungen.Count > 0; }
        }

        /// <summary>
        /// Finds the lowest free counter starting at 1 by walking the sorted keys until one breaks
        /// the run. For keys {1,2,4} it gives 3, for {1,2,3} it gives 4, and for {2,3} it gives 1.
        /// The result is not stored, so calling this twice without AddTeilbewegung returns the same
        /// counter.
        /// </summary>
        public KassenBerichtBewegung CreateTeilbuchung()
        {
            KassenBerichtBewegung result = new KassenBerichtBewegung();
            short zaehler = 1;
            if (teilbewegungen != null)
            {
                foreach (var key in teilbewegungen.Keys)
                {
                    if (zaehler != key) break;
                    zaehler++;
                }
            }
            result.Zaehler = zaehler;
            // Copies the parent link data now, so the new split already carries the report, the
            // Art and the parent's Id.
            UpdateTeilbewegung(result);
            return result;
        }

        /// <summary>
        /// Creates the dictionary on first use. The link data is written to the split before Add,
        /// so if Add throws on a duplicate counter, the split has still been changed.
        /// </summary>
        public void AddTeilbewegung(KassenBerichtBewegung kbb)
        {
            if (teilbewegungen == null)
            {
                teilbewegungen = new SortedDictionary<short, KassenBerichtBewegung>();
            }
            UpdateTeilbewegung(kbb);
            teilbewegungen.Add(kbb.Zaehler, kbb);
        }

        /// <summary>
        /// Flags the split Geloescht and drops it from the dictionary only when its Id is 0. A
        /// split with an Id stays held with its flag set, so it still shows in Teilbewegungen and
        /// AnyTeilbewegungChanged. Returns false when there are no splits or the counter is
        /// unknown.
        /// </summary>
        public bool RemoveTeilbewegung(short nummer)
        {
            KassenBerichtBewegung kbb;
            if (teilbewegungen != null && teilbewegungen.TryGetValue(nummer, out kbb))
            {
                kbb.Geloescht = true;
                if (kbb.Id == 0)
                {
                    teilbewegungen.Remove(nummer);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies Id, KassenberichtId and Art onto every split again, including those flagged
        /// Geloescht. This is needed whenever these parent values change after the splits were
        /// linked.
        /// </summary>
        public void UpdateTeilbewegungen()
        {
            if (teilbewegungen != null)
            {
                foreach (var kbb in teilbewegungen.Values)
                {
                    UpdateTeilbewegung(kbb);
                }
            }
        }

        /// <summary>
        /// Adds the Betrag of splits not flagged Geloescht. The nullable sum tells "no live split"
        /// apart from a sum of zero. Splits of 10, 5 (deleted) and 7 give 17. Splits of -3 and 3
        /// give 0. With no live splits, the movement's own Betrag is returned.
        /// </summary>
        public decimal GetSummeTeilbewegungen()
        {
            decimal? summe = null;
            if (teilbewegungen != null)
            {
                foreach (var kbb in teilbewegungen.Values)
                {
                    if (!kbb.Geloescht)
                    {
                        if (summe.HasValue)
                        {
                            summe += kbb.Betrag;
                        }
                        else
                        {
                            summe = kbb.Betrag;
                        }
                    }
                }
            }
            return (summe ?? Betrag);
        }

        /// <summary>
        /// Captures the amount, the tax-key, counter-account and cost-centre ids, the text, the
        /// deletion flag and Changed. A second call overwrites the earlier snapshot.
        /// </summary>
        public void BeginEditTeilbewegung()
        {
            backup = new object[] { 
                Betrag, 
                SteuerschluesselId, 
                GegenkontoId, 
                KostenstelleId, 
                Bewegungstext, 
                Geloescht, 
                Changed
            };
        }

        public void EndEditTeilbewegung()
        {
            backup = null;
        }

        /// <summary>
        /// Does nothing without a snapshot. Ids are restored through their setters, so an id that
        /// differs from a loaded object's Id drops that object.
        /// </summary>
        public void CancelEditTeilbewegung()
        {
            if (backup == null) return;
            Betrag = (decimal)backup[0];
            SteuerschluesselId = (long)backup[1];
            GegenkontoId = (long)backup[2];
            KostenstelleId = (long)backup[3];
            Bewegungstext = (string)backup[4];
            Geloescht = (bool)backup[5];
            // Restored last because every setter above sets Changed to true.
            Changed = (bool)backup[6];
            // Clears the snapshot so that a second cancel does nothing.
            EndEditTeilbewegung();
        }

        /// <summary>
        /// Uses the split's property setters, so the split raises PropertyChanged and is marked
        /// Changed only for values that actually differ.
        /// </summary>
        private void UpdateTeilbewegung(KassenBerichtBewegung kbb)
        {
            kbb.HauptBewegungId = Id;
            kbb.KassenberichtId = KassenberichtId;
            kbb.Art = Art;
        }


        /// <summary>
        /// Backing fields for the logical properties. The reference fields pair with the *Id fields
        /// further down, which hold the id when no object is loaded.
        /// </summary>
        private	KassenBericht _kassenbericht;
		private	short _zaehler;
		private	KassenberichtBewegung _art;
		private	decimal _betrag;
		private string _beschreibung;
		private	Konto _gegenkonto;
		private	Steuerschluessel _steuerschluessel;
		private	Kostenstelle _kostenstelle;
		private	Kostenstelle _kostentraeger;
        private string _bewegungstext;
		private	KassenBerichtBewegung _hauptBewegung;

		#region Constructors / Destructor
		   
		/// <summary>
		/// Default constructor (use only for serialization).
		/// </summary>
		public KassenBerichtBewegung() { }
		#endregion

		#region Logical Properties

		/// <summary>
		/// Gets oder sets the value of the logical property <c>kassenbericht</c>.
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade ), DefaultValue( null )]
		public virtual KassenBericht Kassenbericht
		{
			get
			{
				return _kassenbericht;
			}
			set
			{
				if ( _kassenbericht != value )
				{
					// The object is stored before KassenberichtId is set. When the id setter then
					// compares the stored object's Id with the new value, they match and the
					// object is not cleared again.
					_kassenbericht = value;
					Changed = true;
					// A null reference resets the id to 0.
					KassenberichtId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "Kassenbericht" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of logical property <c>zaehler</c>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Zaehler
		{
			get
			{
				return _zaehler;
			}
			set
			{
				// Changing the counter of a split already held does not re-key it; the dictionary
				// key stays the counter it had when it was added.
				if ( _zaehler != value )
				{
					_zaehler = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Zaehler" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of logical property <c>art</c>.
		/// </summary>
		public virtual KassenberichtBewegung Art
		{
			get
			{
				return _art;
			}
			set
			{
				// Art is compared with != on its own type before it is marked changed.
				if ( _art != value )
				{
					_art = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Art" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of logical property <c>betrag</c>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get
			{
				return _betrag;
			}
			set
			{
				if ( _betrag != value )
				{
					// Changed and PropertyChanged fire only on a real change, as in every logical
					// setter here.
					_betrag = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Betrag" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of logical property <c>beschreibung</c>.
		/// </summary>
		public virtual string Beschreibung
		{
			get
			{
				return _beschreibung;
			}
			set
			{
				if ( _beschreibung != value )
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Beschreibung" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of the logical property <c>gegenkonto</c>.
		/// </summary>
		[DefaultValue( null )]
		public virtual Konto Gegenkonto
		{
			get
			{
				return _gegenkonto;
			}
			set
			{
				if ( _gegenkonto != value )
				{
					_gegenkonto = value;
					Changed = true;
					// Same ordering as the Kassenbericht setter: the object is set first, so the
					// id sync keeps it.
					GegenkontoId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "Gegenkonto" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of the logical property <c>steuerschluessel</c>.
		/// </summary>
		[DefaultValue( null )]
		public virtual Steuerschluessel Steuerschluessel
		{
			get
			{
				return _steuerschluessel;
			}
			set
			{
				if ( _steuerschluessel != value )
				{
					_steuerschluessel = value;
					Changed = true;
					// Keeps SteuerschluesselId matching the object, or 0 when the object is null.
					SteuerschluesselId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "Steuerschluessel" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of the logical property <c>kostenstelle</c>.
		/// </summary>
		[DefaultValue( null )]
		public virtual Kostenstelle Kostenstelle
		{
			get
			{
				return _kostenstelle;
			}
			set
			{
				if ( _kostenstelle != value )
				{
					_kostenstelle = value;
					Changed = true;
					// Keeps KostenstelleId matching the object, or 0 when the object is null.
					KostenstelleId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "Kostenstelle" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of the logical property <c>kostentraeger</c>.
		/// </summary>
		[DefaultValue( null )]
		public virtual Kostenstelle Kostentraeger
		{
			get
			{
				return _kostentraeger;
			}
			set
			{
				if ( _kostentraeger != value )
				{
					_kostentraeger = value;
					Changed = true;
					// Kostentraeger is typed as Kostenstelle but kept under its own id,
					// KostentraegerId.
					KostentraegerId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "Kostentraeger" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of logical property <c>bewegungstext</c>.
		/// </summary>
		public virtual string Bewegungstext
		{
			get
			{
				return _bewegungstext;
			}
			set
			{
				if ( _bewegungstext != value )
				{
					_bewegungstext = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Bewegungstext" ) );
				}
			}
		}

		/// <summary>
		/// Gets oder sets the value of the logical property <c>hauptBewegung</c>.
		/// </summary>
		[OnReferrerDeleted( DeleteReferredAction.CascadeOrphaned ), OnReferredDeleted( DeleteReferrerAction.Cascade ), DefaultValue( null )]
		public virtual KassenBerichtBewegung HauptBewegung
		{
			get
			{
				return _hauptBewegung;
			}
			set
			{
				if ( _hauptBewegung != value )
				{
					_hauptBewegung = value;
					Changed = true;
					// Setting a parent with a nonzero Id makes IsTeilbewegung true.
					HauptBewegungId = ( value != null ? value.Id : 0 );
					OnPropertyChanged( new PropertyChangedEventArgs( "HauptBewegung" ) );
				}
			}
		}
		#endregion//Logical Properties

		#region Logical Properties (Foreign Key)

		/// <summary>
		/// Only set to false here, when a conflicting id drops the loaded object.
		/// </summary>
		private bool _kassenberichtLoaded;
		[Browsable(false)]
		public bool KassenberichtLoaded
		{
			get { return _kassenberichtLoaded; }
			set { _kassenberichtLoaded = value; }
		}

		private long _kassenberichtId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>kassenbericht</c>.
		/// </summary>
		public virtual long KassenberichtId
		{
			// Prefers the loaded object's Id over the stored field, so the object's current Id
			// shows through.
			get { var self = this.Kassenbericht; if (self != null) { return self.Id; } else { return _kassenberichtId; } }
			set
			{
				if (_kassenberichtId != value)
				{
					_kassenberichtId = value;
					OnPropertyChanged("KassenberichtId");
					Changed = true;
					// When the new id conflicts with a loaded object, the object is dropped.
					// Kassenbericht = null in turn sets KassenberichtId to 0, which is why the
					// value is written and announced again. With an object of Id 5 and a new value
					// of 7: the field becomes 7, then 0 through the null setter, then 7 again. The
					// object ends up null and Loaded false.
					if (_kassenbericht != null && _kassenbericht.Id != value)
					{
						Kassenbericht = null;
						KassenberichtLoaded = false;
						_kassenberichtId = value;
						OnPropertyChanged("KassenberichtId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the object and the id directly. Unlike the Kassenbericht setter, it leaves Changed
		/// and KassenberichtLoaded untouched and raises PropertyChanged only when asked.
		/// </summary>
		protected internal void SetKassenbericht(KassenBericht value, bool raisePropertyChanged)
		{
			_kassenbericht = value;
			if (value == null)
			{
				_kassenberichtId = 0;
			}
			else
			{
				_kassenberichtId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kassenbericht");
			}
		}

		private bool _gegenkontoLoaded;
		[Browsable(false)]
		public bool GegenkontoLoaded
		{
			get { return _gegenkontoLoaded; }
			set { _gegenkontoLoaded = value; }
		}

		private long _gegenkontoId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>gegenkonto</c>.
		/// </summary>
		public virtual long GegenkontoId
		{
			// Same scheme as KassenberichtId: a loaded Gegenkonto's Id wins over the stored field.
			get { var self = this.Gegenkonto; if (self != null) { return self.Id; } else { return _gegenkontoId; } }
			set
			{
				if (_gegenkontoId != value)
				{
					_gegenkontoId = value;
					OnPropertyChanged("GegenkontoId");
					Changed = true;
					// Same drop-and-restore sequence as KassenberichtId. Gegenkonto = null resets
					// the field to 0 before it is written back.
					if (_gegenkonto != null && _gegenkonto.Id != value)
					{
						Gegenkonto = null;
						GegenkontoLoaded = false;
						_gegenkontoId = value;
						OnPropertyChanged("GegenkontoId");
					}
				}
			}
		}

		/// <summary>
		/// Direct set without marking Changed, mirroring SetKassenbericht.
		/// </summary>
		protected internal void SetGegenkonto(Konto value, bool raisePropertyChanged)
		{
			_gegenkonto = value;
			if (value == null)
			{
				_gegenkontoId = 0;
			}
			else
			{
				_gegenkontoId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gegenkonto");
			}
		}

		private bool _steuerschluesselLoaded;
		[Browsable(false)]
		public bool SteuerschluesselLoaded
		{
			get { return _steuerschluesselLoaded; }
			set { _steuerschluesselLoaded = value; }
		}

		private long _steuerschluesselId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>steuerschluessel</c>.
		/// </summary>
		public virtual long SteuerschluesselId
		{
			// A loaded Steuerschluessel's Id wins over the stored field.
			get { var self = this.Steuerschluessel; if (self != null) { return self.Id; } else { return _steuerschluesselId; } }
			set
			{
				if (_steuerschluesselId != value)
				{
					_steuerschluesselId = value;
					OnPropertyChanged("SteuerschluesselId");
					Changed = true;
					// Same drop-and-restore sequence; this path runs when CancelEditTeilbewegung
					// restores an older tax-key id.
					if (_steuerschluessel != null && _steuerschluessel.Id != value)
					{
						Steuerschluessel = null;
						SteuerschluesselLoaded = false;
						_steuerschluesselId = value;
						OnPropertyChanged("SteuerschluesselId");
					}
				}
			}
		}

		/// <summary>
		/// Direct set without marking Changed, mirroring SetKassenbericht.
		/// </summary>
		protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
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
			{
				OnPropertyChanged("Steuerschluessel");
			}
		}

		private bool _kostenstelleLoaded;
		[Browsable(false)]
		public bool KostenstelleLoaded
		{
			get { return _kostenstelleLoaded; }
			set { _kostenstelleLoaded = value; }
		}

		private long _kostenstelleId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>kostenstelle</c>.
		/// </summary>
		public virtual long KostenstelleId
		{
			// A loaded Kostenstelle's Id wins over the stored field.
			get { var self = this.Kostenstelle; if (self != null) { return self.Id; } else { return _kostenstelleId; } }
			set
			{
				if (_kostenstelleId != value)
				{
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
					Changed = true;
					// Same drop-and-restore sequence as the other id setters.
					if (_kostenstelle != null && _kostenstelle.Id != value)
					{
						Kostenstelle = null;
						KostenstelleLoaded = false;
						_kostenstelleId = value;
						OnPropertyChanged("KostenstelleId");
					}
				}
			}
		}

		/// <summary>
		/// Direct set without marking Changed, mirroring SetKassenbericht.
		/// </summary>
		protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostenstelle = value;
			if (value == null)
			{
				_kostenstelleId = 0;
			}
			else
			{
				_kostenstelleId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostenstelle");
			}
		}

		private bool _kostentraegerLoaded;
		[Browsable(false)]
		public bool KostentraegerLoaded
		{
			get { return _kostentraegerLoaded; }
			set { _kostentraegerLoaded = value; }
		}

		private long _kostentraegerId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>kostentraeger</c>.
		/// </summary>
		public virtual long KostentraegerId
		{
			// A loaded Kostentraeger's Id wins over the stored field.
			get { var self = this.Kostentraeger; if (self != null) { return self.Id; } else { return _kostentraegerId; } }
			set
			{
				if (_kostentraegerId != value)
				{
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
					Changed = true;
					// Same drop-and-restore sequence as the other id setters.
					if (_kostentraeger != null && _kostentraeger.Id != value)
					{
						Kostentraeger = null;
						KostentraegerLoaded = false;
						_kostentraegerId = value;
						OnPropertyChanged("KostentraegerId");
					}
				}
			}
		}

		/// <summary>
		/// Direct set without marking Changed, mirroring SetKassenbericht.
		/// </summary>
		protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostentraeger = value;
			if (value == null)
			{
				_kostentraegerId = 0;
			}
			else
			{
				_kostentraegerId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger");
			}
		}

		private bool _hauptBewegungLoaded;
		[Browsable(false)]
		public bool HauptBewegungLoaded
		{
			get { return _hauptBewegungLoaded; }
			set { _hauptBewegungLoaded = value; }
		}

		private long _hauptBewegungId;

		/// <summary>
		/// Gets or sets the value of logical foregin key property <c>hauptBewegung</c>.
		/// </summary>
		public virtual long HauptBewegungId
		{
			// IsTeilbewegung reads this getter, so a loaded HauptBewegung decides split status by
			// its current Id.
			get { var self = this.HauptBewegung; if (self != null) { return self.Id; } else { return _hauptBewegungId; } }
			set
			{
				if (_hauptBewegungId != value)
				{
					// UpdateTeilbewegung writes here. Parent links set this way carry no
					// HauptBewegung object, so the mismatch branch below does not apply.
					_hauptBewegungId = value;
					OnPropertyChanged("HauptBewegungId");
					Changed = true;
					// Same drop-and-restore sequence as the other id setters.
					if (_hauptBewegung != null && _hauptBewegung.Id != value)
					{
						HauptBewegung = null;
						HauptBewegungLoaded = false;
						_hauptBewegungId = value;
						OnPropertyChanged("HauptBewegungId");
					}
				}
			}
		}

		/// <summary>
		/// Direct set without marking Changed, mirroring SetKassenbericht.
		/// </summary>
		protected internal void SetHauptBewegung(KassenBerichtBewegung value, bool raisePropertyChanged)
		{
			_hauptBewegung = value;
			if (value == null)
			{
				_hauptBewegungId = 0;
			}
			else
			{
				_hauptBewegungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("HauptBewegung");
			}
		}
		#endregion//Logical Properties (Foreign Key)

        #region Equality

        /// <summary>
        /// Compares every listed property, with none ignored.
        /// </summary>
        public static bool BaseObjectEquals(KassenBerichtBewegung x, KassenBerichtBewegung y)
        {
			return BaseObjectEquals(x, y, true, null);
		}
		
	    /// <summary>
	    /// Two references to the same object, or two nulls, are equal; exactly one null gives
	    /// false. Each listed property is then compared unless ignoreProperty returns true for its
	    /// name. Id, TextbausteinId and the splits are not compared. Two movements differing only
	    /// in Betrag are equal when ignoreProperty is n =&gt; n == "Betrag".
	    /// </summary>
	    public static bool BaseObjectEquals( KassenBerichtBewegung x, KassenBerichtBewegung y, bool treatNullAndEmptyArrayAsEqual, global::System.Predicate<string> ignoreProperty = null )
        
		{
			if ((object)x == (object)y) return true;
			if ((object)x == null || (object)y == null) return false;
			// Reference properties are compared through their id getters, so a loaded object is
			// matched by its current Id.
			if ((ignoreProperty != null && ignoreProperty(nameof(KassenberichtId))) || (x.KassenberichtId == y.KassenberichtId))
			{
				if ((ignoreProperty != null && ignoreProperty(nameof(Zaehler))) || (x.Zaehler == y.Zaehler))
				{
					if ((ignoreProperty != null && ignoreProperty(nameof(Art))) || (x.Art == y.Art))
					{
						if ((ignoreProperty != null && ignoreProperty(nameof(Betrag))) || (x.Betrag == y.Betrag))
						{
							if ((ignoreProperty != null && ignoreProperty(nameof(Beschreibung))) || (x.Beschreibung == y.Beschreibung))
							{
								if ((ignoreProperty != null && ignoreProperty(nameof(GegenkontoId))) || (x.GegenkontoId == y.GegenkontoId))
								{
									if ((ignoreProperty != null && ignoreProperty(nameof(SteuerschluesselId))) || (x.SteuerschluesselId == y.SteuerschluesselId))
									{
										if ((ignoreProperty != null && ignoreProperty(nameof(KostenstelleId))) || (x.KostenstelleId == y.KostenstelleId))
										{
											if ((ignoreProperty != null && ignoreProperty(nameof(KostentraegerId))) || (x.KostentraegerId == y.KostentraegerId))
											{
												if ((ignoreProperty != null && ignoreProperty(nameof(Bewegungstext))) || (x.Bewegungstext == y.Bewegungstext))
												{
													if ((ignoreProperty != null && ignoreProperty(nameof(HauptBewegungId))) || (x.HauptBewegungId == y.HauptBewegungId))
													{
														return true;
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
			}
			// Reached as soon as any compared property differs.
			return false;
		}

		#endregion // Equality

	}

}
