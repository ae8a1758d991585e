/*
 * Holds one exchange-rate entry (number, reference date and rate as text) as a change-tracked
 * business object. Each setter writes only when the value differs, then sets Changed and raises
 * PropertyChanged with the property's name, so assigning an equal value leaves the object
 * unmodified. The static BaseObjectEquals overloads compare two entries field by field, and the
 * predicate can skip fields by name.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Business-Objekt, das einen Wechselkurs abbildet.
	/// </summary>
	[Serializable()]
	public class Waehrungstabellen : BaseObject
	{
		private int _nummer;
		private DateTime _stichtag;
		/// <summary>
		/// The rate is kept as text, so equality checks are plain string comparisons: "1.5" and
		/// "1.50" count as different.
		/// </summary>
		private string _kurs;



		/// <summary>
		/// Konstruktor.
		/// </summary>
		public Waehrungstabellen()
		{
		}
		
		
		


		/// <summary>
		/// Gibt die interne Nummer des Eintrags an.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}
		
		
		
		/// <summary>
		/// Gibt den Stichtag des Wechselkurses an.
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Stichtag
		{
			get { return _stichtag; }
			set
			{
				if (_stichtag != value)
				{
					_stichtag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
				}
			}
		}
		
		
		/// <summary>
		/// Gibt den Wechselkurs an.
		/// </summary>
		public virtual string Kurs
		{
			get { return _kurs; }
			set
			{
				if (_kurs != value)
				{
					_kurs = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kurs"));
				}
			}
		}


		


		/// <summary>
		/// Compares all three properties, since no predicate is passed.
		/// </summary>
		public static bool BaseObjectEquals(Waehrungstabellen x, Waehrungstabellen y)
		{
			return Waehrungstabellen.BaseObjectEquals(x, y, true);
		}
		
		public static bool BaseObjectEquals(Waehrungstabellen x, Waehrungstabellen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both being null, is equal; exactly one null is
			// unequal.
			if ((object) x == (object) y)
				return true;
			if (x == null || y == null)
				return false;
			
			// Jede Eigenschaft prüfen
			if ((ignoreProperty == null || ignoreProperty("Nummer") == false) && x.Nummer != y.Nummer) return false;
			// The full DateTime is compared, so the same day with different times differs.
			if ((ignoreProperty == null || ignoreProperty("Stichtag") == false) && x.Stichtag != y.Stichtag) return false;
			if ((ignoreProperty == null || ignoreProperty("Kurs") == false) && x.Kurs != y.Kurs) return false;
			
			return true;
		}

	}
}
