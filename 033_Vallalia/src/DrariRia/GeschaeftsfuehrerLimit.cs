using System;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Business object GeschaeftsfuehrerLimit of type BaseObject.
	/// </summary>
	[Serializable]
	public class GeschaeftsfuehrerLimit : BaseObject
	{
		
		private decimal _limitBerechtigung;
		private DrariRia.GeschaeftsfuehrerBase _geschaeftsfuehrer;
		private DateTime _gueltigAb;

		// loading IDs
		private bool _geschaeftsfuehrerLoaded;
		private long _geschaeftsfuehrerId;


		public GeschaeftsfuehrerLimit()
		{
		}



		
		/// <summary>
		/// Gets or sets the LimitBerechtigung attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal LimitBerechtigung 
		{ 
			get { return _limitBerechtigung; } 
			set 
			{ 
				// Decimal equality ignores scale, so 100 and 100.00 are equal and do not mark the
				// object changed.
				if (_limitBerechtigung != value)
				{
					_limitBerechtigung = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LimitBerechtigung"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the Geschaeftsfuehrer attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.GeschaeftsfuehrerBase Geschaeftsfuehrer 
		{ 
			get { return _geschaeftsfuehrer; } 
			set 
			{ 
				if (! object.ReferenceEquals(_geschaeftsfuehrer, value))
				{
					_geschaeftsfuehrer = value; 
					Changed = true;
					// Clearing the reference stores id 0. The id setter then keeps the id and the
					// reference consistent.
					GeschaeftsfuehrerId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Geschaeftsfuehrer"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the GueltigAb attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.Required(true)]
		public virtual DateTime GueltigAb 
		{ 
			get { return _gueltigAb; } 
			set 
			{ 
				if (_gueltigAb != value)
				{
					_gueltigAb = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		#region Management properties

		[System.ComponentModel.Browsable(false)]
		public bool GeschaeftsfuehrerLoaded
		{
			get { return _geschaeftsfuehrerLoaded; }
			set { _geschaeftsfuehrerLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the Geschaeftsfuehrer id.
		/// </summary>
		/// <value>The Geschaeftsfuehrer id.</value>
		public virtual long GeschaeftsfuehrerId
		{
			get { return Geschaeftsfuehrer != null ? Geschaeftsfuehrer.Id : _geschaeftsfuehrerId; }
			set
			{
				if (_geschaeftsfuehrerId != value)
				{
					_geschaeftsfuehrerId = value;
					OnPropertyChanged("GeschaeftsfuehrerId");
					Changed = true;
					// A mismatch with the loaded director drops the reference. The setter called
					// on null resets the id to 0, so the requested id is re-stored and announced
					// again.
					if (_geschaeftsfuehrer != null && _geschaeftsfuehrer.Id != value)
					{
						Geschaeftsfuehrer = null;
						_geschaeftsfuehrerLoaded = false;
						_geschaeftsfuehrerId = value;
						OnPropertyChanged("GeschaeftsfuehrerId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the Geschaeftsfuehrer object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The Geschaeftsfuehrer object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetGeschaeftsfuehrer(GeschaeftsfuehrerBase value, bool raisePropertyChanged)
		{
			// Direct field writes, so Changed stays untouched when a list supplies the object.
			_geschaeftsfuehrer = value;
			if (value == null)
			{
				_geschaeftsfuehrerId = 0;
			}
			else
			{
				_geschaeftsfuehrerId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Geschaeftsfuehrer");
		}
		#endregion

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerLimit x, GeschaeftsfuehrerLimit y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Performs a field-by-field comparison of the properties of two objects.
		/// Key properties are not compared.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> [treat null and empty array as equal].</param>
		/// <param name="ignoreProperty">Predicate that returns true if the current property should be ignored. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerLimit x, GeschaeftsfuehrerLimit y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// LimitBerechtigung is compared with decimal equality. 5 and 5.0 count as the same
			// limit.
			if ((ignoreProperty != null && ignoreProperty("LimitBerechtigung")) || x.LimitBerechtigung == y.LimitBerechtigung)
			{
				if ((ignoreProperty != null && ignoreProperty("GeschaeftsfuehrerId")) || x.GeschaeftsfuehrerId == y.GeschaeftsfuehrerId)
				{
					// GueltigAb uses DateTime equality, which compares ticks only, so a time part
					// or a Kind mismatch matters only through the ticks.
					if ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		#endregion
	

	}

}
