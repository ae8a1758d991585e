/*
 * Stores a settings record made only of scalar values: numbers, flags, a date and two strings.
 * Every property follows the same pattern: an equal value is ignored, otherwise the setter stores
 * it, sets the inherited Changed flag and raises PropertyChanged with the property's name.
 * MandantenId and SbID are plain numbers here, not paired with any loaded object or Loaded flag.
 * BaseObjectEquals compares all ten properties in declaration order, and any of them can be
 * excluded by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{

    [global::System.Serializable()]
    public class AfaSettings
        : BaseObject
    {

        private int _mandantenNr;        
        [DisplayFormat("0.")]
        public virtual int MandantenNr
        {
            get { return this._mandantenNr; }
            // An equal value returns early, so neither Changed nor an event is raised. This holds
            // for every setter in the class.
            set { if( _mandantenNr != value )
                {
                    _mandantenNr = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MandantenNr"));
                }
            }
        }

        /// <summary>
        /// A plain long with no reference object or Loaded flag behind it, unlike the Id properties
        /// of the neighbouring classes.
        /// </summary>
        private long _mandantenId;        
        [DisplayFormat("0.")]
        public virtual long MandantenId
        {
            get { return this._mandantenId; }
            set { if( _mandantenId != value )
                {
                    _mandantenId = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MandantenId"));
                }
            }
        }

        private bool _isEinkommensteuer;        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsEinkommensteuer
        {
            get { return this._isEinkommensteuer; }
            set { if( _isEinkommensteuer != value )
                {
                    _isEinkommensteuer = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsEinkommensteuer"));
                }
            }
        }

        private bool _prueflauf;        
                [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Prueflauf
        {
            get { return this._prueflauf; }
            set { if( _prueflauf != value )
                {
                    _prueflauf = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Prueflauf"));
                }
            }
        }

        private DateTime _prueflaufAm;        
                public virtual DateTime PrueflaufAm
        {
            get { return this._prueflaufAm; }
            // DateTime != compares ticks only. Two values with the same time but a different Kind
            // count as equal and raise no change.
            set { if( _prueflaufAm != value )
                {
                    _prueflaufAm = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PrueflaufAm"));
                }
            }
        }

        private long _sbID;        
        [DisplayFormat("0.")]
        public virtual long SbID
        {
            get { return this._sbID; }
            set { if( _sbID != value )
                {
                    _sbID = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SbID"));
                }
            }
        }

        private bool _sbBezogen;        
                [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool SbBezogen
        {
            get { return this._sbBezogen; }
            set { if( _sbBezogen != value )
                {
                    _sbBezogen = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SbBezogen"));
                }
            }
        }

        private bool _mandantBezogen;        
                [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool MandantBezogen
        {
            get { return this._mandantBezogen; }
            set { if( _mandantBezogen != value )
                {
                    _mandantBezogen = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MandantBezogen"));
                }
            }
        }

        private string _eigenschaft;        
        public virtual string Eigenschaft
        {
            get { return this._eigenschaft; }
            set { if( _eigenschaft != value )
                {
                    _eigenschaft = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Eigenschaft"));
                }
            }
        }

        private string _wert;        
        public virtual string Wert
        {
            get { return this._wert; }
            // String != compares contents ordinally. Assigning an equal copy raises nothing, while
            // null versus an empty string counts as a change.
            set { if( _wert != value )
                {
                    _wert = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
                }
            }
        }

        /// <summary>
        /// Stellt Vergleich auf Objekt-Ebene jenseits des Idendity-Vergleichs 
        /// cachclerer Domänenobjekte her
        /// </summary>
        /// <param name="x">1. Objekt</param>
        /// <param name="y">2. Objekt</param>
        /// <returns>Vergleichsergebnis</returns>
        public static bool BaseObjectEquals(AfaSettings x, AfaSettings y)
        {
           // Compares all properties with nothing excluded.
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
        public static bool BaseObjectEquals(AfaSettings x, AfaSettings y, 
          bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or two nulls are equal; one null alone is not.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // The checks nest in declaration order from MandantenNr to Wert, and the first
            // non-ignored mismatch falls through to the final false. Example: ignoreProperty = n
            // => n == "PrueflaufAm" makes two records equal that differ only in that date.
            if (((ignoreProperty != null && ignoreProperty("MandantenNr")) || (x.MandantenNr == y.MandantenNr)))
            {
                if (((ignoreProperty != null && ignoreProperty("MandantenId")) || (x.MandantenId == y.MandantenId)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("IsEinkommensteuer")) || (x.IsEinkommensteuer == y.IsEinkommensteuer)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("Prueflauf")) || (x.Prueflauf == y.Prueflauf)))
                    {
                        // Compared by ticks, so even a difference in time of day makes the records
                        // unequal.
                        if (((ignoreProperty != null && ignoreProperty("PrueflaufAm")) || (x.PrueflaufAm == y.PrueflaufAm)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("SbID")) || (x.SbID == y.SbID)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("SbBezogen")) || (x.SbBezogen == y.SbBezogen)))
                    {
                        if (((ignoreProperty != null && ignoreProperty("MandantBezogen")) || (x.MandantBezogen == y.MandantBezogen)))
                    {
                        // Strings compare ordinally and case-sensitively; null equals only null.
                        if (((ignoreProperty != null && ignoreProperty("Eigenschaft")) || (x.Eigenschaft == y.Eigenschaft)))
                    {

            // When all earlier checks have passed or been ignored, the result of this last
            // comparison is returned directly.
            return ( (ignoreProperty != null && ignoreProperty("Wert")) || (x.Wert == y.Wert) );
            }
        }
        }
        }
        }
        }
        }
        }
        }
            // Reached on any mismatch from MandantenNr through Eigenschaft.
            return false;
            
        }
    }
}
