using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{

    /// <summary>
    /// Location of assets, tied to a client. The Cascade rule attached to the client applies when
    /// that client is deleted.
    /// </summary>
    [global::System.Serializable()]
    public class AfaStandort
        : BaseObject
    {

        private Mandant _standortMandant;        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValueAttribute(null)]
        public virtual Mandant StandortMandant
        {
            get { return this._standortMandant; }
            set { if( _standortMandant != value )
                {
                    _standortMandant = value;
                    Changed = true;
 // The Id is set after the field so the StandortMandantId setter keeps the new client. Null gives
 // Id 0.
 StandortMandantId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StandortMandant"));
                }
            }
        }

        private string _standortBezeichnung;        
        public virtual string StandortBezeichnung
        {
            get { return this._standortBezeichnung; }
            set { if( _standortBezeichnung != value )
                {
                    _standortBezeichnung = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StandortBezeichnung"));
                }
            }
        }

        private bool _standortMandantLoaded;

              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! StandortMandantLoaded ist NICHT identisch mit (StandortMandant != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => StandortMandant ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool StandortMandantLoaded
        {
            get { return this._standortMandantLoaded; }
            set { _standortMandantLoaded = value; }
        }

        private long _standortMandantId;		

        		
	public virtual long StandortMandantId
	{
		get
		{
			return StandortMandant == null ? _standortMandantId : StandortMandant.Id;
		}
		set
		{
			if (_standortMandantId == value)
			{
				return;
			}
			_standortMandantId = value;
			this.OnPropertyChanged("StandortMandantId");
			Changed = true;
			// A differing Id drops the loaded client. Its setter writes 0, so the requested Id is
			// set again and raised twice.
			if (_standortMandant != null && _standortMandant.Id != value)
			{
				StandortMandant = null;
				_standortMandantLoaded = false;
				_standortMandantId = value;
				this.OnPropertyChanged("StandortMandantId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetStandortMandant(Mandant value, bool raisePropertyChanged)
        {
            _standortMandant = value;
            if (value == null)
            {
                _standortMandantId = 0;
            }
            else
            {
                _standortMandantId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("StandortMandant");
            }
        }
	
        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaStandort x, AfaStandort y)
        {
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
        public static bool BaseObjectEquals(AfaStandort x, AfaStandort y, 
          bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            if (((ignoreProperty != null && ignoreProperty("StandortMandantId")) || (x.StandortMandantId == y.StandortMandantId)))
                {

            return ( (ignoreProperty != null && ignoreProperty("StandortBezeichnung")) || (x.StandortBezeichnung == y.StandortBezeichnung) );
            }
            return false;
            
        }
    }
}
