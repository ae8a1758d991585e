/*
 * Holds one row that links a GliederungBase and a GliederungPosDatenBase to an XbrlKey string for
 * one EBilanzVersionen value. Each real change sets the inherited Changed flag and raises
 * PropertyChanged. Each reference has an Int64 key field beside it, so a row can hold a key before
 * any object is attached. The reference setters copy the new Id into the key, and the key setters
 * drop an attached object whose Id no longer matches. SetGliederung and SetPosDaten attach objects
 * without marking the row changed.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using Vallalia;
	using System.ComponentModel;
	using Vallalia.Framework;
	using Vallalia.Rechnungswesen;

		/// <summary>
	/// Die Klasse <b>GliederungXbrlKey</b> kapselt alle Daten
	/// der  Businesstabelle <b>GliederungXbrlKey</b>.<br/>
	/// </summary>

	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GliederungXbrlKey : BaseObject
	{

		private	GliederungBase _gliederung;  
		private	GliederungPosDatenBase _posDaten;  
		private	EBilanzVersionen _eBilanzVersion;
		private	String _xbrlKey;  
		
		private Boolean _gliederungLoaded;
		private Int64 _gliederungId;
		
		private Boolean _posDatenLoaded;
		private Int64 _posDatenId;
		

		public GliederungXbrlKey()
		{
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual GliederungBase Gliederung
		{
			get 
			{
				return _gliederung;
			}
			// The field is stored before GliederungId is assigned, so the key setter's mismatch
			// check already sees the new object and keeps it. A different instance with the same
			// Id still marks the row changed, but the key stays as it is.
			set 
			{
				if (!object.ReferenceEquals(this._gliederung, value))
				{
					this._gliederung = value;
					Changed = true;
					if (value == null)
					{
						GliederungId = 0;
					}
					else
					{
						GliederungId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
				}
			}
		}
		
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual GliederungPosDatenBase PosDaten
		{
			get 
			{
				return _posDaten;
			}
			set 
			{
				if (!object.ReferenceEquals(this._posDaten, value))
				{
					this._posDaten = value;
					Changed = true;
					if (value == null)
					{
						PosDatenId = 0;
					}
					else
					{
						PosDatenId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("PosDaten"));
				}
			}
		}
		
		
		[Vallalia.ComponentModel.Required(true)]
		public virtual EBilanzVersionen EBilanzVersion
		{
			get 
			{
				return _eBilanzVersion;
			}
			set 
			{
				if (this._eBilanzVersion != value)
				{
					this._eBilanzVersion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EBilanzVersion"));
				}
			}
		}
		
		
		[Vallalia.ComponentModel.Required(true)]
		public virtual String XbrlKey
		{
			get 
			{
				return _xbrlKey;
			}
			set 
			{
				if (this._xbrlKey != value)
				{
					this._xbrlKey = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlKey"));
				}
			}
		}
		

		[Browsable(false)]
		public Boolean GliederungLoaded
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
		
			
		public virtual Int64 GliederungId
		{
			get
			{
				 // While an object is attached its Id is returned, not _gliederungId.
				 if(this.Gliederung != null)
					return this.Gliederung.Id;
				else
					return _gliederungId;
			}
			set
			{
				// Guards on the stored field, not the getter, so assigning the current
				// _gliederungId does nothing even when an attached object reports another Id.
				if (_gliederungId != value)
				{
					_gliederungId = value;
					OnPropertyChanged("GliederungId");
					Changed = true;
					// Example: a Gliederung with Id 3 is attached and GliederungId is set to 5.
					// Clearing Gliederung runs its setter, which sets GliederungId = 0 and resets
					// the field to 0. The reassignment below puts 5 back and raises the event
					// again.
					if (_gliederung != null && _gliederung.Id != value)
					{
						this.Gliederung = null;
						_gliederungLoaded = false;
						_gliederungId = value;
						OnPropertyChanged("GliederungId");
					}
				}
			}
		}
			
		/// <summary>
		/// Changed is not set, no GliederungId event is raised, and GliederungLoaded stays as it
		/// is. A null value gives key 0.
		/// </summary>
		protected internal void SetGliederung(GliederungBase value, Boolean raisePropertyChanged)
		{
			_gliederung = value;
			if(value == null)
			{
				_gliederungId = 0;
			}
			else
			{
				_gliederungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gliederung");
			}
		}

		[Browsable(false)]
		public Boolean PosDatenLoaded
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
		
			
		public virtual Int64 PosDatenId
		{
			get
			{
				 if(this.PosDaten != null)
					return this.PosDaten.Id;
				else
					return _posDatenId;
			}
			set
			{
				if (_posDatenId != value)
				{
					_posDatenId = value;
					OnPropertyChanged("PosDatenId");
					Changed = true;
					// Same restore-after-clear sequence as GliederungId, with PosDaten and
					// PosDatenLoaded.
					if (_posDaten != null && _posDaten.Id != value)
					{
						this.PosDaten = null;
						_posDatenLoaded = false;
						_posDatenId = value;
						OnPropertyChanged("PosDatenId");
					}
				}
			}
		}
			
		protected internal void SetPosDaten(GliederungPosDatenBase value, Boolean raisePropertyChanged)
		{
			_posDaten = value;
			if(value == null)
			{
				_posDatenId = 0;
			}
			else
			{
				_posDatenId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("PosDaten");
			}
		}

		public static Boolean BaseObjectEquals(GliederungXbrlKey x, GliederungXbrlKey y)
		{
            // Passes true and no predicate, so every property is compared.
            return BaseObjectEquals(x, y, true);
		}

        /// <summary>
        /// The same instance, or two nulls, is equal, and exactly one null is not. The references
        /// are compared through their Id properties, so different instances with equal Ids match.
        /// Each step passes when ignoreProperty returns true for that name, and XbrlKey uses string
        /// value equality.
        /// </summary>
        public static Boolean BaseObjectEquals(GliederungXbrlKey x, GliederungXbrlKey y, Boolean treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;   
            }

			if((ignoreProperty != null && ignoreProperty("GliederungId") == true) || x.GliederungId == y.GliederungId)
			{
				if((ignoreProperty != null && ignoreProperty("PosDatenId") == true) || x.PosDatenId == y.PosDatenId)
				{
					if((ignoreProperty != null && ignoreProperty("EBilanzVersion") == true) || x.EBilanzVersion == y.EBilanzVersion)
					{
						if((ignoreProperty != null && ignoreProperty("XbrlKey") == true) || x.XbrlKey == y.XbrlKey)
						{
							return true;
						}
					}
				}
			}
            return false;
        }
		
	}
}
