/*
 * Links one OssMeldung with up to two booking objects: BuchungOss of type BuchungSondermeldungOSS
 * and BuchungMoss of type BuchungSondermeldung. It also holds four plain numbers whose names end
 * in Access. Every setter acts only on a real change, then sets Changed and raises
 * PropertyChanged. Each of the three references is held as an object plus a long Id. The object
 * setter pushes its Id into the Id setter, the Id setter drops a bound object whose Id no longer
 * matches, and the Set helpers bind both without marking a change. BaseObjectEquals compares the
 * seven values, with references compared by Id.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
namespace Vallalia.Rechnungswesen
{
	// BaseObject OssMeldungBuchungen
	[Serializable]
	public class OssMeldungBuchungen : BaseObject
	{
				
		// Fields for OssMeldungBuchungen
		private OssMeldung _meldung;
		private BuchungSondermeldungOSS _buchungOss;
		private BuchungSondermeldung _buchungMoss;
		/// <summary>
		/// Plain number with no object behind it; unlike BuchungOssId it is not touched when
		/// BuchungOss changes.
		/// </summary>
		private long _buchungIdOssAccess;
		private int _mossZrAccess;
		private int _mossBuchungsartAccess;
		private int _mossErfNrAccess;
						
		// Constructor for OssMeldungBuchungen
		public OssMeldungBuchungen() : base()
		{
		}
				
		// Properties for OssMeldungBuchungen
		[DefaultValue(null), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual OssMeldung Meldung
		{
			get { return (_meldung); }
			set
			{
				if (_meldung != value)
				{
					_meldung = value;
					Changed = true;
					// A null Meldung gives MeldungId 0. Otherwise MeldungId finds _meldung already
					// equal to value and only records the Id, so MeldungId is raised first and
					// Meldung after it.
					this.MeldungId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("Meldung"));
				}
			}
		}
				
		[DefaultValue(null)]
		public virtual BuchungSondermeldungOSS BuchungOss
		{
			get { return (_buchungOss); }
			set
			{
				if (_buchungOss != value)
				{
					_buchungOss = value;
					Changed = true;
					// Same sync for BuchungOss. The two booking references are independent, and
					// nothing here stops both from being set or both from being null.
					this.BuchungOssId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("BuchungOss"));
				}
			}
		}
				
		[DefaultValue(null)]
		public virtual BuchungSondermeldung BuchungMoss
		{
			get { return (_buchungMoss); }
			set
			{
				if (_buchungMoss != value)
				{
					_buchungMoss = value;
					Changed = true;
					this.BuchungMossId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("BuchungMoss"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual long BuchungIdOssAccess
		{
			get { return (_buchungIdOssAccess); }
			set 
			{
				if (_buchungIdOssAccess != value)
				{
					_buchungIdOssAccess = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BuchungIdOssAccess"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int MossZrAccess
		{
			get { return (_mossZrAccess); }
			set 
			{
				if (_mossZrAccess != value)
				{
					_mossZrAccess = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("MossZrAccess"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int MossBuchungsartAccess
		{
			get { return (_mossBuchungsartAccess); }
			set 
			{
				if (_mossBuchungsartAccess != value)
				{
					_mossBuchungsartAccess = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("MossBuchungsartAccess"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int MossErfNrAccess
		{
			get { return (_mossErfNrAccess); }
			set 
			{
				if (_mossErfNrAccess != value)
				{
					_mossErfNrAccess = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("MossErfNrAccess"));
				}
			}
		}
		
		// Helpers for OssMeldungBuchungen
		private bool _meldungLoaded;
		private long _meldungId;
		[Browsable(false)]
		public bool MeldungLoaded
		{
			get { return _meldungLoaded; }
			set { _meldungLoaded = value; }
		}
		public virtual long MeldungId
		{
			// Reads through the virtual Meldung getter; the stored number is returned only while
			// no object is bound.
			get { return ((this.Meldung != null) ? this.Meldung.Id : _meldungId); }
			set
			{
				if (_meldungId == value)
					return; // Nothing to change!
				
				_meldungId = value;
				this.OnPropertyChanged("MeldungId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_meldung == null) || (_meldung.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set Meldung to null
				this.Meldung = null;
				// Rebind: assign proper Id and raise property changed event again
				_meldungLoaded = false;
				// The Meldung = null call ran MeldungId = 0 and zeroed this field, so the
				// requested Id is written back. Example: with Meldung.Id 4 and MeldungId set to 9,
				// the field goes 9, then 0, then 9; Meldung ends null, MeldungLoaded ends false,
				// and MeldungId is raised three times.
				_meldungId = value;
				this.OnPropertyChanged("MeldungId");
			}
		}
		
		// Helpers for OssMeldungBuchungen
		protected internal void SetMeldung(OssMeldung value, bool raisePropertyChanged)
		{
			// Binds object and Id without the setters: Changed and _meldungLoaded stay as they
			// are, and MeldungId is never raised. A null value stores Id 0.
			_meldung = value;
			if (value == null)
			{
				_meldungId = 0;
			}
			else
			{
				_meldungId = value.Id;
			}
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Meldung");
		}
		
		// Helpers for OssMeldungBuchungen
		private bool _buchungOssLoaded;
		private long _buchungOssId;
		[Browsable(false)]
		public bool BuchungOssLoaded
		{
			get { return _buchungOssLoaded; }
			set { _buchungOssLoaded = value; }
		}
		public virtual long BuchungOssId
		{
			get { return ((this.BuchungOss != null) ? this.BuchungOss.Id : _buchungOssId); }
			set
			{
				if (_buchungOssId == value)
					return; // Nothing to change!
				
				_buchungOssId = value;
				this.OnPropertyChanged("BuchungOssId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_buchungOss == null) || (_buchungOss.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set BuchungOss to null
				this.BuchungOss = null;
				// Rebind: assign proper Id and raise property changed event again
				_buchungOssLoaded = false;
				// The nested BuchungOss = null reset this field to 0 through BuchungOssId = 0, so
				// the requested Id goes back in here.
				_buchungOssId = value;
				this.OnPropertyChanged("BuchungOssId");
			}
		}
		
		// Helpers for BuchungSondermeldungOSS
		protected internal void SetBuchungOss(BuchungSondermeldungOSS value, bool raisePropertyChanged)
		{
			_buchungOss = value;
			if (value == null)
			{
				_buchungOssId = 0;
			}
			else
			{
				_buchungOssId = value.Id;
			}
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("BuchungOss");
		}
		
		// Helpers for OssMeldungBuchungen
		private bool _buchungMossLoaded;
		private long _buchungMossId;
		[Browsable(false)]
		public bool BuchungMossLoaded
		{
			get { return _buchungMossLoaded; }
			set { _buchungMossLoaded = value; }
		}
		public virtual long BuchungMossId
		{
			get { return ((this.BuchungMoss != null) ? this.BuchungMoss.Id : _buchungMossId); }
			set
			{
				if (_buchungMossId == value)
					return; // Nothing to change!
				
				_buchungMossId = value;
				this.OnPropertyChanged("BuchungMossId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_buchungMoss == null) || (_buchungMoss.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set BuchungMoss to null
				this.BuchungMoss = null;
				// Rebind: assign proper Id and raise property changed event again
				_buchungMossLoaded = false;
				// Same restore as for BuchungOss, after the nested BuchungMoss = null has zeroed
				// the field.
				_buchungMossId = value;
				this.OnPropertyChanged("BuchungMossId");
			}
		}
		
		// Helpers for BuchungSondermeldung
		protected internal void SetBuchungMoss(BuchungSondermeldung value, bool raisePropertyChanged)
		{
			// Written even when value is already bound; only the BuchungMoss event is optional,
			// and Changed is left alone.
			_buchungMoss = value;
			if (value == null)
			{
				_buchungMossId = 0;
			}
			else
			{
				_buchungMossId = value.Id;
			}
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("BuchungMoss");
		}
		
		public static bool BaseObjectEquals(OssMeldungBuchungen x, OssMeldungBuchungen y)
		{
			// Short form that compares all seven properties with none ignored.
			return BaseObjectEquals(x, y, true, null);
		}
		
		public static bool BaseObjectEquals(OssMeldungBuchungen x, OssMeldungBuchungen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if ((x == null) || (y == null))
				return false;
			// Every property must be ignored by the predicate or equal to continue, and only
			// passing all seven returns true. The three references compare by their Ids, so two
			// instances bound to different but same-Id objects are equal, and the four Access
			// numbers compare directly.
			if (((ignoreProperty != null) && ignoreProperty("MeldungId")) || (x.MeldungId == y.MeldungId))
			if (((ignoreProperty != null) && ignoreProperty("BuchungOssId")) || (x.BuchungOssId == y.BuchungOssId))
			if (((ignoreProperty != null) && ignoreProperty("BuchungMossId")) || (x.BuchungMossId == y.BuchungMossId))
			if (((ignoreProperty != null) && ignoreProperty("BuchungIdOssAccess")) || (x.BuchungIdOssAccess == y.BuchungIdOssAccess))
			if (((ignoreProperty != null) && ignoreProperty("MossZrAccess")) || (x.MossZrAccess == y.MossZrAccess))
			if (((ignoreProperty != null) && ignoreProperty("MossBuchungsartAccess")) || (x.MossBuchungsartAccess == y.MossBuchungsartAccess))
			if (((ignoreProperty != null) && ignoreProperty("MossErfNrAccess")) || (x.MossErfNrAccess == y.MossErfNrAccess)) return true;
			// Reached as soon as one non-ignored property differs.
			return false;
		}
	}
}
