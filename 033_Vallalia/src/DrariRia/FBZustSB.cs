/*
 * Serializable business object linking a Fachbereiche entry to an SbBase entry, with an int SbIdx.
 * Both links use a reference, a numeric Id, a Loaded flag and a Set method. The reference setter
 * copies the Id, and the Id setter clears a reference whose Id disagrees while keeping the new Id.
 * Setters store only differing values, set Changed and raise PropertyChanged. BaseObjectEquals
 * compares the two Ids and SbIdx.
 */
using System;
using Vallalia.Utils;
using System.ComponentModel;
using System.Data.Common;
using IBase.ComponentModel;
using IBase.BusinessObjects;
using Vallalia.DataDictionary;
using Vallalia.ComponentModel;
using Vallalia.Framework.BusinessObjects.DataDictionary;
using IBase.BusinessObjects.Acl;
using Vallalia.BusinessObjects;
using Vallalia.Framework.BusinessObjects;
using Vallalia.Kanzlei;
using Vallalia;

namespace DrariRia
{	
	[Serializable()]
	public class FBZustSB : Vallalia.BaseObject
	{	
		
		#region Members
		
		private DrariRia.Fachbereiche _fachbereich;
		private SbBase _sachbearbeiter;
		private int _sbIdx ;

		private bool _fachbereichLoaded;
		private long _fachbereichId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;

		#endregion //Members
		#region Constructor
		
		public FBZustSB() : base()
		{
		}
		
	
		#endregion //Constructor

		#region Declarations
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Fachbereiche Fachbereich
		{
			get { return _fachbereich; }
			set 
			{
				if(! Object.ReferenceEquals(_fachbereich , value))
				{
					_fachbereich = value;

					this.Changed = true;
					// This runs after _fachbereich is assigned, so FachbereichId sees a matching
					// Id and leaves the new reference in place; null maps to 0.
					this.FachbereichId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SbBase Sachbearbeiter
		{
			get { return _sachbearbeiter; }
			set 
			{
				if(! Object.ReferenceEquals(_sachbearbeiter , value))
				{
					_sachbearbeiter = value;

					this.Changed = true;
					// Same order for Sachbearbeiter: the reference is stored first and then its
					// Id, so the mismatch branch in SachbearbeiterId does not fire from here.
					this.SachbearbeiterId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}

		[RequiredAttribute(true)]
		[DisplayFormatAttribute("0.")]
		public virtual int SbIdx
		{
			get { return this._sbIdx; }
			set
			{
				// Writing the current index again raises nothing and leaves Changed as it was.
				if (this._sbIdx != value)
				{
					this._sbIdx= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SbIdx"));
				}
			}
		}


		[BrowsableAttribute(false)]
		public bool FachbereichLoaded
		{
			get { return _fachbereichLoaded; }
			set { _fachbereichLoaded = value; }
		}

		public virtual long FachbereichId
		{
			get { return ( this.Fachbereich != null) ? this.Fachbereich.Id : _fachbereichId; }
			set {
				if (_fachbereichId != value)
				{
					_fachbereichId = value;
					this.OnPropertyChanged("FachbereichId");
					this.Changed = true;
					if(_fachbereich!=null && _fachbereich.Id != value)
					{
						Fachbereich = null;
						_fachbereichLoaded = false;
						_fachbereichId = value;
						this.OnPropertyChanged("FachbereichId");
					}
				}
			}
		}

		protected internal void SetFachbereich(DrariRia.Fachbereiche value, bool raisePropertyChanged)
		{
			_fachbereich = value;
			if(value==null)
				_fachbereichId = 0;
			else
				_fachbereichId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Fachbereich");

		}

		[BrowsableAttribute(false)]
		public bool SachbearbeiterLoaded
		{
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}

		public virtual long SachbearbeiterId
		{
			// The held reference's Id overrides _sachbearbeiterId, which only answers while no
			// SbBase is held.
			get { return ( this.Sachbearbeiter != null) ? this.Sachbearbeiter.Id : _sachbearbeiterId; }
			set {
				if (_sachbearbeiterId != value)
				{
					_sachbearbeiterId = value;
					this.OnPropertyChanged("SachbearbeiterId");
					this.Changed = true;
					// A conflicting Id unlinks the reference. Clearing through Sachbearbeiter
					// re-enters this setter with 0, so _sachbearbeiterId is restored here and
					// SachbearbeiterLoaded is reset. A non-zero Id thus raises "SachbearbeiterId"
					// three times and "Sachbearbeiter" once.
					if(_sachbearbeiter!=null && _sachbearbeiter.Id != value)
					{
						Sachbearbeiter = null;
						_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						this.OnPropertyChanged("SachbearbeiterId");
					}
				}
			}
		}

		/// <summary>
		/// Direct link: Changed and SachbearbeiterLoaded are left as they are, null stores Id 0,
		/// and "Sachbearbeiter" is raised only if requested.
		/// </summary>
		protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if(value==null)
				_sachbearbeiterId = 0;
			else
				_sachbearbeiterId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Sachbearbeiter");

		}
		#endregion //Declarations

		#region Eigene Methoden

		public  static  bool BaseObjectEquals(FBZustSB x, FBZustSB y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares FachbereichId, SachbearbeiterId and SbIdx in that order, each skippable through
		/// ignoreProperty, and the first difference gives false. Ids come from the getters, so held
		/// references supply their current Ids.
		/// </summary>
		public static bool BaseObjectEquals(FBZustSB x, FBZustSB y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("FachbereichId")) || (x.FachbereichId == y.FachbereichId))
			{
				if((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
				{
					return ((ignoreProperty != null && ignoreProperty("SbIdx")) || (x.SbIdx == y.SbIdx));
				}
			}			
			return false;
		}

        #endregion // Eigene Methoden

	}
}
