/*
 * Holds one row that ties a Mandant to a VonDebitor/BisDebitor pair of Int64 values. Each real
 * change sets Changed and raises PropertyChanged. The Mandant reference and the MandantId key stay
 * in step: setting the reference copies its Id into the key, setting a different key drops an
 * attached Mandant whose Id differs, and SetMandant attaches without marking the row changed.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using Vallalia;
	using System.ComponentModel;
	using Vallalia.Framework;
	using Vallalia.Rechnungswesen;
	using DrariRia;

		/// <summary>
	/// Die Klasse <b>KAMAutoDebitoren</b> kapselt alle Daten
	/// der  Businesstabelle <b>KAMAutoDebitoren</b>.<br/>
	/// </summary>

	[Serializable()]
	public class KAMAutoDebitoren : BaseObject
	{

		private	Mandant _mandant;  
		/// <summary>
		/// Stored independently of _bisDebitor; neither setter checks one bound against the other.
		/// </summary>
		private	Int64 _vonDebitor;  
		private	Int64 _bisDebitor;  
		
		private Boolean _mandantLoaded;
		private Int64 _mandantId;
		

		public KAMAutoDebitoren()
		{
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get 
			{
				return _mandant;
			}
			set 
			{
				if (!object.ReferenceEquals(this._mandant, value))
				{
					this._mandant = value;
					Changed = true;
					if (value == null)
					{
						MandantId = 0;
					}
					else
					{
						MandantId = value.Id;
					}
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual Int64 VonDebitor
		{
			get 
			{
				return _vonDebitor;
			}
			set 
			{
				if (this._vonDebitor != value)
				{
					this._vonDebitor = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VonDebitor"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual Int64 BisDebitor
		{
			get 
			{
				return _bisDebitor;
			}
			set 
			{
				if (this._bisDebitor != value)
				{
					this._bisDebitor = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BisDebitor"));
				}
			}
		}
		

		[Browsable(false)]
		public Boolean MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded = value;
			}
		}
		
			
		public virtual Int64 MandantId
		{
			get
			{
				 // Returns the attached Mandant's Id while there is one; _mandantId shows only
				 // when the reference is null.
				 if(this.Mandant != null)
					return this.Mandant.Id;
				else
					return _mandantId;
			}
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// Example: a Mandant with Id 7 is attached and MandantId is set to 9. Clearing
					// Mandant re-enters this setter with 0, so the key is put back to 9 afterwards
					// and raised once more.
					if (_mandant != null && _mandant.Id != value)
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
		/// No Changed flag, no MandantId event, and MandantLoaded is left untouched.
		/// </summary>
		protected internal void SetMandant(Mandant value, Boolean raisePropertyChanged)
		{
			_mandant = value;
			if(value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

		public static Boolean BaseObjectEquals(KAMAutoDebitoren x, KAMAutoDebitoren y)
		{
            return BaseObjectEquals(x, y, true);
		}

        /// <summary>
        /// Apart from the null cases, MandantId, VonDebitor and BisDebitor must all match unless
        /// ignoreProperty returns true for that name. Mandants match by Id, not by instance.
        /// </summary>
        public static Boolean BaseObjectEquals(KAMAutoDebitoren x, KAMAutoDebitoren y, Boolean treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;   
            }

			if((ignoreProperty != null && ignoreProperty("MandantId") == true) || x.MandantId == y.MandantId)
			{
				if((ignoreProperty != null && ignoreProperty("VonDebitor") == true) || x.VonDebitor == y.VonDebitor)
				{
					if((ignoreProperty != null && ignoreProperty("BisDebitor") == true) || x.BisDebitor == y.BisDebitor)
					{
						return true;
					}
				}
			}
            return false;
        }
		
	}
}
