using System;

namespace DrariRia
{
	/// <summary>
	/// Business object Fuehrerschein of type Urkunde.
	/// </summary>
	[Serializable]
	[Vallalia.ComponentModel.PropertyDisplayOrderAttribute("Nummer|Klasse|Behoerde|Ausstellungsdatum|GueltigBis")]
	public class Fuehrerschein : Urkunde
	{
		
		private string _klasse;

		public Fuehrerschein()
		{
		}



		
		
		/// <summary>
		/// Gets or sets the Klasse attribute value.
		/// </summary>
		[System.ComponentModel.DisplayName("Klasse")]
		[System.ComponentModel.Description("Führerscheinklasse.")]
		[Vallalia.ComponentModel.Required(true)]
		public virtual string Klasse 
		{ 
			get { return _klasse; } 
			set 
			{ 
				// Compares with string equality, so assigning the same text in a new string
				// instance neither sets Changed nor raises PropertyChanged.
				if (_klasse != value)
				{
					_klasse = value; 
					// Changed is set before PropertyChanged is raised, so handlers of the event
					// already see the object marked as modified.
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Klasse"));
				}
			}
		}

		#region Object override methods

		/// <summary>
		/// Returns the string respresentation of this object.
		/// </summary>
		/// <returns></returns>
        public override string ToString()
		{ 
			// Concatenating with an empty string turns a null Nummer into an empty result instead
			// of returning null.
			return Nummer + ""; 
		}		
		
		#endregion		

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(Fuehrerschein x, Fuehrerschein y)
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
		public static new bool BaseObjectEquals(Fuehrerschein x, Fuehrerschein y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, count as equal before any property is read.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// the method comparing the base object type
			if (!DrariRia.Urkunde.BaseObjectEquals((DrariRia.Urkunde)x, (DrariRia.Urkunde)y, treatNullAndEmptyArrayAsEqual, ignoreProperty)) return false;
			// Klasse is compared by string value, and two null classes are equal.
			if ((ignoreProperty != null && ignoreProperty("Klasse")) || x.Klasse == y.Klasse)
			{
				return true;
			}
			return false;
		}
		
		#endregion
	

	}

}
