/*
 * Holds the settings row for one Mandant: a decimal Skontosatz, the switches UseBisProzentsatz and
 * SearchOnlyDebKontobezeichnung, and a BelegNummernMuster string. Each setter compares the new
 * value with the old one and, only on a real change, sets Changed and raises PropertyChanged with
 * the property's name. The Mandant reference and the MandantId key stay in step: the reference
 * setter copies the Id, and the key setter drops a Mandant whose Id no longer matches. SetMandant
 * attaches a Mandant without change tracking. BaseObjectEquals compares the key and all four
 * settings.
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
	/// Die Klasse <b>KAMMandantSettings</b> kapselt alle Daten
	/// der  Businesstabelle <b>KAMMandantSettings</b>.<br/>
	/// </summary>

	[Serializable()]
	public class KAMMandantSettings : BaseObject
	{

		private	Mandant _mandant;  
		private	Decimal _skontosatz;  
		private	Boolean _useBisProzentsatz;  
		private	String _belegNummernMuster;
		private	Boolean _searchOnlyDebKontobezeichnung;
		
		private Boolean _mandantLoaded;
		private Int64 _mandantId;
		

		public KAMMandantSettings()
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
					// Stored before MandantId is set, so the key setter sees equal Ids and keeps
					// the new Mandant. A null value sets the key to 0.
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
		
		[Vallalia.ComponentModel.DisplayFormat("0.00")]
		public virtual Decimal Skontosatz
		{
			get 
			{
				return _skontosatz;
			}
			set 
			{
				// Decimal != ignores scale, so replacing 2.0 with 2.00 is no change: nothing is
				// raised and the field keeps 2.0.
				if (this._skontosatz != value)
				{
					this._skontosatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz"));
				}
			}
		}
		
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual Boolean UseBisProzentsatz
		{
			get 
			{
				return _useBisProzentsatz;
			}
			set 
			{
				if (this._useBisProzentsatz != value)
				{
					this._useBisProzentsatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UseBisProzentsatz"));
				}
			}
		}
		
		
		public virtual String BelegNummernMuster
		{
			get 
			{
				return _belegNummernMuster;
			}
			set 
			{
				// String != compares by value, so an equal string from another instance raises
				// nothing.
				if (this._belegNummernMuster != value)
				{
					this._belegNummernMuster = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BelegNummernMuster"));
				}
			}
		}
		
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual Boolean SearchOnlyDebKontobezeichnung
		{
			get 
			{
				return _searchOnlyDebKontobezeichnung;
			}
			set 
			{
				if (this._searchOnlyDebKontobezeichnung != value)
				{
					this._searchOnlyDebKontobezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SearchOnlyDebKontobezeichnung"));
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
				// Plain flag; only the MandantId setter resets it to false when it drops a
				// mismatching Mandant.
				_mandantLoaded = value;
			}
		}
		
			
		public virtual Int64 MandantId
		{
			get
			{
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
					// Example: a Mandant with Id 4 is attached and MandantId is set to 6. Clearing
					// Mandant sets the key to 0 through its setter, so the key is set back to 6
					// and raised again, leaving 6 with no Mandant.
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
		/// Assigns both fields directly, so Changed stays as it is and no MandantId event fires.
		/// The Mandant event is raised only on request.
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

		public static Boolean BaseObjectEquals(KAMMandantSettings x, KAMMandantSettings y)
		{
            return BaseObjectEquals(x, y, true);
		}

        /// <summary>
        /// The same instance or two nulls gives true, and one null gives false. The checks then run
        /// in declaration order and stop at the first unignored mismatch. Skontosatz matches
        /// regardless of scale, and the Mandant is compared by Id.
        /// </summary>
        public static Boolean BaseObjectEquals(KAMMandantSettings x, KAMMandantSettings y, Boolean treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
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
				if((ignoreProperty != null && ignoreProperty("Skontosatz") == true) || x.Skontosatz == y.Skontosatz)
				{
					if((ignoreProperty != null && ignoreProperty("UseBisProzentsatz") == true) || x.UseBisProzentsatz == y.UseBisProzentsatz)
					{
						if((ignoreProperty != null && ignoreProperty("BelegNummernMuster") == true) || x.BelegNummernMuster == y.BelegNummernMuster)
						{
							if((ignoreProperty != null && ignoreProperty("SearchOnlyDebKontobezeichnung") == true) || x.SearchOnlyDebKontobezeichnung == y.SearchOnlyDebKontobezeichnung)
							{
								return true;
							}
						}
					}
				}
			}
            return false;
        }
		
	}
}
