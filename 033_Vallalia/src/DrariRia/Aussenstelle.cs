/*
 * Describes a branch location: a required Anschrift held both as an object and as an Id, a
 * required name, and a dated collection of contact entries. The object setter and the Id setter
 * call each other to stay consistent, and every setter records only real changes by setting
 * Changed and raising PropertyChanged. The contact collection is created once and joins the base
 * object's initialization phase. Equality looks at the address Id and the name only.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Modelling.BaseClasses;
using Vallalia;

namespace DrariRia {
    [PropertyDisplayOrder("Bezeichnung|Kommunikation|Anschrift")]
    [Serializable]
    public class Aussenstelle : BaseObject
    {
		private Anschrift _anschrift;
        /// <summary>
        /// Created in the constructor and never replaced.
        /// </summary>
        private readonly StichtagZuordnungCollection<Kontakt> _kommunikation;
        private string _bezeichnung;
        private bool _anschriftLoaded;
        private long _anschriftId;
        private bool _kommunikationLoaded;
        
        [DisplayName("Anschrift")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
		public virtual Anschrift Anschrift {
			get { return _anschrift;}
			set {
				// The field is assigned first, so the AnschriftId setter finds a matching Id and
				// keeps the new object; null writes Id zero.
				if(!ReferenceEquals(_anschrift,value)) {
					_anschrift = value;
					Changed = true;
					AnschriftId = (value == null? (long) 0: value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
				}
			}
			}
        
        [DisplayName("Kommunikation")]
        public virtual StichtagZuordnungCollection<Kontakt> Kommunikation {
            get { return _kommunikation;}
        }
        
        [DisplayName("Bezeichnung")]
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                if(_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        [Browsable(false)]
		public bool AnschriftLoaded {
			get { return _anschriftLoaded;}
			set { _anschriftLoaded = value;}
		}
		public virtual long AnschriftId {
			// A loaded Anschrift supplies the Id; otherwise the stored value is used.
			get { return this.Anschrift == null? _anschriftId: this.Anschrift.Id;}
			set {
				if(_anschriftId == value) return;
				_anschriftId = value;
				OnPropertyChanged("AnschriftId");
				Changed = true;
				// A loaded Anschrift with a different Id is dropped. Dropping it zeroes the Id
				// through the reference setter, so the requested Id is stored again and
				// AnschriftLoaded is reset.
				if(_anschrift != null)
				{
					if(_anschrift.Id != value)
					{
						this.Anschrift = null;

							_anschriftLoaded = false;
						_anschriftId = value;
						OnPropertyChanged("AnschriftId");
					}
				}

				}
				}

    	        /// <summary>
    	        /// Fills both fields without setting Changed, and raises the event only if asked.
    	        /// </summary>
    	        protected internal void SetAnschrift(Anschrift value, bool raisePropertyChanged)
        {
            _anschrift = value;
            if(value == null) _anschriftId = 0; else _anschriftId = value.Id;
            if(raisePropertyChanged) OnPropertyChanged("Anschrift");
        }
    
        [Browsable(false)]
        public bool KommunikationLoaded {
            get { return _kommunikationLoaded;}
            set { _kommunikationLoaded = value;}
        }
        
        protected internal void AddKommunikation(StichtagZuordnung<Kontakt> item) { _kommunikation.Add(item);}
        /// <summary>
        /// Wraps the contact with its validity dates, adds it and returns the wrapper; Changed is
        /// not set here.
        /// </summary>
        public StichtagZuordnung<Kontakt> AddKommunikation(Kontakt item, DateTime gueltigAb, DateTime gueltigBis)
        {
			var result = new StichtagZuordnung<Kontakt>(item, gueltigAb, gueltigBis);
            AddKommunikation(result);
            return result;
        }
        
        #region Overrides of BaseObject
        
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			// The collection's init phase opens before the base one and, in EndInitialize, closes
			// before it.
			_kommunikation.BeginInit();
			base.BeginInitialize();
		}
			
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			_kommunikation.EndInit();
			base.EndInitialize();
		}
			
/// <summary>
/// A null Bezeichnung yields an empty string, because String.Concat treats null as empty.
/// </summary>
public override string ToString()
    {        return String.Concat(Bezeichnung);
    }
    
#region BusinessObject / Baseobject implementation
        public Aussenstelle() {
            _kommunikation = new StichtagZuordnungCollection<Kontakt>();
        }
        
        #endregion BusinessObject / Baseobject implementation
        #endregion
	
        #region BaseObject equality
		public static bool BaseObjectEquals(Aussenstelle x, Aussenstelle y)
		{
			return BaseObjectEquals(x, y, true);
		}
        
		public static bool BaseObjectEquals(Aussenstelle x, Aussenstelle y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
					// Kommunikation takes no part; the address compares by Id and the name
					// ordinally, with two nulls equal.
					if((ignoreProperty != null && ignoreProperty("AnschriftId")) || x.AnschriftId == y.AnschriftId)
		{
			if((ignoreProperty != null && ignoreProperty("Bezeichnung")) || String.Equals(x.Bezeichnung,y.Bezeichnung))
		{
	        return true;
		};
		};
            return false;
        }
        #endregion
    }
}
