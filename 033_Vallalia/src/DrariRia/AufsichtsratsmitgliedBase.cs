/*
 * Base data of one board membership: a required link to a Mandant and to a NatuerlichePerson, a
 * validity range and two yes/no flags. Each link is kept twice, as an object and as an Id, and the
 * object setter and the Id setter call each other. As a result the Id follows the object, and a
 * mismatched Id drops the object. Every setter writes only on a real change, sets Changed and
 * raises PropertyChanged. Equality compares Ids and plain values, and any property can be skipped
 * by name.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia {
	[EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class AufsichtsratsmitgliedBase : BaseObject
    {
		private Mandant _mandant;
        private NatuerlichePerson _person;
        private DateTime _gueltigAb;
        private DateTime _gueltigBis;
        private bool _vorsitzender;
        private bool _stellvertreter;
        private bool _mandantLoaded;
        private long _mandantId;
        private bool _personLoaded;
        private long _personId;

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
		public virtual Mandant Mandant {
			get { return _mandant;}
			set {
				// The field is assigned before MandantId, so the Id setter sees the new object
				// with a matching Id and keeps it; a null value sets the Id to zero.
				if(!ReferenceEquals(_mandant,value)) {
					_mandant = value;
					Changed = true;
					MandantId = (value == null? (long) 0: value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
			}
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
		public virtual NatuerlichePerson Person {
			get { return _person;}
			set {
				if(!ReferenceEquals(_person,value)) {
					_person = value;
					Changed = true;
					PersonId = (value == null? (long) 0: value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
			}
        
        [TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb {
			get { return _gueltigAb;}
			set {
				if(_gueltigAb != value) {
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
			}
        
        [TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigBis {
			get { return _gueltigBis;}
			set {
				if(_gueltigBis != value) {
					_gueltigBis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
				}
			}
			}
        
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Vorsitzender {
			get { return _vorsitzender;}
			set {
				if(_vorsitzender != value) {
					_vorsitzender = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorsitzender"));
				}
			}
			}
        
        [TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Stellvertreter {
			get { return _stellvertreter;}
			set {
				if(_stellvertreter != value) {
					_stellvertreter = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Stellvertreter"));
				}
			}
			}
        
		[Browsable(false)]
		public bool MandantLoaded {
			get { return _mandantLoaded;}
			set { _mandantLoaded = value;}
		}
		public virtual long MandantId {
			// Without a loaded Mandant the stored Id is returned, so code can work with the link
			// before the object is fetched.
			get { return this.Mandant == null? _mandantId: this.Mandant.Id;}
			set {
				if(_mandantId == value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// A loaded Mandant with a different Id is cleared, and clearing calls back into
				// this setter with zero, so the Id is written again afterwards. Example: loaded Id
				// 3, set 8: the field becomes 8, the reference is cleared and the field is briefly
				// 0, then 8 again with MandantLoaded false.
				if(_mandant != null)
				{
					if(_mandant.Id != value)
					{
						this.Mandant = null;

							_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}

				}
				}

    	        /// <summary>
    	        /// Fills the link without setting Changed; the event is optional and MandantLoaded
    	        /// is left as it is.
    	        /// </summary>
    	        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if(value == null) _mandantId = 0; else _mandantId = value.Id;
            if(raisePropertyChanged) OnPropertyChanged("Mandant");
        }
    
		[Browsable(false)]
		public bool PersonLoaded {
			get { return _personLoaded;}
			set { _personLoaded = value;}
		}
		public virtual long PersonId {
			// Same rule as MandantId: the loaded Person's Id wins over the stored one.
			get { return this.Person == null? _personId: this.Person.Id;}
			set {
				if(_personId == value) return;
				_personId = value;
				OnPropertyChanged("PersonId");
				Changed = true;
				// Same clear-and-restore sequence as for the Mandant, ending with PersonLoaded
				// false and the requested Id stored.
				if(_person != null)
				{
					if(_person.Id != value)
					{
						this.Person = null;

							_personLoaded = false;
						_personId = value;
						OnPropertyChanged("PersonId");
					}
				}

				}
				}

    	        /// <summary>
    	        /// Like SetMandant: Changed is not set and the event is raised only on request.
    	        /// </summary>
    	        protected internal void SetPerson(NatuerlichePerson value, bool raisePropertyChanged)
        {
            _person = value;
            if(value == null) _personId = 0; else _personId = value.Id;
            if(raisePropertyChanged) OnPropertyChanged("Person");
        }
    
        #region BaseObject equality
		public static bool BaseObjectEquals(AufsichtsratsmitgliedBase x, AufsichtsratsmitgliedBase y)
		{
			return BaseObjectEquals(x, y, true);
		}
        
		public static bool BaseObjectEquals(AufsichtsratsmitgliedBase x, AufsichtsratsmitgliedBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
					// Links compare by Id, so two members pointing at different instances with
					// equal Ids are equal. Any non-ignored property that does not match falls
					// through to false.
					if((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
		{
			if((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
		{
			if((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
		{
			if((ignoreProperty != null && ignoreProperty("GueltigBis")) || x.GueltigBis == y.GueltigBis)
		{
			if((ignoreProperty != null && ignoreProperty("Vorsitzender")) || x.Vorsitzender == y.Vorsitzender)
		{
			if((ignoreProperty != null && ignoreProperty("Stellvertreter")) || x.Stellvertreter == y.Stellvertreter)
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
