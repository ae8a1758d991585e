/*
 * Holds one stored value for a required Mandant. It has separate typed slots for string, decimal,
 * bool, long and date, plus a short WertTyp. The Mandant reference is paired with MandantId and a
 * Loaded flag. Setting the object pushes its Id, setting a different Id drops the object and keeps
 * only the Id, and SetMandant fills both without setting Changed. The value slots are independent
 * change-guarded setters. BaseObjectEquals compares the Mandant Id, WertTyp and every slot.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{

    [global::System.Serializable()]
    public class AfaWerteSpeicher
        : BaseObject
    {

        private Mandant _mandant;        
        [RequiredAttribute(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValueAttribute(null)]
        public virtual Mandant Mandant
        {
            get { return this._mandant; }
            set { if( _mandant != value )
                {
                    _mandant = value;
                    Changed = true;
 // Writes the new Mandant's Id, or 0 for null, through MandantId. Because _mandant is already
 // assigned, the Id setter's mismatch branch does not clear it again.
 MandantId = value != null ? (value.Id) : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        private short _wertTyp;        
        [DisplayFormat("0.")]
        public virtual short WertTyp
        {
            get { return this._wertTyp; }
            set { if( _wertTyp != value )
                {
                    _wertTyp = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertTyp"));
                }
            }
        }

        private string _wertString;        
        public virtual string WertString
        {
            get { return this._wertString; }
            set { if( _wertString != value )
                {
                    _wertString = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertString"));
                }
            }
        }

        private decimal _wertDecimal;        
        [DisplayFormat("0.")]
        public virtual decimal WertDecimal
        {
            get { return this._wertDecimal; }
            // Decimal != compares numeric value, so setting 1.00 over 1.0 is no change even though
            // the scale differs.
            set { if( _wertDecimal != value )
                {
                    _wertDecimal = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertDecimal"));
                }
            }
        }

        private bool _wertBool;        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool WertBool
        {
            get { return this._wertBool; }
            set { if( _wertBool != value )
                {
                    _wertBool = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertBool"));
                }
            }
        }

        private long _wertLong;        
        [DisplayFormat("0.")]
        public virtual long WertLong
        {
            get { return this._wertLong; }
            set { if( _wertLong != value )
                {
                    _wertLong = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertLong"));
                }
            }
        }

        private DateTime _wertDateTime;        
        /// <summary>
        /// DisplayFormat shows only the date, but the change guard and equality use the full
        /// DateTime including the time.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime WertDateTime
        {
            get { return this._wertDateTime; }
            set { if( _wertDateTime != value )
                {
                    _wertDateTime = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("WertDateTime"));
                }
            }
        }

        /// <summary>
        /// In this class it is reset to false only by the MandantId setter when that setter drops a
        /// mismatched Mandant; otherwise it is maintained from outside.
        /// </summary>
        private bool _mandantLoaded;

              
        /// <summary>
        /// Gibt aktuellen Load-State an.
        /// !!! MandantLoaded ist NICHT identisch mit (Mandant != null) 
        /// 
        /// Bei false => Proxy (Id ist befüllt, weitere Properties eventuell noch nicht).
        /// Bei true  => Mandant ist vollständig geladen (oder NULL, egal ...)
        /// </summary>
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return this._mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private long _mandantId;		

        		
	public virtual long MandantId
	{
		get
		{
			// The held Mandant's Id wins; the stored field is returned only while Mandant is null.
			return Mandant == null ? _mandantId : Mandant.Id;
		}
		set
		{
			if (_mandantId == value)
			{
				return;
			}
			_mandantId = value;
			this.OnPropertyChanged("MandantId");
			Changed = true;
			// Clearing Mandant re-enters this setter with 0 and zeroes the field, so the field is
			// written back afterwards. Example: Mandant Id 4 is held and 6 is set. The field goes
			// 6, then 0, then 6, and MandantId is raised three times in total.
			if (_mandant != null && _mandant.Id != value)
			{
				Mandant = null;
				_mandantLoaded = false;
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
			}
		}
	}
	
        /// <summary>
        /// @internal
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Direct assignment: no Changed, no MandantId event, and the Loaded flag is left
            // untouched.
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }
            if ( raisePropertyChanged )
            {
                this.OnPropertyChanged("Mandant");
            }
        }
	
        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaWerteSpeicher x, AfaWerteSpeicher y)
        {
           // Full comparison with nothing ignored.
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
        public static bool BaseObjectEquals(AfaWerteSpeicher x, AfaWerteSpeicher y, 
          bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or two nulls is equal; one null alone is not.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Order: MandantId, WertTyp, WertString, WertDecimal, WertBool, WertLong,
            // WertDateTime. Every slot is compared even when WertTyp matches, so any differing
            // slot makes the records unequal unless it is ignored by name.
            if (((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)))
                {
                        if (((ignoreProperty != null && ignoreProperty("WertTyp")) || (x.WertTyp == y.WertTyp)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("WertString")) || (x.WertString == y.WertString)))
                    {
                        // Decimal equality is by value: 2.50 and 2.5 match.
                        if (((ignoreProperty != null && ignoreProperty("WertDecimal")) || (x.WertDecimal == y.WertDecimal)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("WertBool")) || (x.WertBool == y.WertBool)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("WertLong")) || (x.WertLong == y.WertLong)))
                    {

            return ( (ignoreProperty != null && ignoreProperty("WertDateTime")) || (x.WertDateTime == y.WertDateTime) );
            }
        }
        }
        }
        }
        }
            // Any non-ignored mismatch before WertDateTime returns false here.
            return false;
            
        }
    }
}
