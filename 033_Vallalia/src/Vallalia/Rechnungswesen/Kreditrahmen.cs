using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Riskmanagement der Kreditlinien (Bankverbindungen)
	/// </summary>
	[Serializable]
	public class Kreditrahmen : BaseObject
	{

		#region Fields
		private Bankverbindung _bankverbindung;
		private DateTime _stichtag;
		private decimal _betrag;
		private decimal _zinssatzKredit;
		private decimal _zinssatzGenehmigteUeberziehung;
		private decimal _zinssatzUngenehmigteUeberziehung;
		private decimal _ueberziehung;

		#endregion

		#region Constructors
		public Kreditrahmen()
		{
		}
		#endregion

		#region Properties
		[Required(true)]
		[DefaultValue(null)]
		public virtual Bankverbindung Bankverbindung
		{
			get
			{
				return _bankverbindung;
			}
			set
			{
				if (_bankverbindung != value)
				{
					_bankverbindung = value;
					Changed       =	true;
					// Writes the id together with the reference. Because the ids then match,
					// BankverbindungId does not unlink the reference. Null gives 0.
					BankverbindungId  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Bankverbindung"));
				}
			}
		}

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

		[DisplayName("Betrag")]
		[Required(true)]
		[DisplayFormat("N0")]
		public virtual decimal Betrag
		{
			get { return _betrag; }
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

		[DisplayName("Zinssatz Kredit")]
		[DisplayFormat("0.00")]
		public virtual decimal ZinssatzKredit
		{
			get { return _zinssatzKredit; }
			set
			{
				if (_zinssatzKredit != value)
				{
					_zinssatzKredit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinssatzKredit"));
				}
			}
		}

		[DisplayName("Zinssatz genehmigte Überziehung")]
		[DisplayFormat("0.00")]
		public virtual decimal ZinssatzGenehmigteUeberziehung
		{
			get { return _zinssatzGenehmigteUeberziehung; }
			set
			{
				if (_zinssatzGenehmigteUeberziehung != value)
				{
					_zinssatzGenehmigteUeberziehung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinssatzGenehmigteUeberziehung"));
				}
			}
		}

		[DisplayName("Zinssatz ungenehmigte Überziehung")]
		[DisplayFormat("0.00")]
		public virtual decimal ZinssatzUngenehmigteUeberziehung
		{
			get { return _zinssatzUngenehmigteUeberziehung; }
			set
			{
				if (_zinssatzUngenehmigteUeberziehung != value)
				{
					_zinssatzUngenehmigteUeberziehung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinssatzUngenehmigteUeberziehung"));
				}
			}
		}

		[DisplayName("Überziehung")]
		[DisplayFormat("N0")]
		public virtual decimal Ueberziehung
		{
			get { return _ueberziehung; }
			set
			{
				if (_ueberziehung != value)
				{
					_ueberziehung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ueberziehung"));
				}
			}
		}

		#endregion
		#region Lazy Load Properties
		#region Bankverbindung

		private bool _bankverbindungLoaded = false;

		[Browsable(false)]
		public bool BankverbindungLoaded
		{
			get { return _bankverbindungLoaded; }
			set { _bankverbindungLoaded = value; }
		}

		private Int64 _bankverbindungId = 0;

		/// <summary>
		/// A ID of a Bankverbindung
		/// </summary>
		public virtual Int64 BankverbindungId
		{
			// With a reference loaded, its Id is returned instead of the stored field.
			get { return Bankverbindung?.Id ?? _bankverbindungId; }
			set
			{
				if (_bankverbindungId == value)
				{
					return;
				}
				_bankverbindungId = value;
				OnPropertyChanged("BankverbindungId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _BankverbindungId is different ... unlink the reference object
				if (_bankverbindung != null && _bankverbindung.Id != value)
				{
					//unlink
					Bankverbindung = null;
					BankverbindungLoaded = false;

					//restore proper _BankverbindungId
					_bankverbindungId = value;
					OnPropertyChanged("BankverbindungId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "Bankverbindung" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetBankverbindung(Stammdaten.Bankverbindung value, bool raisePropertyChanged)
		{
			// Sets the reference and id without Changed. Used for loading. Null stores id 0.
			_bankverbindung = value;

			if (value == null)
			{
				_bankverbindungId = 0;
			}
			else
			{
				_bankverbindungId = value.Id;
			}

			if (raisePropertyChanged)
				OnPropertyChanged("Bankverbindung");

		}

		#endregion
		#endregion
        #region //<custom code="7711d3cf-6ec3-43ad-a29f-f55d5f689113">
		/// <summary>
		/// Compares the Kreditrahmen to another Kreditrahmen.
		/// </summary> 
		/// <param name="x">Kreditrahmen X</param>
		/// <param name="y">Kreditrahmen Y</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kreditrahmen x, Kreditrahmen y)
		{
			// Passes true for the array flag and ignores no property.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares the Kreditrahmen to another Kreditrahmen.
		/// </summary> 
		/// <param name="ignoreProperty">Method: bool IgnoreProperty(string propertyName) - Used to ignore a certain Property.</param> 
		/// <param name="x">Kreditrahmen X</param>
		/// <param name="y">Kreditrahmen Y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If the object's Array Property is null or has a Count of 0, it might be treated as equal (true) or done an element by element (false) comparison.</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kreditrahmen x, Kreditrahmen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			//Reference check..
			if (object.ReferenceEquals(x, y)) return true;
			//Nullable Checks..
			if ((x == null) || (y == null)) return false;
			//Value comparison...
			if ((ignoreProperty?.Invoke(nameof(x.BankverbindungId)) ?? false) || x.BankverbindungId == y.BankverbindungId)
				if ((ignoreProperty?.Invoke(nameof(x.Stichtag)) ?? false) || x.Stichtag == y.Stichtag)
					if ((ignoreProperty?.Invoke(nameof(x.Betrag)) ?? false) || x.Betrag == y.Betrag)
						if ((ignoreProperty?.Invoke(nameof(x.ZinssatzKredit)) ?? false) || x.ZinssatzKredit == y.ZinssatzKredit)
							if ((ignoreProperty?.Invoke(nameof(x.ZinssatzGenehmigteUeberziehung)) ?? false) || x.ZinssatzGenehmigteUeberziehung == y.ZinssatzGenehmigteUeberziehung)
								if ((ignoreProperty?.Invoke(nameof(x.ZinssatzUngenehmigteUeberziehung)) ?? false) || x.ZinssatzUngenehmigteUeberziehung == y.ZinssatzUngenehmigteUeberziehung)
									if ((ignoreProperty?.Invoke(nameof(x.Ueberziehung)) ?? false) || x.Ueberziehung == y.Ueberziehung)
										return true;

			return false;
		}
		#endregion //</custom>
	}
}
