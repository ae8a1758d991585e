using System;
using System.ComponentModel;
using Vallalia;

using Vallalia.Common;

namespace Vallalia.Kanzlei
{

	/// <summary>
	/// CrmSuche Objekt
	/// </summary>
	[Serializable()]
	public class CrmSucheBase : BaseObject
	{
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="CrmSucheBase"/>-Klasse.
		/// </summary>
		public CrmSucheBase()
		{
		}

		#region Eigenschaften
		#region Nichtrefenzen
		private string _bezeichnung = null;
		private string _kategorie = null;
		private string _suchkriterien = null;
		/// <summary>
		/// Personen is a raw byte array. Its contents are not interpreted anywhere in this class.
		/// </summary>
		private byte[] _personen = null;
		private string _spalten = null;
		[Vallalia.ComponentModel.Required(true)]
		public virtual string Bezeichnung 
		{
			get 
			{ 
				return this._bezeichnung; 
			}
			set 
			{
				// String values are compared ordinally. Null and an empty string count as
				// different.
				if (this._bezeichnung == value) return;
				this._bezeichnung = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
			}
		}
		public virtual string Kategorie 
		{
			get 
			{ 
				return this._kategorie; 
			}
			set 
			{
				if (this._kategorie == value) return;
				this._kategorie = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Kategorie"));
			}
		}
		public virtual string Suchkriterien 
		{
			get 
			{ 
				return this._suchkriterien; 
			}
			set 
			{
				if (this._suchkriterien == value) return;
				this._suchkriterien = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Suchkriterien"));
			}
		}
		public virtual byte[] Personen 
		{
			get 
			{ 
				return this._personen; 
			}
			set 
			{
				// This compares array references only. A new array with the same bytes still marks
				// the object changed, and editing the existing array in place raises nothing.
				if (this._personen == value) return;
				this._personen = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Personen"));
			}
		}
		public virtual string Spalten 
		{
			get 
			{ 
				return this._spalten; 
			}
			set 
			{
				if (this._spalten == value) return;
				this._spalten = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Spalten"));
			}
		}
		#endregion
		#endregion

		#region Equals

		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(CrmSucheBase x, CrmSucheBase y) 
		{
			// This is the default comparison: a null Personen and an empty Personen array count as
			// equal.
			return CrmSucheBase.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(CrmSucheBase x, CrmSucheBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// Personen is compared by content through ArrayHelper, while all strings use ordinal
			// ==.
			return
				((ignoreProperty?.Invoke("Bezeichnung") ?? false) || (x.Bezeichnung == y.Bezeichnung)) &&
				((ignoreProperty?.Invoke("Kategorie") ?? false) || (x.Kategorie == y.Kategorie)) &&
				((ignoreProperty?.Invoke("Suchkriterien") ?? false) || (x.Suchkriterien == y.Suchkriterien)) &&
				((ignoreProperty?.Invoke("Personen") ?? false) || ArrayHelper.Equals(x.Personen, y.Personen, treatNullAndEmptyArrayAsEqual)) &&
				((ignoreProperty?.Invoke("Spalten") ?? false) || (x.Spalten == y.Spalten));
		}

		#endregion
	}
}
