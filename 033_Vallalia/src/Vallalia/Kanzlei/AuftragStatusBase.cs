using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// interne
	/// </summary>
	[Serializable]
	[Vallalia.ComponentModel.Firmenbezogen]
	public class AuftragStatusBase : BaseObject
	{
		/// <summary>
		/// interne
		/// </summary>
		private AuftragStatus _standardstatus = (AuftragStatus)System.Enum.ToObject(typeof(AuftragStatus), 0);
		/// <summary>
		/// interne
		/// </summary>
		private string _kuerzel = null;
		/// <summary>
		/// interne
		/// </summary>
		private string _bezeichnung = null;
		/// <summary>
		/// interne
		/// </summary>
		private short _listIndex = 0;
		/// <summary>
		/// interne
		/// </summary>
		private int _foreColorCode = 0;
		/// <summary>
		/// interne
		/// </summary>
		private int _backColorCode = 0;
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="AuftragStatusBase"/>-Klasse.
		/// </summary>
		public AuftragStatusBase() : base() 
		{
		}
		/// <summary>
		/// interne
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual AuftragStatus Standardstatus 
		{
			get 
			{ 
				// A new instance reports the AuftragStatus value with number 0.
				return _standardstatus; 
			}
			set 
			{
				if ((_standardstatus != value)) 
				{ 
					_standardstatus = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Standardstatus"));
				}
			}
		}
		/// <summary>
		/// interne
		/// </summary>
		[DisplayName("Kürzel")]
		public virtual string Kuerzel 
		{
			get 
			{ 
				return _kuerzel; 
			}
			set 
			{
				if ((_kuerzel != value)) 
				{ 
					_kuerzel = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kuerzel"));
				}
			}
		}
		/// <summary>
		/// interne
		/// </summary>
		public virtual string Bezeichnung 
		{
			get 
			{ 
				return _bezeichnung; 
			}
			set 
			{
				if ((_bezeichnung != value)) 
				{ 
					_bezeichnung = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		/// <summary>
		/// interne
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual short ListIndex 
		{
			get 
			{ 
				return _listIndex; 
			}
			set 
			{
				if ((_listIndex != value)) 
				{ 
					_listIndex = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ListIndex"));
				}
			}
		}
		/// <summary>
		/// interne
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual int ForeColorCode 
		{
			get 
			{ 
				return _foreColorCode; 
			}
			set 
			{
				// Colour codes are plain int values with no range check. A new instance starts at
				// 0 for both colours.
				if ((_foreColorCode != value)) 
				{ 
					_foreColorCode = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ForeColorCode"));
				}
			}
		}
		/// <summary>
		/// interne
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual int BackColorCode 
		{
			get 
			{ 
				return _backColorCode; 
			}
			set 
			{
				if ((_backColorCode != value)) 
				{ 
					_backColorCode = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BackColorCode"));
				}
			}
		}
		#region Equals

		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(AuftragStatusBase x, AuftragStatusBase y) 
		{
			// This is the default comparison with no skipped properties.
			return AuftragStatusBase.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(AuftragStatusBase x, AuftragStatusBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// Both colours and ListIndex take part, so a status that differs only in display order
			// or colour is not equal.
			return
				((ignoreProperty?.Invoke("Standardstatus") ?? false) || (x.Standardstatus == y.Standardstatus)) &&
				((ignoreProperty?.Invoke("Kuerzel") ?? false) || (x.Kuerzel == y.Kuerzel)) &&
				((ignoreProperty?.Invoke("Bezeichnung") ?? false) || (x.Bezeichnung == y.Bezeichnung)) &&
				((ignoreProperty?.Invoke("ListIndex") ?? false) || (x.ListIndex == y.ListIndex)) &&
				((ignoreProperty?.Invoke("ForeColorCode") ?? false) || (x.ForeColorCode == y.ForeColorCode)) &&
				((ignoreProperty?.Invoke("BackColorCode") ?? false) || (x.BackColorCode == y.BackColorCode));
		}

		#endregion
	}
}
