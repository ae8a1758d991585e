/*
 * Holds a favourites record, a change-tracked BaseObject that links an AfaArt, a Mandant and an
 * SbBase and adds the free string FavIndividual. Each reference is paired with a long Id field and
 * a Loaded flag. Setting the reference pushes its Id, or 0, through the Id property. Setting an Id
 * that disagrees with the held reference drops the reference, so only the Id remains. The
 * protected internal Set methods fill the reference and Id fields directly without setting
 * Changed. BaseObjectEquals compares two instances by their Ids and the string, and single
 * properties can be excluded by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{

    [global::System.Serializable()]
    public class AfaFavoriten
        : BaseObject
    {

        /// <summary>
        /// Backing field for FavAfaArt. It is kept in step with _favAfaArtId by the FavAfaArt
        /// setter, by SetFavAfaArt and by the FavAfaArtId setter.
        /// </summary>
        private AfaArt _favAfaArt;        
        [DefaultValueAttribute(null)]
        public virtual AfaArt FavAfaArt
        {
            get { return this._favAfaArt; }
            // Runs only when the new value differs by !=. The field is assigned first so that the
            // FavAfaArtId setter called below already sees the new reference; its Id then matches,
            // and that setter does not clear the reference again.
            set { if( _favAfaArt != value )
                {
                    _favAfaArt = value;
                    Changed = true;
 // Mirrors the new reference into the Id, with null giving 0. If the stored Id already equals this
 // value, the Id setter returns without raising its own event.
 FavAfaArtId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FavAfaArt"));
                }
            }
        }

        private string _favIndividual;        
        public virtual string FavIndividual
        {
            get { return this._favIndividual; }
            set { if( _favIndividual != value )
                {
                    _favIndividual = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FavIndividual"));
                }
            }
        }

        private Mandant _favMandant;        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValueAttribute(null)]
        public virtual Mandant FavMandant
        {
            get { return this._favMandant; }
            set { if( _favMandant != value )
                {
                    _favMandant = value;
                    Changed = true;
 // Same mirroring as for FavAfaArt: a null Mandant sets FavMandantId to 0 through the Id setter.
 FavMandantId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FavMandant"));
                }
            }
        }

        private SbBase _favSachbearbeiter;        
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValueAttribute(null)]
        public virtual SbBase FavSachbearbeiter
        {
            get { return this._favSachbearbeiter; }
            set { if( _favSachbearbeiter != value )
                {
                    _favSachbearbeiter = value;
                    Changed = true;
 FavSachbearbeiterId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FavSachbearbeiter"));
                }
            }
        }

        /// <summary>
        /// Load-state flag set from outside. In this class it is reset only by the FavAfaArtId
        /// setter when that setter discards a reference with a different Id. Neither the FavAfaArt
        /// setter nor SetFavAfaArt touches it.
        /// </summary>
        private bool _favAfaArtLoaded;

              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! FavAfaArtLoaded ist NICHT identisch mit (FavAfaArt != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => FavAfaArt ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool FavAfaArtLoaded
        {
            get { return this._favAfaArtLoaded; }
            set { _favAfaArtLoaded = value; }
        }

        private long _favAfaArtId;		

        		
	public virtual long FavAfaArtId
	{
		get
		{
			// A held reference wins over the stored field, so the Id reported is the live
			// object's. The field answers only while FavAfaArt is null, as for a proxy known only
			// by its Id.
			return FavAfaArt == null ? _favAfaArtId : FavAfaArt.Id;
		}
		set
		{
			// Compares against the stored field, not the getter. An equal value ends here without
			// raising events or setting Changed.
			if (_favAfaArtId == value)
			{
				return;
			}
			_favAfaArtId = value;
			this.OnPropertyChanged("FavAfaArtId");
			Changed = true;
			// Worked example: the field and the held object both have Id 3, and 5 is set. The
			// field becomes 5, then this branch clears FavAfaArt. That setter pushes 0 back
			// through this property, which zeroes the field, so the reassignment below restores 5
			// and raises a further FavAfaArtId event.
			if (_favAfaArt != null && _favAfaArt.Id != value)
			{
				FavAfaArt = null;
				_favAfaArtLoaded = false;
				_favAfaArtId = value;
				this.OnPropertyChanged("FavAfaArtId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetFavAfaArt(AfaArt value, bool raisePropertyChanged)
        {
            // Assigns both fields directly and bypasses both property setters. Changed stays as it
            // was, the Loaded flag is left alone, and no FavAfaArtId event is raised; only
            // FavAfaArt is raised, and only when requested.
            _favAfaArt = value;
            if (value == null)
            {
                _favAfaArtId = 0;
            }
            else
            {
                _favAfaArtId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("FavAfaArt");
            }
        }

        private bool _favMandantLoaded;

              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! FavMandantLoaded ist NICHT identisch mit (FavMandant != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => FavMandant ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool FavMandantLoaded
        {
            get { return this._favMandantLoaded; }
            set { _favMandantLoaded = value; }
        }

        private long _favMandantId;		

        		
	public virtual long FavMandantId
	{
		get
		{
			// Same rule as FavAfaArtId: a held FavMandant's Id takes precedence over the stored
			// field.
			return FavMandant == null ? _favMandantId : FavMandant.Id;
		}
		set
		{
			if (_favMandantId == value)
			{
				return;
			}
			_favMandantId = value;
			this.OnPropertyChanged("FavMandantId");
			Changed = true;
			// As with FavAfaArtId, clearing FavMandant routes 0 back into this setter, which is
			// why the stored Id is written again afterwards.
			if (_favMandant != null && _favMandant.Id != value)
			{
				FavMandant = null;
				_favMandantLoaded = false;
				_favMandantId = value;
				this.OnPropertyChanged("FavMandantId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetFavMandant(Mandant value, bool raisePropertyChanged)
        {
            // Direct assignment as in SetFavAfaArt: no Changed, no Id event and no change to the
            // Loaded flag.
            _favMandant = value;
            if (value == null)
            {
                _favMandantId = 0;
            }
            else
            {
                _favMandantId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("FavMandant");
            }
        }

        private bool _favSachbearbeiterLoaded;

              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! FavSachbearbeiterLoaded ist NICHT identisch mit (FavSachbearbeiter != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => FavSachbearbeiter ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool FavSachbearbeiterLoaded
        {
            get { return this._favSachbearbeiterLoaded; }
            set { _favSachbearbeiterLoaded = value; }
        }

        private long _favSachbearbeiterId;		

        		
	public virtual long FavSachbearbeiterId
	{
		get
		{
			return FavSachbearbeiter == null ? _favSachbearbeiterId : FavSachbearbeiter.Id;
		}
		set
		{
			if (_favSachbearbeiterId == value)
			{
				return;
			}
			_favSachbearbeiterId = value;
			this.OnPropertyChanged("FavSachbearbeiterId");
			Changed = true;
			// Same drop-and-restore sequence as for the other references: clearing
			// FavSachbearbeiter zeroes the field, and it is then written back to the requested Id.
			if (_favSachbearbeiter != null && _favSachbearbeiter.Id != value)
			{
				FavSachbearbeiter = null;
				_favSachbearbeiterLoaded = false;
				_favSachbearbeiterId = value;
				this.OnPropertyChanged("FavSachbearbeiterId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetFavSachbearbeiter(SbBase value, bool raisePropertyChanged)
        {
            _favSachbearbeiter = value;
            if (value == null)
            {
                _favSachbearbeiterId = 0;
            }
            else
            {
                _favSachbearbeiterId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("FavSachbearbeiter");
            }
        }
	
        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaFavoriten x, AfaFavoriten y)
        {
           // Full comparison with no property excluded.
           return BaseObjectEquals(x, y, true, null);
        }

        
        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her, 
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">behandelt null und Empty-Arrays als equal
        /// </param>
        /// <param name="ignoreProperty">von Vergleich auszunehmende Properties</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaFavoriten x, AfaFavoriten y, 
          bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, counts as equal before any property is read.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            // If exactly one side is null, the two are unequal.
            if (x == null || y == null)
            {
                return false;
            }

            // Checks run in the order FavAfaArtId, FavIndividual, FavMandantId,
            // FavSachbearbeiterId. A property is skipped when ignoreProperty returns true for its
            // name. Ids are read through the getters, so two instances holding different objects
            // with the same Id compare equal. Example: with ignoreProperty = n => n ==
            // "FavIndividual", records that differ only in that string are equal.
            if (((ignoreProperty != null && ignoreProperty("FavAfaArtId")) || (x.FavAfaArtId == y.FavAfaArtId)))
            {
                // String == compares contents ordinally, so a difference in case makes the records
                // unequal, and null equals only null.
                if (((ignoreProperty != null && ignoreProperty("FavIndividual")) || (x.FavIndividual == y.FavIndividual)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("FavMandantId")) || (x.FavMandantId == y.FavMandantId)))
                    {

            return ( (ignoreProperty != null && ignoreProperty("FavSachbearbeiterId")) || (x.FavSachbearbeiterId == y.FavSachbearbeiterId) );
            }
        }
        }
            // Reached when any non-ignored property among the first three differs; the last
            // property's result is returned directly above.
            return false;
            
        }
    }
}
