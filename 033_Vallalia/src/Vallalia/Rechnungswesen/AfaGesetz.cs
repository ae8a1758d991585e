/*
 * Models a record with a required Paragraph, a Guid, an archive flag, an optional Land reference
 * and a collection of dated AfaArt assignments. The Land reference and AfaGesetzLandId follow the
 * usual pairing. Setting the object pushes its Id, and setting a different Id drops the object.
 * SetAfaGesetzLand fills both fields without setting Changed. The StichtagZuordnungCollection is
 * created in the constructor and grows through AddGesetzAfaArten, and its BeginInit and EndInit
 * calls are tied to the object's own initialization. BaseObjectEquals compares the scalar fields
 * and the Land Id but not the collection.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{

    [global::System.Serializable()]
    [ArchivStammsatz()]
    public class AfaGesetz
        : BaseObject
    {
        
        public AfaGesetz()
        {
            // Created here and held in a readonly field exposed without a setter. Callers add to
            // this instance rather than replacing it.
            _gesetzAfaArten = new StichtagZuordnungCollection<AfaArt>();
        }
        
        private string _paragraph;        
        [RequiredAttribute(true)]
        public virtual string Paragraph
        {
            get { return this._paragraph; }
            // Change guard: only a string that differs by value sets Changed and raises
            // PropertyChanged.
            set { if( _paragraph != value )
                {
                    _paragraph = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Paragraph"));
                }
            }
        }

        private readonly StichtagZuordnungCollection<AfaArt> _gesetzAfaArten;
        public virtual StichtagZuordnungCollection<AfaArt> GesetzAfaArten
        {
            get { return this._gesetzAfaArten; }
        }

        private Land _afaGesetzLand;        
        [DefaultValueAttribute(null)]
        public virtual Land AfaGesetzLand
        {
            get { return this._afaGesetzLand; }
            set { if( _afaGesetzLand != value )
                {
                    _afaGesetzLand = value;
                    Changed = true;
 // Mirrors the reference into AfaGesetzLandId, with null writing 0. Because _afaGesetzLand is
 // already assigned, the Id setter's mismatch branch does not clear it.
 AfaGesetzLandId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AfaGesetzLand"));
                }
            }
        }

        private Guid _afaGesetzGuid;        
        public virtual Guid AfaGesetzGuid
        {
            get { return this._afaGesetzGuid; }
            // Guid != compares by value, so assigning an equal Guid raises nothing.
            set { if( _afaGesetzGuid != value )
                {
                    _afaGesetzGuid = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AfaGesetzGuid"));
                }
            }
        }

        private bool _isArchiv;        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsArchiv
        {
            get { return this._isArchiv; }
            set { if( _isArchiv != value )
                {
                    _isArchiv = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
                }
            }
        }

        private bool _gesetzAfaArtenLoaded;
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! GesetzAfaArtenLoaded ist NICHT identisch mit (GesetzAfaArten != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => GesetzAfaArten ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool GesetzAfaArtenLoaded
        {
            get { return this._gesetzAfaArtenLoaded; }
            set { _gesetzAfaArtenLoaded = value; }
        }

        private bool _afaGesetzLandLoaded;
              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! AfaGesetzLandLoaded ist NICHT identisch mit (AfaGesetzLand != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => AfaGesetzLand ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool AfaGesetzLandLoaded
        {
            get { return this._afaGesetzLandLoaded; }
            set { _afaGesetzLandLoaded = value; }
        }

        private long _afaGesetzLandId;		

        		
	public virtual long AfaGesetzLandId
	{
		get
		{
			// A held Land supplies the Id. The stored field is reported only while AfaGesetzLand
			// is null.
			return AfaGesetzLand == null ? _afaGesetzLandId : AfaGesetzLand.Id;
		}
		set
		{
			if (_afaGesetzLandId == value)
			{
				return;
			}
			_afaGesetzLandId = value;
			this.OnPropertyChanged("AfaGesetzLandId");
			Changed = true;
			// Example: a Land with Id 7 is held and 9 is set. The field becomes 9, then clearing
			// AfaGesetzLand re-enters this setter with 0 and zeroes the field. The flag is then
			// reset and the field is written as 9 again, so the new Id survives.
			if (_afaGesetzLand != null && _afaGesetzLand.Id != value)
			{
				AfaGesetzLand = null;
				_afaGesetzLandLoaded = false;
				_afaGesetzLandId = value;
				this.OnPropertyChanged("AfaGesetzLandId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetAfaGesetzLand(Land value, bool raisePropertyChanged)
        {
            // Fills both fields without setting Changed and without the AfaGesetzLandId event. The
            // Loaded flag is left unchanged.
            _afaGesetzLand = value;
            if (value == null)
            {
                _afaGesetzLandId = 0;
            }
            else
            {
                _afaGesetzLandId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("AfaGesetzLand");
            }
        }
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void AddGesetzAfaArten(StichtagZuordnung<AfaArt> item)
        {
            // Adds an already built assignment straight to the collection. This method itself sets
            // neither Changed nor a PropertyChanged event.
            this._gesetzAfaArten.Add(item);
        }
        /// <summary>
        /// Erzeugt neues Element 
        /// und fügt es in die correspondierende Liste (Collection.Property) ein
        /// </summary>
        public StichtagZuordnung<AfaArt> AddGesetzAfaArten
            (AfaArt item, DateTime gueltigAb, DateTime gueltigBis)
        {
            // Wraps the AfaArt with its validity range. This method does not check the order of
            // gueltigAb and gueltigBis. The created entry is returned so the caller can keep
            // working with it.
            StichtagZuordnung<AfaArt> lItem =  new StichtagZuordnung<AfaArt>(item, gueltigAb, gueltigBis);
            
            AddGesetzAfaArten(lItem);
            
            return lItem;
        }

        /// <summary>
        /// @internal
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)(this._gesetzAfaArten)).BeginInit();
            
            // The collection enters its init phase before the base class begins its own
            // initialization.
            base.BeginInitialize();
        }
        
        /// <summary>
        /// @internal
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)(this._gesetzAfaArten)).EndInit();
            
            // EndInit on the collection runs first, so the collection has finished initializing
            // before the base completes.
            base.EndInitialize();
        }
        
        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaGesetz x, AfaGesetz y)
        {
           // Full comparison with nothing excluded.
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
        public static bool BaseObjectEquals(AfaGesetz x, AfaGesetz y, 
          bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Identical references, including two nulls, are equal; one null alone is not.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Order: Paragraph, AfaGesetzLandId, AfaGesetzGuid, IsArchiv, each of which can be
            // skipped through ignoreProperty. GesetzAfaArten is not compared, so records with
            // different AfaArt assignments but equal fields count as equal.
            if (((ignoreProperty != null && ignoreProperty("Paragraph")) || (x.Paragraph == y.Paragraph)))
            {
                if (((ignoreProperty != null && ignoreProperty("AfaGesetzLandId")) || (x.AfaGesetzLandId == y.AfaGesetzLandId)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("AfaGesetzGuid")) || (x.AfaGesetzGuid == y.AfaGesetzGuid)))
                    {

            return ( (ignoreProperty != null && ignoreProperty("IsArchiv")) || (x.IsArchiv == y.IsArchiv) );
            }
        }
        }
            // Any non-ignored difference in the first three properties ends here.
            return false;
            
        }
    }
}
