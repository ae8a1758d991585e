/*
 * Describes a tour with a number, a text, a running number and a collection of postal-code
 * entries, each wrapped in a StichtagZuordnung with valid-from and valid-to dates. The scalar
 * setters store only a changed value, set Changed and raise a notification. The collection is
 * created once in the constructor and is then only exposed and extended, never replaced.
 * Initialization brackets are forwarded to it through ISupportInitialize, and equality compares
 * only the three scalars.
 */
namespace Vallalia.Warenwirtschaft
{
    using Vallalia;
    using Vallalia.ComponentModel;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Tourdefinition mit PLZ-Bereichen
    /// </summary>
    [System.SerializableAttribute()]
    public class WaKriTour : BaseObject
    {
        #region Fields
        private int _nummer;
        private string _bezeichnung;
        /// <summary>
        /// readonly and created in the constructor, so PLZs is never null and is the same instance
        /// for the life of a tour.
        /// </summary>
        private readonly StichtagZuordnungCollection<WaKriTourPLZ> _pLZs;
        private int _laufendeNummer;
        private bool _pLZsLoaded;
        #endregion Fields

        #region Constructors
        public WaKriTour()
        {
            this._pLZs = new StichtagZuordnungCollection<WaKriTourPLZ>();
        }
        #endregion Constructors

        #region Properties
        [DisplayFormatAttribute("0.")]
        public virtual int Nummer
        {
            get
            {
                return this._nummer;
            }
            set
            {
                if ((this._nummer != value))
                {
                    this._nummer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
                }
            }
        }
        [RequiredAttribute(true)]
        public virtual string Bezeichnung
        {
            get
            {
                return this._bezeichnung;
            }
            set
            {
                if ((this._bezeichnung != value))
                {
                    this._bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        /// <summary>
        /// No setter: callers change the contents, not the collection itself.
        /// </summary>
        [OnReferrerDeletedAttribute(DeleteReferredAction.Cascade)]
        public virtual StichtagZuordnungCollection<WaKriTourPLZ> PLZs
        {
            get
            {
                return this._pLZs;
            }
        }
        /// <summary>
        /// Kept apart from Nummer; both are compared in BaseObjectEquals.
        /// </summary>
        [DisplayFormatAttribute("0.")]
        public virtual int LaufendeNummer
        {
            get
            {
                return this._laufendeNummer;
            }
            set
            {
                if ((this._laufendeNummer != value))
                {
                    this._laufendeNummer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("LaufendeNummer"));
                }
            }
        }
        #endregion Properties

        #region Wrapper Properties
        /// <summary>
        /// Bare flag that neither sets Changed nor notifies; nothing in this class sets it.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool PLZsLoaded
        {
            get
            {
                return this._pLZsLoaded;
            }
            set
            {
                this._pLZsLoaded = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds an already built assignment straight to the collection; this method does not set
        /// Changed.
        /// </summary>
        protected internal void AddPLZs(StichtagZuordnung<WaKriTourPLZ> item)
        {
            this._pLZs.Add(item);
        }

        /// <summary>
        /// Wraps the entry with its valid-from and valid-to dates, adds the wrapper and returns it
        /// so the caller keeps the assignment. The dates are passed on as given.
        /// </summary>
        public StichtagZuordnung<WaKriTourPLZ> AddPLZs(WaKriTourPLZ item, System.DateTime gueltigAb, System.DateTime gueltigBis)
        {
            StichtagZuordnung<WaKriTourPLZ> value = new StichtagZuordnung<WaKriTourPLZ>(item, gueltigAb, gueltigBis);
            this.AddPLZs(value);
            return value;
        }

        public override string ToString()
        {
            return string.Concat(
                this.Nummer, 
                " - ", 
                this.Bezeichnung);
        }

		/// <summary>
		/// Starts the collection's initialization before the base, so the collection is in init
		/// mode for the whole of the object's initialization.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
            ((System.ComponentModel.ISupportInitialize)(this._pLZs)).BeginInit();
			base.BeginInitialize();
		}
		/// <summary>
		/// Ends the collection's initialization before the base EndInitialize runs, the reverse of
		/// the begin order.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
            ((System.ComponentModel.ISupportInitialize)(this._pLZs)).EndInit();
			base.EndInitialize();
		}

        public static bool BaseObjectEquals(WaKriTour x, WaKriTour y)
        {
            return BaseObjectEquals(x, y, true);
        }
        /// <summary>
        /// PLZs are not compared, so two tours with equal number, text and running number are equal
        /// even if their postal-code lists differ.
        /// </summary>
        public static bool BaseObjectEquals(WaKriTour x, WaKriTour y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) || (y == null)))
            {
                return false;
            }
            if ((((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)) 
                        && (((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
                        && ((ignoreProperty != null && ignoreProperty("LaufendeNummer")) || (x.LaufendeNummer == y.LaufendeNummer)))))
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
}
