/*
 * Serializable business object that only pairs a Fachbereiche entry with a LeaTypBase entry. Each
 * link is kept as a reference and a numeric Id. The reference setter syncs the Id, the Id setter
 * drops a reference whose Id no longer matches, and the Set methods link without marking a change.
 * BaseObjectEquals therefore decides equality from the two Ids alone.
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
	public class FBLeaSel : Vallalia.BaseObject
	{	
		
		#region Members
		
		private DrariRia.Fachbereiche _fachbereich;
		private Vallalia.Kanzlei.LeaTypBase _leaTyp;

		private bool _fachbereichLoaded;
		private long _fachbereichId;
		private bool _leaTypLoaded;
		private long _leaTypId;

		#endregion //Members
		#region Constructor
		
		public FBLeaSel() : base()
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
					// A null value stores Id 0. Two records whose Fachbereich was set to null both
					// report 0 and match in BaseObjectEquals.
					this.FachbereichId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.LeaTypBase LeaTyp
		{
			get { return _leaTyp; }
			set 
			{
				if(! Object.ReferenceEquals(_leaTyp , value))
				{
					_leaTyp = value;

					this.Changed = true;
					this.LeaTypId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("LeaTyp"));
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
			// Returns the held reference's Id when there is one; otherwise it returns the stored
			// Id, for example one set directly through this property.
			get { return ( this.Fachbereich != null) ? this.Fachbereich.Id : _fachbereichId; }
			set {
				if (_fachbereichId != value)
				{
					_fachbereichId = value;
					this.OnPropertyChanged("FachbereichId");
					this.Changed = true;
					// Example: a Fachbereich with Id 3 is held and FachbereichId is set to 4. The
					// reference is cleared, Id 4 is kept and FachbereichLoaded becomes false.
					// "FachbereichId" is raised three times along the way, because clearing
					// re-enters this setter with 0.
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
		public bool LeaTypLoaded
		{
			get { return _leaTypLoaded; }
			set { _leaTypLoaded = value; }
		}

		public virtual long LeaTypId
		{
			get { return ( this.LeaTyp != null) ? this.LeaTyp.Id : _leaTypId; }
			set {
				if (_leaTypId != value)
				{
					_leaTypId = value;
					this.OnPropertyChanged("LeaTypId");
					this.Changed = true;
					if(_leaTyp!=null && _leaTyp.Id != value)
					{
						LeaTyp = null;
						_leaTypLoaded = false;
						_leaTypId = value;
						this.OnPropertyChanged("LeaTypId");
					}
				}
			}
		}

		/// <summary>
		/// Links a LeaTyp without setting Changed. LeaTypLoaded stays as it was, null stores Id 0,
		/// and "LeaTyp" is raised only on request.
		/// </summary>
		protected internal void SetLeaTyp(Vallalia.Kanzlei.LeaTypBase value, bool raisePropertyChanged)
		{
			_leaTyp = value;
			if(value==null)
				_leaTypId = 0;
			else
				_leaTypId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("LeaTyp");

		}
		#endregion //Declarations

		#region Eigene Methoden

		public  static  bool BaseObjectEquals(FBLeaSel x, FBLeaSel y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// The same instance or two nulls give true; exactly one null gives false. Otherwise the
		/// result is true only when FachbereichId and LeaTypId each match or are skipped through
		/// ignoreProperty.
		/// </summary>
		public static bool BaseObjectEquals(FBLeaSel x, FBLeaSel y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("FachbereichId")) || (x.FachbereichId == y.FachbereichId))
			{
				if((ignoreProperty != null && ignoreProperty("LeaTypId")) || (x.LeaTypId == y.LeaTypId))
				{
					return true;
				}
			}			
			return false;
		}

        #endregion // Eigene Methoden
        
	}
}
