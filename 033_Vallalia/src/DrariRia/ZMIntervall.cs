/*
 * Stores, for a Mandant, a Rhythmus of type UStVARhythmus from the date GueltigAb, plus the flag
 * FreiwilligerWechsel. The Mandant is held both as a loaded object and as its Id. Setting the
 * object sets the Id, setting a different Id drops a loaded Mandant whose Id no longer matches,
 * and MandantId prefers the loaded object. SetMandant writes both without marking Changed.
 * BaseObjectEquals compares all four values, and any of them can be skipped by name.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Business object: ZMIntervall.
    /// </summary>
    [Serializable]
    public class ZMIntervall : BaseObject
    {
        private Mandant _mandant = default(Mandant);
        private DateTime _gueltigAb = default(DateTime);
        private UStVARhythmus _rhythmus = default(UStVARhythmus);
        private bool _freiwilligerWechsel = default(bool);
        private bool _mandantLoaded = false;
        private long _mandantId = default(long);


        /// <summary>
        /// Ctor
        /// </summary>
        public ZMIntervall()
        {
        }

        #region Properties

        /// <summary>
        /// Mandant.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue((string)null)]
        virtual public Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                // Reference comparison. The Id then follows through MandantId, which returns early
                // if the new Mandant's Id is already stored.
                if (!ReferenceEquals(this._mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    this.MandantId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary>
        /// gueltigAb.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        virtual public DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }
            set
            {
                // DateTime comparison works on ticks, so a different time of day counts as a
                // change even though only the date is displayed.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        /// <summary>
        /// The Rhythmus.
        /// </summary>
        virtual public UStVARhythmus Rhythmus
        {
            get
            {
                return _rhythmus;
            }
            set
            {
                if (_rhythmus != value)
                {
                    _rhythmus = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rhythmus"));
                }
            }
        }

        /// <summary>
        /// The FreiwilligerWechsel.
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        virtual public bool FreiwilligerWechsel
        {
            get
            {
                return _freiwilligerWechsel;
            }
            set
            {
                if (_freiwilligerWechsel != value)
                {
                    _freiwilligerWechsel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreiwilligerWechsel"));
                }
            }
        }

        [Browsable(false)]
        public bool MandantLoaded
        {
            get
            {
                return _mandantLoaded;
            }
            set
            {
                _mandantLoaded = value;
            }
        }

        /// <summary>
        /// The Id of the Mandant.
        /// </summary>
        virtual public long MandantId
        {
            get
            {
                return (this.Mandant != null) ? this.Mandant.Id : _mandantId;
            }
            set
            {
                // Assigning the same Id raises no event and leaves Changed as it is.
                if (_mandantId == value)
                    return;
                _mandantId = value;
                OnPropertyChanged("MandantId");
                Changed = true;

                // Example: MandantId = 3 while the loaded Mandant has Id 8. _mandantId becomes 3,
                // then Mandant = null writes 0 through this setter. The following lines clear
                // MandantLoaded and restore 3.
                if (_mandant != null && _mandant.Id != value)
                {
                    this.Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        /// <summary>
        /// Bypasses the property setters, so Changed, MandantLoaded and the MandantId event are
        /// untouched. 'Mandant' is raised only on request.
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }
        #endregion

        public static bool BaseObjectEquals(ZMIntervall x, ZMIntervall y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ZMIntervall x, ZMIntervall y,
            bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance or both null is equal; exactly one null is not.
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // Each check passes when ignoreProperty returns true for its name or when the values
            // match. The two-argument overload passes null, so MandantId, GueltigAb to the tick,
            // Rhythmus and FreiwilligerWechsel must all match.
            if (!((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("Rhythmus")) || x.Rhythmus == y.Rhythmus))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("FreiwilligerWechsel")) || x.FreiwilligerWechsel == y.FreiwilligerWechsel))
                return false;
            return true;
        }
    }
}
