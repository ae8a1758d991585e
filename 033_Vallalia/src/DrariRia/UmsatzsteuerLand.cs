/*
 * Holds one country's set of decimal rates from a given start date: up to ten rate slots plus a
 * flag that offers a zero rate. Every property setter does nothing if the value is unchanged;
 * otherwise it stores the value, sets Changed and raises PropertyChanged. GetListSteuersaetze
 * turns the slots into an ordered list of rate/label pairs. The country is held both as the Land
 * reference and as LandId, and the two setters keep each other in step. BaseObjectEquals compares
 * two instances property by property, comparing the country by id.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Foundation.Core.ComponentModel;
using DrariRia;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
    [Serializable]
    [ArchivStammsatzAttribute]
    public class UmsatzsteuerLand : BaseObject
    {
        /// <summary>
        /// Backing field for Land; _landId further down holds the same country's id, so that it
        /// stays known while no Land object is assigned.
        /// </summary>
        private Land _land;
        private DateTime _gueltigAb;
        private Decimal _prozentsatz;
        private Decimal _prozentsatz2;
        private Decimal _ermaessigterSatz;
        private Decimal _ermaessigterSatz2;
        private Decimal _ermaessigterSatz3;
        private Decimal _sonderSatz;
        private Decimal _sonderSatz2;
        private Decimal _sonderSatz3;
        private Decimal _sonderSatz4;
        private Decimal _sonderSatz5;
        private Boolean _steuersatz0;

        /// <summary>
        /// Returns the non-zero slots in a fixed order, then an optional zero entry. For example,
        /// with Prozentsatz 19, ErmaessigterSatz 7, all other slots 0 and Steuersatz0 true, the
        /// result is (19, "Steuersatz"), (7, "erm. Steuersatz"), (0, "Sondersatz"). Equal rates in
        /// different slots each appear, and an empty list comes back when every slot is 0 and the
        /// flag is false.
        /// </summary>
        public List<(decimal steuersatz, string bezeichnung)> GetListSteuersaetze()
        {
            var list = new List<(decimal steuersatz, string bezeichnung)>();

            // Several slots share one label, so a label in the result does not tell which property
            // supplied the rate.
            var liste = new (decimal steuersatz, string bezeichnung)[]
            {
                (Prozentsatz, "Steuersatz"),
                (Prozentsatz2, "Steuersatz"),
                (ErmaessigterSatz, "erm. Steuersatz"),
                (ErmaessigterSatz2, "erm. Steuersatz"),
                (ErmaessigterSatz3, "erm. Steuersatz"),
                (SonderSatz, "Sondersatz"),
                (SonderSatz2, "Sondersatz"),
                (SonderSatz3, "Sondersatz"),
                (SonderSatz4, "Sondersatz"),
                (SonderSatz5, "Sondersatz")
            };


            foreach (var (steuersatz, bezeichnung) in liste)
            {
                // A slot holding 0 counts as unused and is skipped; any other value, including a
                // negative one, is kept.
                if (steuersatz != 0)
                {
                    list.Add((steuersatz, bezeichnung));
                }
            }

            // A zero rate can only come from this flag, because the loop above drops every 0; the
            // entry is always added last.
            if (Steuersatz0 == true)
            {
                list.Add((0, "Sondersatz"));
            }

            return list;
        }


        public UmsatzsteuerLand():base()
        {

        }
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Land Land
        {
            get { return _land; }
            set
            {
                // This compares references, so assigning a different Land instance with the same
                // Id still counts as a change.
                if (!object.ReferenceEquals(_land,value))
                {
                    _land = value;
                    Changed = true;
                    // This assignment runs after _land is set, so the LandId setter sees a
                    // matching Id and does not clear Land again; a null Land gives id 0. LandId's
                    // change event is raised before the one for Land.
                    LandId = value != null ? value.Id : 0;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Land"));
                }
            }
        }

        [Required(true)]
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get { return _gueltigAb; }
            set
            {
                // Skipping unchanged values keeps Changed false and raises no event when a value
                // is written back unchanged, the same as in every setter below.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal Prozentsatz
        {
            get { return _prozentsatz; }
            set
            {
                if (_prozentsatz != value)
                {
                    _prozentsatz = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prozentsatz"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal Prozentsatz2
        {
            get { return _prozentsatz2; }
            set
            {
                if (_prozentsatz2 != value)
                {
                    _prozentsatz2 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prozentsatz2"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal ErmaessigterSatz
        {
            get { return _ermaessigterSatz; }
            set
            {
                if (_ermaessigterSatz != value)
                {
                    _ermaessigterSatz = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErmaessigterSatz"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal ErmaessigterSatz2
        {
            get { return _ermaessigterSatz2; }
            set
            {
                if (_ermaessigterSatz2 != value)
                {
                    _ermaessigterSatz2 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErmaessigterSatz2"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal ErmaessigterSatz3
        {
            get { return _ermaessigterSatz3; }
            set
            {
                if (_ermaessigterSatz3 != value)
                {
                    _ermaessigterSatz3 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErmaessigterSatz3"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SonderSatz
        {
            get { return _sonderSatz; }
            set
            {
                if (_sonderSatz != value)
                {
                    _sonderSatz = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderSatz"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SonderSatz2
        {
            get { return _sonderSatz2; }
            set
            {
                if (_sonderSatz2 != value)
                {
                    _sonderSatz2 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderSatz2"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SonderSatz3
        {
            get { return _sonderSatz3; }
            set
            {
                if (_sonderSatz3 != value)
                {
                    _sonderSatz3 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderSatz3"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SonderSatz4
        {
            get { return _sonderSatz4; }
            set
            {
                if (_sonderSatz4 != value)
                {
                    _sonderSatz4 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderSatz4"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual Decimal SonderSatz5
        {
            get { return _sonderSatz5; }
            set
            {
                if (_sonderSatz5 != value)
                {
                    _sonderSatz5 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonderSatz5"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean Steuersatz0
        {
            get { return _steuersatz0; }
            set
            {
                if (_steuersatz0 != value)
                {
                    _steuersatz0 = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuersatz0"));
                }
            }
        }


        #region Generated by SyncStubGenerator

        /// <summary>
        /// Only stored here; the LandId setter resets it to false when it drops a Land that has a
        /// different id.
        /// </summary>
        private bool _landLoaded;
		private long _landId;
		
		[System.ComponentModel.Browsable(false)]
		public bool LandLoaded
		{
			get
			{
				return _landLoaded;
			}
			set
			{
				_landLoaded = value;
			}
		}
		
		public virtual long LandId
		{
			get
			{
				// While a Land is assigned, its own Id wins over _landId, so the getter follows
				// that object even if its Id changes after assignment.
				return Land == null ? _landId : Land.Id;
			}
			set
			{
				// Writing the current id does nothing: no event and no Changed.
				if (_landId == value) return;
				_landId = value;
				OnPropertyChanged("LandId");
				Changed = true;
				
				// A loaded Land that no longer matches the id is dropped. Setting Land to null
				// makes its setter write LandId = 0, so the wanted id is restored and announced
				// again afterwards. Trace: Land.Id 5, LandId set to 8 gives _landId 8, then Land
				// null and _landId 0, then _landId 8 again; the result is Land null, LandLoaded
				// false and LandId 8.
				if (_land != null && _land.Id != value)
				{
					Land = null;
					LandLoaded = false;
					_landId =  value;
					OnPropertyChanged("LandId");
				}
			}
		}
		
		/// <summary>
		/// Unlike the Land setter, this skips the equality check, leaves Changed alone and raises
		/// no LandId event; the event for Land is raised only if requested.
		/// </summary>
		protected internal void SetLand(Land value, bool raisePropertyChanged)
		{
			_land = value;

			if (value == null)
			{
				_landId = 0;
			}
			else
			{
				_landId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Land");
			}
		}
		
		/// <summary>
		/// Shortcut for the full comparison with no ignored properties.
		/// </summary>
		public static bool BaseObjectEquals(UmsatzsteuerLand x, UmsatzsteuerLand y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Two null references are equal and exactly one null makes the result false. Otherwise
		/// every listed property must match unless ignoreProperty returns true for its name. The
		/// country is compared through LandId, so two instances pointing to different Land objects
		/// with the same id count as equal.
		/// </summary>
		public static bool BaseObjectEquals(UmsatzsteuerLand x, UmsatzsteuerLand y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if ((ReferenceEquals(x, y)))
				return true;
			else if (x == null || y == null)
				return false;
			else if ((ignoreProperty != null && ignoreProperty("LandId")) || (x.LandId == y.LandId))
		       if ((ignoreProperty != null && ignoreProperty("GueltigAb")) || (x.GueltigAb == y.GueltigAb))
		         if ((ignoreProperty != null && ignoreProperty("Prozentsatz")) || (x.Prozentsatz == y.Prozentsatz))
		           if ((ignoreProperty != null && ignoreProperty("Prozentsatz2")) || (x.Prozentsatz2 == y.Prozentsatz2))
		             if ((ignoreProperty != null && ignoreProperty("ErmaessigterSatz")) || (x.ErmaessigterSatz == y.ErmaessigterSatz))
		               if ((ignoreProperty != null && ignoreProperty("ErmaessigterSatz2")) || (x.ErmaessigterSatz2 == y.ErmaessigterSatz2))
		                 if ((ignoreProperty != null && ignoreProperty("ErmaessigterSatz3")) || (x.ErmaessigterSatz3 == y.ErmaessigterSatz3))
		                   if ((ignoreProperty != null && ignoreProperty("SonderSatz")) || (x.SonderSatz == y.SonderSatz))
		                     if ((ignoreProperty != null && ignoreProperty("SonderSatz2")) || (x.SonderSatz2 == y.SonderSatz2))
		                       if ((ignoreProperty != null && ignoreProperty("SonderSatz3")) || (x.SonderSatz3 == y.SonderSatz3))
		                         if ((ignoreProperty != null && ignoreProperty("SonderSatz4")) || (x.SonderSatz4 == y.SonderSatz4))
		                           if ((ignoreProperty != null && ignoreProperty("SonderSatz5")) || (x.SonderSatz5 == y.SonderSatz5))
		                             if ((ignoreProperty != null && ignoreProperty("Steuersatz0")) || (x.Steuersatz0 == y.Steuersatz0))
				return true;
			// Reached when at least one compared property differs.
			return false;

		}

        #endregion
	}
}
