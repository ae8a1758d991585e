using Vallalia.Common;
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Steuern
{
	/// <summary>
	/// Datenklasse für eine Tabellenzeile mit Werten für bestimmte Werte der UStVA.
	/// </summary>
	[Serializable]
	public class SummenZeile : BaseObject
	{
		/// <summary>
		/// Erzeugt eine neue Instanz einer Tabellenzeile.
		/// </summary>
		public SummenZeile()
		{
		}

		/// <summary>
		/// Die zugehörige Berechnung.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SteuerBerechnung Berechnung
		{
			get
			{
				return _berechnung;
			}
			set
			{
				// Compares by reference, so assigning a different instance with the same Id still
				// marks the row as changed.
				if (!ReferenceEquals(_berechnung, value))
				{
					// _berechnung must be assigned before BerechnungId. Otherwise the BerechnungId
					// setter would find the old reference with a different Id and clear it again.
					_berechnung = value;
					Changed = true;
					// Keeps the stored key in line with the reference. A null reference gives key
					// 0.
					BerechnungId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
				}
			}
		}

		/// <summary>
		/// Die allgemeine Bezeichnung der Zeile.
		/// </summary>
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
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

		/// <summary>
		/// Der Betrag
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get
			{
				return _betrag;
			}
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		/// <summary>
		/// Eine Ordnungsnummer in der Tabelle.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int OrderKennung
		{
			get
			{
				return _orderKennung;
			}
			set
			{
				if (_orderKennung != value)
				{
					_orderKennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
				}
			}
		}

		/// <summary>
		/// Binäre Daten der Zeile.
		/// </summary>
		public virtual byte[] MultipleBlob
		{
			get
			{
				return _multipleBlob;
			}
			set
			{
				// Compares the array reference, so changing bytes inside the same array raises no
				// notification and leaves Changed untouched.
				if (_multipleBlob != value)
				{
					_multipleBlob = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MultipleBlob"));
				}
			}
		}

		/// <summary>
		/// Titel
		/// </summary>
		public virtual string Titel
		{
			get
			{
				return _titel;
			}
			set
			{
				if (_titel != value)
				{
					_titel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Titel"));
				}
			}
		}

		/// <summary>
		/// Kennung der zugehörigen Eigenschaft.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual long PropertyId
		{
			get
			{
				return _propertyId;
			}
			set
			{
				if (_propertyId != value)
				{
					_propertyId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PropertyId"));
				}
			}
		}

		/// <summary>
		/// Gibt an, ob die Berechnung bereits nachgeladen worden ist.
		/// </summary>
		[Browsable(false)]
		public bool BerechnungLoaded
		{
			get
			{
				return _berechnungLoaded;
			}
			set
			{
				// Sets no Changed flag and raises no notification, because this is load state and
				// not row data.
				_berechnungLoaded = value;
			}
		}

		/// <summary>
		/// Der Primärschlüssel der Berechnung.
		/// </summary>
		public virtual long BerechnungId
		{
			get
			{
				// A loaded reference takes precedence over the stored key.
				return (Berechnung != null) ? Berechnung.Id : _berechnungId;
			}
			set
			{
				if (_berechnungId == value)
				{
					return;
				}

				_berechnungId = value;

				OnPropertyChanged(@"BerechnungId");

				Changed = true;

				// A loaded Berechnung whose Id differs from the new key is dropped, so that the
				// getter returns the new key.
				if ((_berechnung != null) && _berechnung.Id != value)
				{
					// Setting Berechnung to null also resets the key to 0 through its setter. This
					// is why the key is assigned and announced again below.
					this.Berechnung = null;
					_berechnungLoaded = false;
					_berechnungId = value;
					OnPropertyChanged(@"BerechnungId");
				}
			}
		}

		/// <summary>
		/// Setzt die Berechnung und ihren Primärschlüssel, ohne die Zeile als geändert zu markieren.
		/// </summary>
		/// <param name="value">Berechnung.</param>
		/// <param name="raisePropertyChanged">Gibt an, ob PropertyChanged ausgelöst werden soll.</param>
		protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
		{
			// Unlike the property setters, this leaves Changed as it is and raises PropertyChanged
			// only on request. It is meant for wiring up a loaded row without marking it as
			// edited.
			_berechnung = value;
			if (value == null)
			{
				_berechnungId = 0;
			}
			else
			{
				_berechnungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(@"Berechnung");
			}
		}

		/// <summary>
		/// Vergleicht SummenZeile-Objekte und gibt an, ob diese gleich sind.
		/// </summary>
		/// <param name="x">Wert x.</param>
		/// <param name="y">Wert y.</param>
		public static bool BaseObjectEquals(SummenZeile x, SummenZeile y)
		{
			// By default, a null MultipleBlob and an empty one count as equal.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Vergleicht SummenZeile-Objekte und gibt an, ob diese gleich sind.
		/// </summary>
		/// <param name="x">Wert x.</param>
		/// <param name="y">Wert y.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Gibt an, ob ein Null- und ein leeres Array als gleich betrachtet werden soll.</param>
		/// <param name="ignoreProperty">Gibt an, ob eine Eigenschaft beim Vergleich übergangen werden soll.</param>
		public static bool BaseObjectEquals(SummenZeile x, SummenZeile y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if ((x == null) || (y == null))
			{
				return false;
			}

			// Compares the key rather than the Berechnung reference, so rows pointing to different
			// instances with the same Id are equal. BerechnungLoaded is never compared. A property
			// whose name ignoreProperty accepts is skipped.
			if (ignoreProperty?.Invoke("BerechnungId") == true || (x.BerechnungId == y.BerechnungId))
			{
				if (ignoreProperty?.Invoke("Bezeichnung") == true || (x.Bezeichnung == y.Bezeichnung))
				{
					if (ignoreProperty?.Invoke("Betrag") == true || (x.Betrag == y.Betrag))
					{
						if (ignoreProperty?.Invoke("OrderKennung") == true || (x.OrderKennung == y.OrderKennung))
						{
							if (ignoreProperty?.Invoke("MultipleBlob") == true || (ArrayHelper.Equals(x.MultipleBlob, y.MultipleBlob, treatNullAndEmptyArrayAsEqual)))
							{
								if (ignoreProperty?.Invoke("Titel") == true || (x.Titel == y.Titel))
								{
									return ignoreProperty?.Invoke("PropertyId") == true || (x.PropertyId == y.PropertyId);
								}
							}
						}
					}
				}
			}
			return false;
		}

		#region Felder

		private SteuerBerechnung _berechnung;

		private string                        _bezeichnung;
		private decimal                       _betrag;
		private int                           _orderKennung;
		private byte[]                       _multipleBlob;
		private string                        _titel;
		private long _propertyId;
		private bool _berechnungLoaded;
		private long _berechnungId;

		#endregion Felder
	}
}
