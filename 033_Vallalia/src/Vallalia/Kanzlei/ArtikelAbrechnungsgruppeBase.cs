using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Listet für eine Abrechnungsgruppe alle zugehörigen Artikel auf
	/// </summary>
	[Serializable]
	[Vallalia.ComponentModel.Firmenbezogen]
	public class ArtikelAbrechnungsgruppeBase : BaseObject
	{
		/// <summary>
		/// interne
		/// </summary>
		private string _nummer = null;
		/// <summary>
		/// interne
		/// </summary>
		private string _bezeichnung = null;
		/// <summary>
		/// interne
		/// </summary>
		private long[] _artikelIds = null;
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="ArtikelAbrechnungsgruppeBase"/>-Klasse.
		/// </summary>
		public ArtikelAbrechnungsgruppeBase() : base() 
		{
		}
		/// <summary>
		/// Die Nummer der Abrechnungsgruppe.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		public virtual string Nummer 
		{
			// The getter returns the stored value unchanged; null stays null until a number is
			// assigned.
			get 
			{ 
				return _nummer; 
			}
			set 
			{
				// Setting an equal value returns without marking the object changed and without
				// raising an event. String == compares ordinally, and null differs from an empty
				// string.
				if ((_nummer != value)) 
				{ 
					_nummer = value; 
					// Changed is set before the event is raised, so handlers already see the
					// object as modified.
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}
		/// <summary>
		/// Bezeichnung der Abrechnungsgruppe.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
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
		/// Die Ids der Artikel, die zur Abrechnungsgruppe gehören
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DisplayFormat("0.")]
		public virtual long[] ArtikelIds 
		{
			get 
			{ 
				return _artikelIds; 
			}
			set 
			{
				// This compares array references, not contents. A new array with the same ids
				// still counts as a change and raises ArtikelIds. The same array instance,
				// modified in place, raises nothing.
				if ((_artikelIds != value)) 
				{ 
					_artikelIds = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArtikelIds"));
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
		public static bool BaseObjectEquals(ArtikelAbrechnungsgruppeBase x, ArtikelAbrechnungsgruppeBase y) 
		{
			// This uses the default comparison: null and an empty ArtikelIds count as equal, and
			// no property is skipped.
			return ArtikelAbrechnungsgruppeBase.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(ArtikelAbrechnungsgruppeBase x, ArtikelAbrechnungsgruppeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			// Two nulls, or the same instance, are equal without calling the predicate.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// A property is skipped when ignoreProperty returns true for its name. A null
			// predicate compares every property. ArtikelIds is compared element by element through
			// ArrayHelper, unlike the reference check in its setter.
			return
				((ignoreProperty?.Invoke("Nummer") ?? false) || (x.Nummer == y.Nummer)) &&
				((ignoreProperty?.Invoke("Bezeichnung") ?? false) || (x.Bezeichnung == y.Bezeichnung)) &&
				((ignoreProperty?.Invoke("ArtikelIds") ?? false) || ArrayHelper.Equals(x.ArtikelIds, y.ArtikelIds, treatNullAndEmptyArrayAsEqual));
		}

		#endregion
	}
}
