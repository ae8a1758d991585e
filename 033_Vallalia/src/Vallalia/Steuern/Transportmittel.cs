/*
 * Holds a Transportmittel record with a name, a kilometre rate, a km range and a yearly lump sum.
 * Each setter ignores an equal value and otherwise sets Changed and raises PropertyChanged. The
 * rate and the range are stored as text, so nothing here checks that they are numbers or that AbKm
 * lies below BisKm. BaseObjectEquals compares all five values.
 */
using System;
using Vallalia.ComponentModel;
using DrariRia;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Steuern
{
	[System.Serializable()]
	public class Transportmittel : BaseObject{
		
		private string _bezeichnung;
	
		[DisplayName("Bezeichnung")]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		
		private string _kilometersatz;
	
		[DisplayName("Kilometersatz")]
		public virtual string Kilometersatz
		{
			get { return _kilometersatz; }
			set
			{
				if (_kilometersatz != value)
				{
					_kilometersatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kilometersatz"));
				}
			}
		}
		
		private string _abKm; // als String, damit leere Betragsfelder in der Datenbank zugelassen sind
	
		[DisplayName("ab km")]
		public virtual string AbKm
		{
			get { return _abKm; }
			set
			{
				if (_abKm != value)
				{
					_abKm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbKm"));
				}
			}
		}
		
		private string _bisKm; // als String, damit leere Betragsfelder in der Datenbank zugelassen sind
	
		[DisplayName("bis km")]
		public virtual string BisKm
		{
			get { return _bisKm; }
			set
			{
				if (_bisKm != value)
				{
					_bisKm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BisKm"));
				}
			}
		}
		
		private decimal _pauschalbetragJahr;
	
		[DisplayName("Pauschalbetrag Jahr")]
		[DisplayFormat("N0")]
		public virtual decimal PauschalbetragJahr
		{
			get { return _pauschalbetragJahr; }
			set
			{
				// Decimal comparison is by value, so changing only the scale, e.g. 100 to 100.00,
				// is not a change.
				if (_pauschalbetragJahr != value)
				{
					_pauschalbetragJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PauschalbetragJahr"));
				}
			}
		}

		
		/// <summary>
		/// Starts with null texts and a lump sum of 0.
		/// </summary>
		public Transportmittel ( ) : base ( )
		{}
	
		
		public static bool BaseObjectEquals(Transportmittel x, Transportmittel y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Same instance gives true and one null gives false; strings compare by exact text, so
		/// "10" and "10,0" differ, while the decimal compares by value, so 30m equals 30.00m; any
		/// property named by ignoreProperty is left out.
		/// </summary>
		public static bool BaseObjectEquals(Transportmittel x, Transportmittel y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (((x == null) || (y == null)))
				return false;
			if (((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)))
			{
				if (((ignoreProperty != null && ignoreProperty("Kilometersatz")) || (x.Kilometersatz == y.Kilometersatz)))
				{
					if (((ignoreProperty != null && ignoreProperty("AbKm")) || (x.AbKm == y.AbKm)))
					{
						if (((ignoreProperty != null && ignoreProperty("BisKm")) || (x.BisKm == y.BisKm)))
						{
							if (((ignoreProperty != null && ignoreProperty("PauschalbetragJahr")) || (x.PauschalbetragJahr == y.PauschalbetragJahr)))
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
