using System;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Business object GeschaeftsfuhrerVerguetung of type BaseObject.
	/// </summary>
	[Serializable]
	public class GeschaeftsfuhrerVerguetung : BaseObject
	{
		
		private decimal _tantiemen;
		private decimal _tantiemenProzent;
		private decimal _ausschuettung;
		private decimal _ausschuettungProzent;

		public GeschaeftsfuhrerVerguetung()
		{
		}



		
		/// <summary>
		/// Gets or sets the Tantiemen attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Tantiemen 
		{ 
			get { return _tantiemen; } 
			set 
			{ 
				// Decimal comparison ignores trailing zeros, so rewriting 10 as 10.00 is not a
				// change.
				if (_tantiemen != value)
				{
					_tantiemen = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Tantiemen"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the TantiemenProzent attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal TantiemenProzent 
		{ 
			get { return _tantiemenProzent; } 
			set 
			{ 
				if (_tantiemenProzent != value)
				{
					_tantiemenProzent = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TantiemenProzent"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the Ausschuettung attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Ausschuettung 
		{ 
			get { return _ausschuettung; } 
			set 
			{ 
				if (_ausschuettung != value)
				{
					_ausschuettung = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ausschuettung"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the AusschuettungProzent attribute value.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal AusschuettungProzent 
		{ 
			get { return _ausschuettungProzent; } 
			set 
			{ 
				if (_ausschuettungProzent != value)
				{
					_ausschuettungProzent = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AusschuettungProzent"));
				}
			}
		}

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuhrerVerguetung x, GeschaeftsfuhrerVerguetung y)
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
		public static bool BaseObjectEquals(GeschaeftsfuhrerVerguetung x, GeschaeftsfuhrerVerguetung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// All four amounts must match, each of them unless the caller ignores it. Evaluation
			// stops at the first mismatch, so ignoreProperty is not called for the remaining
			// names.
			if ((ignoreProperty != null && ignoreProperty("Tantiemen")) || x.Tantiemen == y.Tantiemen)
			{
				if ((ignoreProperty != null && ignoreProperty("TantiemenProzent")) || x.TantiemenProzent == y.TantiemenProzent)
				{
					if ((ignoreProperty != null && ignoreProperty("Ausschuettung")) || x.Ausschuettung == y.Ausschuettung)
					{
						if ((ignoreProperty != null && ignoreProperty("AusschuettungProzent")) || x.AusschuettungProzent == y.AusschuettungProzent)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		#endregion
	

	}

}
