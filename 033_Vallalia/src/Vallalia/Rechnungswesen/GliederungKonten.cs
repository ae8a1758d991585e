/*
 * Holds one link record tying a Gliederung, its PosDaten and a Konto together, optionally with a
 * WechselkontoPos, plus an order number and a Wechselkonto flag, and reports every real change
 * through the inherited Changed flag and property-change events. Each reference is kept twice, as
 * an object field and as a long id field. The object setter, the id setter and the Set method keep
 * each pair consistent: assigning an object stores its Id, while assigning a different id drops
 * the held object and clears its Loaded flag. The static BaseObjectEquals compares two records
 * through the id getters and the two value properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// This object represents the properties and methods of a Verknuepfunggliederungskonten.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GliederungKonten : BaseObject
	{
		/// <summary>
		/// Each of the four reference fields pairs with a Loaded flag and an id field below; the Id
		/// getter falls back on the id field only while the object field is null.
		/// </summary>
		private GliederungBase _gliederung  ;
		private GliederungPosDatenBase _posDaten  ;
		private Konto _konto  ;
		private int _ordnungszahl  ; 
		private bool _wechselkonto ;
		private GliederungPosBase _wechselkontoPos  ;
		
		/// <summary>
		/// Only its public setter writes this flag, and the GliederungId setter clears it when the
		/// id no longer matches the held object; nothing in this class sets it to true.
		/// </summary>
		private bool _gliederungLoaded;
		private long _gliederungId;
		
		private bool _posDatenLoaded;
		private long _posDatenId;
		
		private bool _kontoLoaded;
		private long _kontoId;
		
		private bool _wechselkontoPosLoaded;
		private long _wechselkontoPosId;
		
		#region Constructors

		public GliederungKonten() : base()
		{
		}

		#endregion

		#region Public Properties

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		virtual public GliederungBase Gliederung
		{
			get
			{
				return _gliederung;
			}
			// The object is stored before GliederungId is set, so the id setter's mismatch check
			// finds the new object, whose Id already matches, and keeps it; with the opposite
			// order the id setter would see the old object, whose Id differs, and null it.
			set
			{
				if (_gliederung != value)
				{
					_gliederung = value;
					
					Changed = true;
					// A null object stores id 0; clearing a Gliederung with Id 5 sets GliederungId
					// to 0, which raises the GliederungId event before the Gliederung event below.
					this.GliederungId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		virtual public GliederungPosDatenBase PosDaten
		{
			get
			{
				return _posDaten;
			}
			set
			{
				if (_posDaten != value)
				{
					_posDaten = value;
					
					Changed = true;
					this.PosDatenId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("PosDaten"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		virtual public Konto Konto
		{
			get
			{
				return _konto;
			}
			set
			{
				if (_konto != value)
				{
					_konto = value;
					
					Changed = true;
					this.KontoId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		[DisplayFormat("0.")]
		virtual public int Ordnungszahl
		{
			get
			{
				return _ordnungszahl;
			}
			set
			{
				if (_ordnungszahl != value)
				{
					_ordnungszahl = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Ordnungszahl"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		virtual public bool Wechselkonto
		{
			get
			{
				return _wechselkonto;
			}
			set
			{
				if (_wechselkonto != value)
				{
					_wechselkonto = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Wechselkonto"));
				}
			}
		}


		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		virtual public GliederungPosBase WechselkontoPos
		{
			get
			{
				return _wechselkontoPos;
			}
			set
			{
				if (_wechselkontoPos != value)
				{
					_wechselkontoPos = value;
					
					Changed = true;
					this.WechselkontoPosId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("WechselkontoPos"));
				}
			}
		}

		[Browsable(false)]
		public bool GliederungLoaded
		{
			get
			{
				return _gliederungLoaded;
			}
			set
			{
				_gliederungLoaded = value;
			}
		}
		
        virtual public long GliederungId
		{
			get
			{
				// The held object's Id wins over the stored field, so if the object's Id changes
				// after assignment, this getter returns the new number while _gliederungId still
				// holds the old one.
				return (Gliederung != null ? Gliederung.Id : _gliederungId);
			}
			set
			{
				// Compares against the stored field, not the getter, so a value equal to
				// _gliederungId returns without events even when a held object carries a different
				// Id.
				if (_gliederungId == value)
				{
					return;
				}

				_gliederungId = value;

				this.OnPropertyChanged("GliederungId");

				this.Changed = true;

				if (_gliederung != null && _gliederung.Id != value)
				{
					this.Gliederung = null;

					_gliederungLoaded = false;
					
					_gliederungId = value;
					
					this.OnPropertyChanged("GliederungId");
				}
			}
		}

		/// <summary>
		/// Assigns object and id directly, skipping the equality check, the Changed flag, the
		/// Loaded flag and the GliederungId event; the Gliederung event fires only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetGliederung(GliederungBase value, bool raisePropertyChanged)
		{
			_gliederung = value;
			
			if (value == null)
				_gliederungId = 0;
			else
				_gliederungId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Gliederung");
		}

		[Browsable(false)]
		public bool PosDatenLoaded
		{
			get
			{
				return _posDatenLoaded;
			}
			set
			{
				_posDatenLoaded = value;
			}
		}
		
        /// <summary>
        /// Works like GliederungId: the held PosDaten decides the value, and setting a different id
        /// drops the object and clears PosDatenLoaded.
        /// </summary>
        virtual public long PosDatenId
		{
			get
			{
				return (PosDaten != null ? PosDaten.Id : _posDatenId);
			}
			set
			{
				if (_posDatenId == value)
				{
					return;
				}

				_posDatenId = value;

				this.OnPropertyChanged("PosDatenId");

				this.Changed = true;

				if (_posDaten != null && _posDaten.Id != value)
				{
					this.PosDaten = null;

					_posDatenLoaded = false;
					
					_posDatenId = value;
					
					this.OnPropertyChanged("PosDatenId");
				}
			}
		}

		protected internal void SetPosDaten(GliederungPosDatenBase value, bool raisePropertyChanged)
		{
			_posDaten = value;
			
			if (value == null)
				_posDatenId = 0;
			else
				_posDatenId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("PosDaten");
		}

		[Browsable(false)]
		public bool KontoLoaded
		{
			get
			{
				return _kontoLoaded;
			}
			set
			{
				_kontoLoaded = value;
			}
		}
		
        /// <summary>
        /// Works like GliederungId; setting KontoId 9 while a Konto with Id 4 is held leaves Konto
        /// null, KontoLoaded false and KontoId 9.
        /// </summary>
        virtual public long KontoId
		{
			get
			{
				return (Konto != null ? Konto.Id : _kontoId);
			}
			set
			{
				if (_kontoId == value)
				{
					return;
				}

				_kontoId = value;

				this.OnPropertyChanged("KontoId");

				this.Changed = true;

				if (_konto != null && _konto.Id != value)
				{
					this.Konto = null;

					_kontoLoaded = false;
					
					_kontoId = value;
					
					this.OnPropertyChanged("KontoId");
				}
			}
		}

		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			_konto = value;
			
			if (value == null)
				_kontoId = 0;
			else
				_kontoId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Konto");
		}

		[Browsable(false)]
		public bool WechselkontoPosLoaded
		{
			get
			{
				return _wechselkontoPosLoaded;
			}
			set
			{
				_wechselkontoPosLoaded = value;
			}
		}
		
        /// <summary>
        /// Same mechanism as the other id setters; here setting WechselkontoPos to null goes
        /// through this setter with 0.
        /// </summary>
        virtual public long WechselkontoPosId
		{
			get
			{
				return (WechselkontoPos != null ? WechselkontoPos.Id : _wechselkontoPosId);
			}
			set
			{
				if (_wechselkontoPosId == value)
				{
					return;
				}

				_wechselkontoPosId = value;

				this.OnPropertyChanged("WechselkontoPosId");

				this.Changed = true;

				if (_wechselkontoPos != null && _wechselkontoPos.Id != value)
				{
					this.WechselkontoPos = null;

					_wechselkontoPosLoaded = false;
					
					_wechselkontoPosId = value;
					
					this.OnPropertyChanged("WechselkontoPosId");
				}
			}
		}

		protected internal void SetWechselkontoPos(GliederungPosBase value, bool raisePropertyChanged)
		{
			_wechselkontoPos = value;
			
			if (value == null)
				_wechselkontoPosId = 0;
			else
				_wechselkontoPosId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("WechselkontoPos");
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Delegates to the full overload with no property ignored.
		/// </summary>
		public static bool BaseObjectEquals(GliederungKonten x, GliederungKonten y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// ignoreProperty receives each compared property name and skips that comparison when it
		/// returns true; with null every listed property is compared.
		/// </summary>
		public static bool BaseObjectEquals(GliederungKonten x, GliederungKonten y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both null, is equal; exactly one null is unequal.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			
			if (x == null || y == null)
			{
				return false;
			}
			
			// Uses the id getters, so a record holding a loaded Konto with Id 3 equals one holding
			// only KontoId 3; all six terms must hold, and && stops at the first mismatch.
			return 
				((ignoreProperty != null && ignoreProperty("GliederungId")) || x.GliederungId == y.GliederungId) && 
				((ignoreProperty != null && ignoreProperty("PosDatenId")) || x.PosDatenId == y.PosDatenId) && 
				((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId) && 
				((ignoreProperty != null && ignoreProperty("Ordnungszahl")) || x.Ordnungszahl == y.Ordnungszahl) && 
				((ignoreProperty != null && ignoreProperty("Wechselkonto")) || x.Wechselkonto == y.Wechselkonto) && 
				((ignoreProperty != null && ignoreProperty("WechselkontoPosId")) || x.WechselkontoPosId == y.WechselkontoPosId) &&
			    true;
		}
		#endregion
	} // of class
} // of namespace
