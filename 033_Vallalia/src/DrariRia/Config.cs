using System;
using System.ComponentModel;
using System.Globalization;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	///  Ein Konfigurationseintrag eines Programms für einen Mandanten und Anwender,
	///  adressiert über Programm, Abschnitt und Schlüssel. Der Wert wird als Text gehalten.
	/// </summary>
	[Serializable]
	public class Config
		: BaseObject
	{
		private long _mandantId;
		private string _anwender;
		private string _programm;
		private string _abschnitt;
		private string _schluessel;
		private string _wert;

		/// <summary>Der Mandant, zu dem der Eintrag gehört.</summary>
		public virtual long MandantId
		{
			get { return _mandantId; }
			set { if (_mandantId != value) { _mandantId = value; Changed = true; OnPropertyChanged("MandantId"); } }
		}

		/// <summary>Der Anwender, zu dem der Eintrag gehört; leer für alle Anwender.</summary>
		public virtual string Anwender
		{
			get { return _anwender; }
			set { if (_anwender != value) { _anwender = value; Changed = true; OnPropertyChanged("Anwender"); } }
		}

		public virtual string Programm
		{
			get { return _programm; }
			set { if (_programm != value) { _programm = value; Changed = true; OnPropertyChanged("Programm"); } }
		}

		public virtual string Abschnitt
		{
			get { return _abschnitt; }
			set { if (_abschnitt != value) { _abschnitt = value; Changed = true; OnPropertyChanged("Abschnitt"); } }
		}

		public virtual string Schluessel
		{
			get { return _schluessel; }
			set { if (_schluessel != value) { _schluessel = value; Changed = true; OnPropertyChanged("Schluessel"); } }
		}

		/// <summary>Der gespeicherte Wert als Text (invariante Kultur); null, wenn keiner gesetzt ist.</summary>
		public virtual string Wert
		{
			get { return _wert; }
			set { if (_wert != value) { _wert = value; Changed = true; OnPropertyChanged("Wert"); } }
		}

		/// <summary>Liest den Wert als T; ohne lesbaren Wert wird defaultValue geliefert.</summary>
		public T ReadValue<T>(T defaultValue)
		{
			if (string.IsNullOrEmpty(_wert))
				return defaultValue;
			try
			{
				var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (type.IsEnum)
					return (T)Enum.Parse(type, _wert);
				return (T)Convert.ChangeType(_wert, type, CultureInfo.InvariantCulture);
			}
			catch (FormatException) { return defaultValue; }
			catch (InvalidCastException) { return defaultValue; }
			catch (ArgumentException) { return defaultValue; }
			catch (OverflowException) { return defaultValue; }
		}

		/// <summary>Schreibt den Wert als Text (invariante Kultur).</summary>
		public void WriteValue<T>(T value)
		{
			Wert = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Vergleicht die gespeicherten Werte zweier Einträge (ohne Id und Zustand).</summary>
		public static bool BaseObjectEquals(Config x, Config y)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			return x.MandantId == y.MandantId && x.Anwender == y.Anwender && x.Programm == y.Programm
				&& x.Abschnitt == y.Abschnitt && x.Schluessel == y.Schluessel && x.Wert == y.Wert;
		}
	}
}
