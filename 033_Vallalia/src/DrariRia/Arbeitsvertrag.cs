/*
 * Holds one employment contract as a change-tracked object. Each setter stores a new value only
 * when it differs from the current one, then sets Changed and raises PropertyChanged, so assigning
 * the same value again does nothing. The SbBase reference is mirrored by a numeric
 * SachbearbeiterId, which stays usable while the object itself is not loaded. The reference setter
 * and the Id setter call each other to keep the two in step. Interruptions live in a
 * dated-assignment collection that is created once in the constructor and joins the base object's
 * initialization phase.
 */
using System;
using DrariRia;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Modelling.BaseClasses;
using Vallalia;

namespace DrariRia {
    [Serializable]
    public class Arbeitsvertrag : BaseObject
    {
        private SbBase _sachbearbeiter;
        private Beschaeftigungsverhaeltnisse _beschaeftigungsverhaeltnis;
        private DateTime _beschaeftigungsbeginn;
        private DateTime _probezeitBis;
        private DateTime _beschaeftigungsende;
        private string _taetigkeit;
        /// <summary>
        /// Created in the constructor and never replaced; callers add entries to it but cannot swap
        /// it.
        /// </summary>
        private readonly StichtagZuordnungCollection<Arbeitsunterbrechung> _unterbrechungen;
		private bool _sachbearbeiterLoaded;
		/// <summary>
		/// Id kept for when no SbBase instance is attached; zero stands for no reference.
		/// </summary>
		private long _sachbearbeiterId;
        private bool _unterbrechungenLoaded;
        [DisplayName("Sachbearbeiter")]
        [DefaultValue(null)]
        public virtual SbBase Sachbearbeiter
        {
            get { return _sachbearbeiter; }
            set
            {
                // Identity, not equality, decides whether anything changed, so assigning an equal
                // but different instance still counts as a change.
                if(!ReferenceEquals(_sachbearbeiter,value))
                {
                    // The field is assigned before SachbearbeiterId. The Id setter therefore finds
                    // the new object with a matching Id and keeps it. A null value writes Id zero.
                    _sachbearbeiter = value;
                    Changed = true;
                    SachbearbeiterId = (value == null? (long) 0: value.Id);
                    OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }
        [DisplayName("Beschäftigungsverhältnis")]
        [Required(true)]
        public virtual Beschaeftigungsverhaeltnisse Beschaeftigungsverhaeltnis
        {
            get { return _beschaeftigungsverhaeltnis; }
            set
            {
                if(_beschaeftigungsverhaeltnis != value)
                {
                    _beschaeftigungsverhaeltnis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beschaeftigungsverhaeltnis"));
                }
            }
        }
        [DisplayName("Beschäftigungsbeginn")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beschaeftigungsbeginn
        {
            get { return _beschaeftigungsbeginn; }
            set
            {
                // DateTime comparison uses ticks only, so the same moment with a different Kind is
                // not treated as a change.
                if(_beschaeftigungsbeginn != value)
                {
                    _beschaeftigungsbeginn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beschaeftigungsbeginn"));
                }
            }
        }
        [DisplayName("Probezeit bis")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime ProbezeitBis
        {
            get { return _probezeitBis; }
            set
            {
                if(_probezeitBis != value)
                {
                    _probezeitBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProbezeitBis"));
                }
            }
        }
        [DisplayName("Beschäftigungsende")]
        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Beschaeftigungsende
        {
            get { return _beschaeftigungsende; }
            set
            {
                if(_beschaeftigungsende != value)
                {
                    _beschaeftigungsende = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beschaeftigungsende"));
                }
            }
        }
        [DisplayName("Tätigkeit")]
        public virtual string Taetigkeit
        {
            get { return _taetigkeit; }
            set
            {
                // String inequality compares content, so assigning an equal string from another
                // source raises no event; null and empty still differ.
                if(_taetigkeit != value)
                {
                    _taetigkeit = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Taetigkeit"));
                }
            }
        }
        [DisplayName("Unterbrechungen")]
        public virtual StichtagZuordnungCollection<Arbeitsunterbrechung> Unterbrechungen
        {
            get { return _unterbrechungen;}
        }
        
        [Browsable(false)]
		public bool SachbearbeiterLoaded {
			get { return _sachbearbeiterLoaded;}
			set { _sachbearbeiterLoaded = value;}
		}
		public virtual long SachbearbeiterId {
			// A loaded reference wins over the stored Id, so the result follows the object even if
			// its Id changed after assignment.
			get { return this.Sachbearbeiter == null? _sachbearbeiterId: this.Sachbearbeiter.Id;}
			set {
				// The early return keeps a repeated Id from raising events or marking the contract
				// changed.
				if(_sachbearbeiterId == value) return;
				_sachbearbeiterId = value;
				OnPropertyChanged("SachbearbeiterId");
				Changed = true;
				// Example: with a loaded SbBase of Id 5, setting 7 stores 7 and then clears the
				// mismatched reference. Clearing runs the reference setter, which writes
				// SachbearbeiterId = 0. The lines after it therefore store 7 again, mark the
				// reference unloaded and report the Id once more. If the loaded object's Id
				// already equals the new value, the reference stays.
				if(_sachbearbeiter != null)
				{
					if(_sachbearbeiter.Id != value)
					{
						this.Sachbearbeiter = null;

							_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						OnPropertyChanged("SachbearbeiterId");
					}
				}

				}
			}

    	        /// <summary>
    	        /// Sets the reference and the Id together without touching Changed or the loaded
    	        /// flag, and raises PropertyChanged only on request. This lets the link be filled
    	        /// in without marking the contract as edited.
    	        /// </summary>
    	        protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if(value == null) _sachbearbeiterId = 0; else _sachbearbeiterId = value.Id;
            if(raisePropertyChanged) OnPropertyChanged("Sachbearbeiter");
        }
    
        [Browsable(false)]
        public bool UnterbrechungenLoaded {
            get { return _unterbrechungenLoaded;}
            set { _unterbrechungenLoaded = value;}
        }
        
        protected internal void AddUnterbrechungen(StichtagZuordnung<Arbeitsunterbrechung> item) { _unterbrechungen.Add(item);}
        /// <summary>
        /// Wraps the item with its validity range and adds it through the overload above. It
        /// returns the wrapper so the caller can keep working with it; the contract's Changed flag
        /// is not set here.
        /// </summary>
        public StichtagZuordnung<Arbeitsunterbrechung> AddUnterbrechungen(Arbeitsunterbrechung item, DateTime gueltigAb, DateTime gueltigBis)
        {
			var result = new StichtagZuordnung<Arbeitsunterbrechung>(item, gueltigAb, gueltigBis);
            AddUnterbrechungen(result);
            return result;
        }
        
        #region Overrides of BaseObject
        
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			// The collection enters its init phase before the base object does, and in
			// EndInitialize it leaves before the base does.
			_unterbrechungen.BeginInit();
			base.BeginInitialize();
		}
			
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			_unterbrechungen.EndInit();
			base.EndInitialize();
		}
			
#region BusinessObject / Baseobject implementation
        public Arbeitsvertrag() {
            _unterbrechungen = new StichtagZuordnungCollection<Arbeitsunterbrechung>();
        }
        
        #endregion BusinessObject / Baseobject implementation
        #endregion
	
        #region BaseObject equality
		public static bool BaseObjectEquals(Arbeitsvertrag x, Arbeitsvertrag y)
		{
			// Passes true for treatNullAndEmptyArrayAsEqual and ignores no property.
			return BaseObjectEquals(x, y, true);
		}
        
		public static bool BaseObjectEquals(Arbeitsvertrag x, Arbeitsvertrag y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls count as equal; exactly one null is unequal.
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
					// Each nested check passes when its property name is ignored or both values
					// match, and the first failing check falls through to return false. The
					// Sachbearbeiter is compared by Id through the getter, so a loaded reference
					// and a bare Id of the same value are equal. Unterbrechungen take no part.
					if((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || x.SachbearbeiterId == y.SachbearbeiterId)
		{
			if((ignoreProperty != null && ignoreProperty("Beschaeftigungsverhaeltnis")) || x.Beschaeftigungsverhaeltnis == y.Beschaeftigungsverhaeltnis)
		{
			if((ignoreProperty != null && ignoreProperty("Beschaeftigungsbeginn")) || x.Beschaeftigungsbeginn == y.Beschaeftigungsbeginn)
		{
			if((ignoreProperty != null && ignoreProperty("ProbezeitBis")) || x.ProbezeitBis == y.ProbezeitBis)
		{
			if((ignoreProperty != null && ignoreProperty("Beschaeftigungsende")) || x.Beschaeftigungsende == y.Beschaeftigungsende)
		{
			// Static String.Equals compares ordinally and treats two nulls as equal.
			if((ignoreProperty != null && ignoreProperty("Taetigkeit")) || String.Equals(x.Taetigkeit,y.Taetigkeit))
		{
	        return true;
		};
		};
		};
		};
		};
		};
            return false;
        }
        #endregion
    }
}
