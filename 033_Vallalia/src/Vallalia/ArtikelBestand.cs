/*
 * Holds one stock entry for an article (date, quantity, amount, available stock and a note) plus
 * references to an article, a person and a stock transfer, with change tracking for data binding.
 * Every setter ignores an assignment of the current value; otherwise it stores the value, sets
 * Changed on the base object and raises PropertyChanged with the property name. The article and
 * person references are each paired with an id field, so an id can be held before its object is
 * loaded. The reference setters, the id setters and SetArtikel/SetPerson keep each pair in step.
 * BaseObjectEquals compares two entries field by field, using the ids rather than the referenced
 * objects.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
using DrariRia;
using ArtikelBase = Vallalia.Kanzlei.ArtikelBase;

namespace Vallalia
{
    [Serializable()]
    public class ArtikelBestand : Vallalia.BaseObject
    {
        private ArtikelBase _artikel;
        private ArtikelBestandTransfer _bestandTransfer;
        private DateTime _datum;
        private int _menge;
        private decimal _betrag;
        private Person _person;
        private int _verfuegbarerBestand;
        private string _notiz;
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual ArtikelBase Artikel
        {
            get { return _artikel; }
            set
            {
                // Compared by reference, so assigning a different but equal object still counts as
                // a change; the id is then taken from the new object, or set to 0 when the
                // reference is cleared.
                if (!ReferenceEquals(_artikel, value))
                {
                    _artikel = value;
                    this.Changed = true;
                    // Going through the ArtikelId setter records the id change as well; because
                    // _artikel already holds the new object, that setter's inner branch finds
                    // matching ids and does nothing more.
                    this.ArtikelId=value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
                }
            }
        }

        public virtual ArtikelBestandTransfer BestandTransfer
        {
            get { return _bestandTransfer; }
            set
            {
                // The transfer has no id field, so only the reference itself is tracked.
                if (_bestandTransfer != value)
                {
                    _bestandTransfer = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BestandTransfer"));
                }
            }
        }
        
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Datum
        {
            get { return _datum; }
            set
            {
                if (_datum != value)
                {
                    _datum = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int Menge
        {
            get { return _menge; }
            set
            {
                if (_menge != value)
                {
                    _menge = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
                }
            }
        }
        
        [DisplayFormat("0.00")]
        public virtual decimal Betrag
        {
            get { return _betrag; }
            set
            {
                if (_betrag != value)
                {
                    _betrag = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }
        
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Person Person
        {
            get { return _person; }
            set
            {
                if (!ReferenceEquals(_person, value))
                {
                    _person = value;
                    this.Changed = true;
                    this.PersonId=value == null ? 0 : value.Id;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Person"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual int VerfuegbarerBestand
        {
            get { return _verfuegbarerBestand; }
            set
            {
                if (_verfuegbarerBestand != value)
                {
                    _verfuegbarerBestand = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("VerfuegbarerBestand"));
                }
            }
        }
        
        public virtual String Notiz
        {
            get { return _notiz; }
            set
            {
                if (_notiz != value)
                {
                    _notiz = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
                }
            }
        }
        #region Referenzen und Lazyloading
        
        /// <summary>
        /// Cleared by the ArtikelId setter when a new id no longer matches the loaded article; no
        /// code in this class sets it to true.
        /// </summary>
        private bool _artikelLoaded = false;
        [Browsable(false)]
        public bool ArtikelLoaded { 
        	get { return _artikelLoaded;}
        	set {_artikelLoaded = value;}
        }
        
        private long _artikelId;
        public virtual long ArtikelId { 
        	get { 
        		// While an article is loaded its own Id wins, so _artikelId is only read while
        		// Artikel is null.
        		return Artikel==null ? _artikelId : Artikel.Id;}
        	set { 
        		if (_artikelId != value)
				{
					_artikelId = value;
				    this.OnPropertyChanged("ArtikelId");
					this.Changed = true;
					
					// A loaded article that no longer matches the new id is dropped. Example: with
					// an article of Id 5 loaded, setting ArtikelId to 7 stores 7; then Artikel =
					// null re-enters this setter with 0, which overwrites _artikelId. The next
					// lines mark the article as not loaded, put 7 back and raise ArtikelId again.
					if (_artikel != null && _artikel.Id != value) 
					{
						Artikel = null;
						_artikelLoaded = false;
						_artikelId = value;
					    this.OnPropertyChanged("ArtikelId");
					}
				}
        	}
        } 
		/// <summary>
		/// Writes the article and its id straight to the fields, bypassing the setters: Changed is
		/// left as it is, the ArtikelId checks do not run, and PropertyChanged for Artikel is
		/// raised only when asked.
		/// </summary>
		protected internal void SetArtikel(ArtikelBase value, bool raisePropertyChanged)
		{
			_artikel = value;
			if (value == null) 
				_artikelId = 0;
			else 
				_artikelId = value.Id;
		    if (raisePropertyChanged)
		    {
		        this.OnPropertyChanged("Artikel");
		    }
		}
		
		/// <summary>
		/// Same scheme as the article flag: cleared by the PersonId setter when the id no longer
		/// matches the loaded person.
		/// </summary>
		private bool _personLoaded = false;
		[Browsable(false)]
		public bool PersonLoaded { 
        	get { return _personLoaded;}
        	set {_personLoaded = value;}
        }
        
        private long _personId;
        public virtual long PersonId { 
        	get { 
        		return Person==null ? _personId : Person.Id;}
        	set { 
        		if (_personId != value)
				{
					_personId = value;
				    this.OnPropertyChanged("PersonId");
					this.Changed = true;
					
					// Mirrors the ArtikelId case: dropping the person zeroes _personId through the
					// Person setter, so the new id has to be written back afterwards.
					if (_person != null && _person.Id != value) 
					{
						Person = null;
						_personLoaded = false;
						_personId = value;
					    this.OnPropertyChanged("PersonId");
					}
				}
        	}
        } 
		/// <summary>
		/// Counterpart of SetArtikel for the person reference; it also leaves Changed untouched.
		/// </summary>
		protected internal void SetPerson(Person value, bool raisePropertyChanged)
		{
			_person = value;
			if (value == null) 
				_personId = 0;
			else 
				_personId = value.Id;
		    if (raisePropertyChanged)
		    {
		        this.OnPropertyChanged("Person");
		    }
		}
		
		#endregion

		/// <summary>
		/// Shortcut for the full comparison with no property ignored.
		/// </summary>
		public static bool BaseObjectEquals(ArtikelBestand x, ArtikelBestand y)
        {
            return BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(ArtikelBestand x, ArtikelBestand y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both arguments null, counts as equal before any field is read.
            if (ReferenceEquals(x,y))
            {
                return true;
            }
            if (x==null || y==null)
            {
                return false;
            }
            // Each clause passes when ignoreProperty returns true for that property name;
            // otherwise the two values must match. Article and person are compared by id, so an
            // entry holding only an id equals one with the same object loaded. For example,
            // ignoring "Notiz" lets two entries that differ only in their note compare equal.
            if (((ignoreProperty != null && ignoreProperty("ArtikelId")) || x.ArtikelId==y.ArtikelId)
                && ((ignoreProperty != null && ignoreProperty("BestandTransfer")) || x.BestandTransfer==y.BestandTransfer)
                && ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum==y.Datum)
                && ((ignoreProperty != null && ignoreProperty("Menge")) || x.Menge==y.Menge)
                && ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag==y.Betrag)
                && ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId==y.PersonId)
                && ((ignoreProperty != null && ignoreProperty("VerfuegbarerBestand")) || x.VerfuegbarerBestand==y.VerfuegbarerBestand)
                && ((ignoreProperty != null && ignoreProperty("Notiz")) || x.Notiz==y.Notiz)
            )
            {
                return true;
            }
            return false;
        }
    }
}
