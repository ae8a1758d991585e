/*
 * Keeps each of the six references of SchuldzinsenBase in two forms (the object held in
 * SchuldzinsenBase.Properties.cs and a numeric id here), plus a Loaded flag, and offers an
 * equality check over all stored values. Reading an ...Id returns the loaded object's Id when
 * there is one, and the stored id otherwise. Writing an ...Id that disagrees with the loaded
 * object drops that object and clears its Loaded flag, so the id alone then identifies the target.
 * The Set... methods replace object and id together without setting Changed, and BaseObjectEquals
 * compares two records value by value, with references compared by id.
 */
using System;
using System.ComponentModel;


namespace Vallalia.Steuern
{
	public  partial class SchuldzinsenBase
	{

		#region Reference Mandant Mandant -> Mandant
		
		/// <summary>
		/// A plain flag. Apart from its own setter, the only code here that changes it is the
		/// MandantId setter, which resets it to false when it drops a mismatching Mandant.
		/// </summary>
		bool _mandantLoaded = false;
		/// <summary>
		/// Stored id, 0 when no Mandant is set. MandantId reports it whenever _mandant is null.
		/// </summary>
		long _mandantId = default(long);
		
		/// <summary>
		/// Browsable(false) hides the flag from designers and property grids. Setting it has no
		/// side effect: no Changed flag and no event.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; } 
			set { _mandantLoaded = value; } 
		}
		
		public virtual long MandantId
		{
			// The loaded object wins. With _mandant holding Id 7 and _mandantId holding 3, the
			// getter returns 7; only with no object loaded does it return 3.
			get { return Mandant?.Id ?? _mandantId; }
			set
			{
				// Writing the id already stored does nothing: no event and no Changed.
				if (_mandantId == value) return;

                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;
                // The reference is dropped only when a loaded Mandant carries a different Id. If
                // it carries the same Id, or none is loaded, the object is kept.
                if (_mandant != null && _mandant.Id != value)
                {
                    // Clearing through the Mandant setter writes MandantId = 0 on the way. With
                    // value 5, for instance, the field briefly becomes 0 and a MandantId event
                    // fires for it, which is why the next lines restore _mandantId to 5 and raise
                    // the event again.
                    Mandant = null;
                    // The dropped object is no longer current, so the flag is reset and the id is
                    // all that still identifies the Mandant.
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
			}
		}
 
        /// <summary>
        /// Replaces object and id in one step, with no equality check. It does not set Changed or
        /// raise a MandantId event; it raises only a Mandant event, and only when
        /// raisePropertyChanged is true. The Loaded flag is left as it was.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            // Null gives id 0, matching what the Mandant setter stores for null.
            if (value == null)
            {
                _mandantId = default(long);
            }
            else
            {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }
		#endregion

		#region Reference Gesellschafter Gesellschafter -> Gesellschafter
		
		/// <summary>
		/// The Gesellschafter region repeats the Mandant one: the same fallback getter, the same
		/// drop-and-restore when the id disagrees, and the same Set method.
		/// </summary>
		bool _gesellschafterLoaded = false;
		long _gesellschafterId = default(long);
		
		[Browsable(false)]
		public bool GesellschafterLoaded
		{
			get { return _gesellschafterLoaded; } 
			set { _gesellschafterLoaded = value; } 
		}
		
		public virtual long GesellschafterId
		{
			// A loaded Gesellschafter's Id takes precedence over _gesellschafterId.
			get { return Gesellschafter?.Id ?? _gesellschafterId; }
			set
			{
				if (_gesellschafterId == value) return;

                _gesellschafterId = value;
                OnPropertyChanged("GesellschafterId");
                Changed = true;
                if (_gesellschafter != null && _gesellschafter.Id != value)
                {
                    // Clearing through the property writes 0 into _gesellschafterId, so the next
                    // lines put the requested id back and raise the event again.
                    Gesellschafter = null;
                    _gesellschafterLoaded = false;
                    _gesellschafterId = value;
                    OnPropertyChanged("GesellschafterId");
                }
			}
		}
 
        /// <summary>
        /// Like SetMandant: object and id change together, Changed is untouched, and only the
        /// optional Gesellschafter event is raised.
        /// </summary>
        protected internal void SetGesellschafter(DrariRia.GesellschafterBase value, bool raisePropertyChanged)
        {
            _gesellschafter = value;
            if (value == null)
            {
                _gesellschafterId = default(long);
            }
            else
            {
                _gesellschafterId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gesellschafter");
            }
        }
		#endregion

		#region Reference SchuldzinsenKontoSchuldzinsen Konto Schuldzinsen -> KontoSchuldzinsen
		
		/// <summary>
		/// The account regions follow the same pattern. The id becomes 0 whenever the account is
		/// cleared through the property or through SetKontoSchuldzinsen(null, ...).
		/// </summary>
		bool _kontoSchuldzinsenLoaded = false;
		long _kontoSchuldzinsenId = default(long);
		
		[Browsable(false)]
		public bool KontoSchuldzinsenLoaded
		{
			get { return _kontoSchuldzinsenLoaded; } 
			set { _kontoSchuldzinsenLoaded = value; } 
		}
		
		public virtual long KontoSchuldzinsenId
		{
			get { return KontoSchuldzinsen?.Id ?? _kontoSchuldzinsenId; }
			set
			{
				if (_kontoSchuldzinsenId == value) return;

                _kontoSchuldzinsenId = value;
                OnPropertyChanged("KontoSchuldzinsenId");
                Changed = true;
                if (_kontoSchuldzinsen != null && _kontoSchuldzinsen.Id != value)
                {
                    // The KontoSchuldzinsen setter resets the id to 0 as a side effect, so the
                    // following lines reinstate the requested value.
                    KontoSchuldzinsen = null;
                    _kontoSchuldzinsenLoaded = false;
                    _kontoSchuldzinsenId = value;
                    OnPropertyChanged("KontoSchuldzinsenId");
                }
			}
		}
 
        /// <summary>
        /// Loads or clears the account without marking the record changed, unlike assigning
        /// KontoSchuldzinsen.
        /// </summary>
        protected internal void SetKontoSchuldzinsen(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _kontoSchuldzinsen = value;
            if (value == null)
            {
                _kontoSchuldzinsenId = default(long);
            }
            else
            {
                _kontoSchuldzinsenId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoSchuldzinsen");
            }
        }
		#endregion

		#region Reference SchuldzinsenGegenkontoSchuldzinsen Gegenkonto Schuldzinsen -> GegenkontoSchuldzinsen
		
		/// <summary>
		/// Same two-form storage for the counter-account; the getter prefers a loaded object's Id.
		/// </summary>
		bool _gegenkontoSchuldzinsenLoaded = false;
		long _gegenkontoSchuldzinsenId = default(long);
		
		[Browsable(false)]
		public bool GegenkontoSchuldzinsenLoaded
		{
			get { return _gegenkontoSchuldzinsenLoaded; } 
			set { _gegenkontoSchuldzinsenLoaded = value; } 
		}
		
		public virtual long GegenkontoSchuldzinsenId
		{
			get { return GegenkontoSchuldzinsen?.Id ?? _gegenkontoSchuldzinsenId; }
			set
			{
				if (_gegenkontoSchuldzinsenId == value) return;

                _gegenkontoSchuldzinsenId = value;
                OnPropertyChanged("GegenkontoSchuldzinsenId");
                Changed = true;
                if (_gegenkontoSchuldzinsen != null && _gegenkontoSchuldzinsen.Id != value)
                {
                    // As above, clearing the object zeroes the id on the way, so the id is
                    // restored and announced again.
                    GegenkontoSchuldzinsen = null;
                    _gegenkontoSchuldzinsenLoaded = false;
                    _gegenkontoSchuldzinsenId = value;
                    OnPropertyChanged("GegenkontoSchuldzinsenId");
                }
			}
		}
 
        protected internal void SetGegenkontoSchuldzinsen(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _gegenkontoSchuldzinsen = value;
            if (value == null)
            {
                _gegenkontoSchuldzinsenId = default(long);
            }
            else
            {
                _gegenkontoSchuldzinsenId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("GegenkontoSchuldzinsen");
            }
        }
		#endregion

		#region Reference SchuldzinsenKontoSchuldzinsenStatistisch Konto Schuldzinsen Statistisch -> KontoSchuldzinsenStatistisch
		
		/// <summary>
		/// Same pattern for the statistical account reference.
		/// </summary>
		bool _kontoSchuldzinsenStatistischLoaded = false;
		long _kontoSchuldzinsenStatistischId = default(long);
		
		[Browsable(false)]
		public bool KontoSchuldzinsenStatistischLoaded
		{
			get { return _kontoSchuldzinsenStatistischLoaded; } 
			set { _kontoSchuldzinsenStatistischLoaded = value; } 
		}
		
		public virtual long KontoSchuldzinsenStatistischId
		{
			get { return KontoSchuldzinsenStatistisch?.Id ?? _kontoSchuldzinsenStatistischId; }
			set
			{
				if (_kontoSchuldzinsenStatistischId == value) return;

                _kontoSchuldzinsenStatistischId = value;
                OnPropertyChanged("KontoSchuldzinsenStatistischId");
                Changed = true;
                if (_kontoSchuldzinsenStatistisch != null && _kontoSchuldzinsenStatistisch.Id != value)
                {
                    // Clearing zeroes _kontoSchuldzinsenStatistischId first; the value is then
                    // restored.
                    KontoSchuldzinsenStatistisch = null;
                    _kontoSchuldzinsenStatistischLoaded = false;
                    _kontoSchuldzinsenStatistischId = value;
                    OnPropertyChanged("KontoSchuldzinsenStatistischId");
                }
			}
		}
 
        protected internal void SetKontoSchuldzinsenStatistisch(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _kontoSchuldzinsenStatistisch = value;
            if (value == null)
            {
                _kontoSchuldzinsenStatistischId = default(long);
            }
            else
            {
                _kontoSchuldzinsenStatistischId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoSchuldzinsenStatistisch");
            }
        }
		#endregion

		#region Reference SchuldzinsenGegenkontoSchuldzinsenStatistisch Gegenkonto Schuldzinsen Statistisch -> GegenkontoSchuldzinsenStatistisch
		
		/// <summary>
		/// Same pattern for the statistical counter-account reference.
		/// </summary>
		bool _gegenkontoSchuldzinsenStatistischLoaded = false;
		long _gegenkontoSchuldzinsenStatistischId = default(long);
		
		[Browsable(false)]
		public bool GegenkontoSchuldzinsenStatistischLoaded
		{
			get { return _gegenkontoSchuldzinsenStatistischLoaded; } 
			set { _gegenkontoSchuldzinsenStatistischLoaded = value; } 
		}
		
		public virtual long GegenkontoSchuldzinsenStatistischId
		{
			get { return GegenkontoSchuldzinsenStatistisch?.Id ?? _gegenkontoSchuldzinsenStatistischId; }
			set
			{
				if (_gegenkontoSchuldzinsenStatistischId == value) return;

                _gegenkontoSchuldzinsenStatistischId = value;
                OnPropertyChanged("GegenkontoSchuldzinsenStatistischId");
                Changed = true;
                if (_gegenkontoSchuldzinsenStatistisch != null && _gegenkontoSchuldzinsenStatistisch.Id != value)
                {
                    // Clearing zeroes the id first; the requested id is then restored and its
                    // event raised again.
                    GegenkontoSchuldzinsenStatistisch = null;
                    _gegenkontoSchuldzinsenStatistischLoaded = false;
                    _gegenkontoSchuldzinsenStatistischId = value;
                    OnPropertyChanged("GegenkontoSchuldzinsenStatistischId");
                }
			}
		}
 
        protected internal void SetGegenkontoSchuldzinsenStatistisch(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
        {
            _gegenkontoSchuldzinsenStatistisch = value;
            if (value == null)
            {
                _gegenkontoSchuldzinsenStatistischId = default(long);
            }
            else
            {
                _gegenkontoSchuldzinsenStatistischId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("GegenkontoSchuldzinsenStatistisch");
            }
        }
		#endregion
		
		#region BaseObjectEquals override
		
		/// <summary>
		/// Shortcut that compares every value: treatNullAndEmptyArrayAsEqual is passed as true and
		/// no predicate is given, so nothing is ignored.
		/// </summary>
		public static bool BaseObjectEquals(SchuldzinsenBase x, SchuldzinsenBase y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Compares two instances of the same type for equality. The Id property may be ignored.
		/// </summary>
		public static bool BaseObjectEquals(SchuldzinsenBase x, SchuldzinsenBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
		
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(x, y)) return true;
		
			// If one is null, but not both, return false.
			if (((object)x == null) || ((object)y == null)) return false; 
			
			// Each nested if must pass for control to reach the final return. A property counts as
			// equal when the predicate returns true for its name, or when both values match.
			// References are compared through their ...Id getters, so two different instances
			// carrying the same Id compare equal, and the record's own Id is not among the
			// compared values. A predicate returning true for nameof(Jahr), for example, lets
			// records with different Jahr values still compare equal.
			if ((ignoreProperty?.Invoke(nameof(MandantId)) ?? false) || (x.MandantId == y.MandantId))
			if ((ignoreProperty?.Invoke(nameof(GesellschafterId)) ?? false) || (x.GesellschafterId == y.GesellschafterId))
			if ((ignoreProperty?.Invoke(nameof(Jahr)) ?? false) || (x.Jahr == y.Jahr))
			if ((ignoreProperty?.Invoke(nameof(GewinnVerlust)) ?? false) || (x.GewinnVerlust == y.GewinnVerlust))
			if ((ignoreProperty?.Invoke(nameof(NichtAbziehbareBetriebsausgaben)) ?? false) || (x.NichtAbziehbareBetriebsausgaben == y.NichtAbziehbareBetriebsausgaben))
			if ((ignoreProperty?.Invoke(nameof(BildungIab)) ?? false) || (x.BildungIab == y.BildungIab))
			if ((ignoreProperty?.Invoke(nameof(AufloesungIab)) ?? false) || (x.AufloesungIab == y.AufloesungIab))
			if ((ignoreProperty?.Invoke(nameof(SteuerfreieGewinne)) ?? false) || (x.SteuerfreieGewinne == y.SteuerfreieGewinne))
			if ((ignoreProperty?.Invoke(nameof(GewinnVerlustanteileAusMitunternehmerschaften)) ?? false) || (x.GewinnVerlustanteileAusMitunternehmerschaften == y.GewinnVerlustanteileAusMitunternehmerschaften))
			if ((ignoreProperty?.Invoke(nameof(VeraeusserungsAufgabengewinnVerlust)) ?? false) || (x.VeraeusserungsAufgabengewinnVerlust == y.VeraeusserungsAufgabengewinnVerlust))
			if ((ignoreProperty?.Invoke(nameof(Entnahmen)) ?? false) || (x.Entnahmen == y.Entnahmen))
			if ((ignoreProperty?.Invoke(nameof(Einlagen)) ?? false) || (x.Einlagen == y.Einlagen))
			if ((ignoreProperty?.Invoke(nameof(Schuldzinsen)) ?? false) || (x.Schuldzinsen == y.Schuldzinsen))
			if ((ignoreProperty?.Invoke(nameof(DavonSchuldzinsenFuerAnlagevermoegen)) ?? false) || (x.DavonSchuldzinsenFuerAnlagevermoegen == y.DavonSchuldzinsenFuerAnlagevermoegen))
			if ((ignoreProperty?.Invoke(nameof(ManuelleErmittlungDerUeberUnterentnahme)) ?? false) || (x.ManuelleErmittlungDerUeberUnterentnahme == y.ManuelleErmittlungDerUeberUnterentnahme))
			if ((ignoreProperty?.Invoke(nameof(UeberentnahmeVgWje)) ?? false) || (x.UeberentnahmeVgWje == y.UeberentnahmeVgWje))
			if ((ignoreProperty?.Invoke(nameof(UnterentnahmeVgWje)) ?? false) || (x.UnterentnahmeVgWje == y.UnterentnahmeVgWje))
			if ((ignoreProperty?.Invoke(nameof(EntnahmenVgWje)) ?? false) || (x.EntnahmenVgWje == y.EntnahmenVgWje))
			if ((ignoreProperty?.Invoke(nameof(EinlagenVgWje)) ?? false) || (x.EinlagenVgWje == y.EinlagenVgWje))
			if ((ignoreProperty?.Invoke(nameof(VerlustVgWje)) ?? false) || (x.VerlustVgWje == y.VerlustVgWje))
			if ((ignoreProperty?.Invoke(nameof(GesGeVeErgaenzung)) ?? false) || (x.GesGeVeErgaenzung == y.GesGeVeErgaenzung))
			if ((ignoreProperty?.Invoke(nameof(GesGeVeSonder)) ?? false) || (x.GesGeVeSonder == y.GesGeVeSonder))
			if ((ignoreProperty?.Invoke(nameof(GesSchuldzinsenSonder)) ?? false) || (x.GesSchuldzinsenSonder == y.GesSchuldzinsenSonder))
			if ((ignoreProperty?.Invoke(nameof(VeraeusserungsGewinnVerlust)) ?? false) || (x.VeraeusserungsGewinnVerlust == y.VeraeusserungsGewinnVerlust))
			if ((ignoreProperty?.Invoke(nameof(BeteiligungAnVermoegensverwaltendePersGEuer)) ?? false) || (x.BeteiligungAnVermoegensverwaltendePersGEuer == y.BeteiligungAnVermoegensverwaltendePersGEuer))
			if ((ignoreProperty?.Invoke(nameof(VeraeusserungsGewinnVerlustEuer)) ?? false) || (x.VeraeusserungsGewinnVerlustEuer == y.VeraeusserungsGewinnVerlustEuer))
			if ((ignoreProperty?.Invoke(nameof(KontoSchuldzinsenId)) ?? false) || (x.KontoSchuldzinsenId == y.KontoSchuldzinsenId))
			if ((ignoreProperty?.Invoke(nameof(GegenkontoSchuldzinsenId)) ?? false) || (x.GegenkontoSchuldzinsenId == y.GegenkontoSchuldzinsenId))
			if ((ignoreProperty?.Invoke(nameof(KontoSchuldzinsenStatistischId)) ?? false) || (x.KontoSchuldzinsenStatistischId == y.KontoSchuldzinsenStatistischId))
			if ((ignoreProperty?.Invoke(nameof(GegenkontoSchuldzinsenStatistischId)) ?? false) || (x.GegenkontoSchuldzinsenStatistischId == y.GegenkontoSchuldzinsenStatistischId))
			if ((ignoreProperty?.Invoke(nameof(IsManuellGesGeVeAnteilGesamthand)) ?? false) || (x.IsManuellGesGeVeAnteilGesamthand == y.IsManuellGesGeVeAnteilGesamthand))
			return ((ignoreProperty?.Invoke(nameof(ManuellerWertGesGeVeAnteilGesamthand)) ?? false) || (x.ManuellerWertGesGeVeAnteilGesamthand == y.ManuellerWertGesGeVeAnteilGesamthand));
		
			return false;
		}

		#endregion
	}
}
