using System;
using System.ComponentModel;
using Vallalia;

using Vallalia.Common;

namespace Vallalia.Kanzlei
{

	/// <summary>
	/// CrmPluginPosition Objekt
	/// </summary>
	[Serializable()]
	public class CrmPluginPosition : BaseObject
	{
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="CrmPluginPosition"/>-Klasse.
		/// </summary>
		public CrmPluginPosition() : base() {}

		#region Eigenschaften
		#region Hauptreferenzen
		private CrmSucheBase _suche = null;
		private DrariRia.Person _person = null;
		private DrariRia.Mandant _mandant = null;
		/// <summary>
		/// Guid.Empty is the starting value. Kennung is marked required, but no check in this class
		/// rejects Guid.Empty.
		/// </summary>
		private System.Guid _kennung = System.Guid.Empty;
		private string _beschreibung = null;
		#endregion
		#region Fremdschlüsselreferenzen
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual CrmSucheBase Suche 
		{
			get 
			{ 
				return this._suche; 
			}
			set 
			{
				if (this._suche == value) return;
				this._suche = value; 
				Changed = true;
				// The id is taken from the object before the Suche event is raised, so handlers
				// see both in step. Null gives id 0.
				SucheId = (value != null ? value.Id : 0);
				this.OnPropertyChanged(new PropertyChangedEventArgs("Suche"));
			}
		}
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Person Person 
		{
			get 
			{ 
				return this._person; 
			}
			set 
			{
				if (this._person == value) return;
				this._person = value; 
				Changed = true;
				PersonId = (value != null ? value.Id : 0);
				this.OnPropertyChanged(new PropertyChangedEventArgs("Person"));
			}
		}
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant 
		{
			get 
			{ 
				return this._mandant; 
			}
			set 
			{
				if (this._mandant == value) return;
				this._mandant = value; 
				Changed = true;
				MandantId = (value != null ? value.Id : 0);
				this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
			}
		}
		#endregion
		#region Nichtrefenzen
		[Vallalia.ComponentModel.Required(true)]
		public virtual System.Guid Kennung 
		{
			get 
			{ 
				return this._kennung; 
			}
			set 
			{
				// Guid is a value type, so == compares the value. Assigning the same Guid again
				// does not mark the object changed.
				if (this._kennung == value) return;
				this._kennung = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
			}
		}
		public virtual string Beschreibung 
		{
			get 
			{ 
				return this._beschreibung; 
			}
			set 
			{
				// Ordinal string comparison applies here: null and an empty string count as
				// different values and raise an event.
				if (this._beschreibung == value) return;
				this._beschreibung = value; 
				Changed = true;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
			}
		}
		#endregion
		#region aufgelöste Fremdschlüssel
		#region Suche
		private bool _sucheLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool SucheLoaded 
		{
			get { return this._sucheLoaded; }
			set { this._sucheLoaded = value; }
		}
		private long _sucheId = 0;
		public virtual long SucheId 
		{
			get 
			{ 
				// The id of a set object takes precedence over the stored field, so later changes
				// to Suche.Id show up here.
				return (this.Suche != null ? this.Suche.Id : this._sucheId); 
			}
			set 
			{
				if (this._sucheId == value) return;
				this._sucheId = value;
				this.OnPropertyChanged("SucheId");
				Changed = true;
				// Wenn die Referenz bewusst gesetzt wurde und nun die ID ändert -> löschen der referenz
				if (this._suche != null && this._suche.Id != value) 
				{
					// The nested call from the Suche setter first sets the id to 0. The requested
					// value is then restored below, with a second SucheId event.
					this.Suche = null;
					this._sucheLoaded = false;
					// Wert der ID wieder setzen, da der letzte Aufruf auf null verweißt hat.
					this._sucheId = value;
					this.OnPropertyChanged("SucheId");
				}
			}
		}

			/// <summary>
			/// Setzt den Wert direkt und ohne Check auf OwnerReferenceChanged. 
			/// Verwendet in FetchObjectData um den Owner beim Editieren der PropertyGrid-Anzeige nicht zurück zu setzen.
			/// </summary>
			protected internal void SetSuche(CrmSucheBase value, bool raisePropertyChanged) 
			{
				// This loads the reference without Changed and without resetting SucheLoaded. The
				// public Suche setter does both Changed and the id handling.
				this._suche = value;
				if (value == null)
				{
					this._sucheId = 0;
				}
				else
				{
					this._sucheId = value.Id;
				}
				if (raisePropertyChanged)
				{
					this.OnPropertyChanged("Suche");
				}
			}
		#endregion
		#region Person
		private bool _personLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded 
		{
			get { return this._personLoaded; }
			set { this._personLoaded = value; }
		}
		private long _personId = 0;
		public virtual long PersonId 
		{
			get 
			{ 
				// When no Person object is set, the stored id is returned. It may refer to a
				// person that has not been loaded yet.
				return (this.Person != null ? this.Person.Id : this._personId); 
			}
			set 
			{
				if (this._personId == value) return;
				this._personId = value;
				this.OnPropertyChanged("PersonId");
				Changed = true;
				// Wenn die Referenz bewusst gesetzt wurde und nun die ID ändert -> löschen der referenz
				if (this._person != null && this._person.Id != value) 
				{
					// The nested Person setter writes 0 into PersonId. The stored id is
					// overwritten again right after.
					this.Person = null;
					this._personLoaded = false;
					// Wert der ID wieder setzen, da der letzte Aufruf auf null verweißt hat.
					this._personId = value;
					this.OnPropertyChanged("PersonId");
				}
			}
		}

			/// <summary>
			/// Setzt den Wert direkt und ohne Check auf OwnerReferenceChanged. 
			/// Verwendet in FetchObjectData um den Owner beim Editieren der PropertyGrid-Anzeige nicht zurück zu setzen.
			/// </summary>
			protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged) 
			{
				this._person = value;
				if (value == null)
				{
					this._personId = 0;
				}
				else
				{
					this._personId = value.Id;
				}
				if (raisePropertyChanged)
				{
					this.OnPropertyChanged("Person");
				}
			}
		#endregion
		#region Mandant
		private bool _mandantLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool MandantLoaded 
		{
			get { return this._mandantLoaded; }
			set { this._mandantLoaded = value; }
		}
		private long _mandantId = 0;
		public virtual long MandantId 
		{
			get 
			{ 
				return (this.Mandant != null ? this.Mandant.Id : this._mandantId); 
			}
			set 
			{
				if (this._mandantId == value) return;
				this._mandantId = value;
				this.OnPropertyChanged("MandantId");
				Changed = true;
				// Wenn die Referenz bewusst gesetzt wurde und nun die ID ändert -> löschen der referenz
				if (this._mandant != null && this._mandant.Id != value) 
				{
					// This clears the object because it no longer matches the id. The nested
					// MandantId = 0 is then undone by restoring the requested value.
					this.Mandant = null;
					this._mandantLoaded = false;
					// Wert der ID wieder setzen, da der letzte Aufruf auf null verweißt hat.
					this._mandantId = value;
					this.OnPropertyChanged("MandantId");
				}
			}
		}

			/// <summary>
			/// Setzt den Wert direkt und ohne Check auf OwnerReferenceChanged. 
			/// Verwendet in FetchObjectData um den Owner beim Editieren der PropertyGrid-Anzeige nicht zurück zu setzen.
			/// </summary>
			protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) 
			{
				// Only the event for Mandant is optional here. Changed is never set by this
				// method.
				this._mandant = value;
				if (value == null)
				{
					this._mandantId = 0;
				}
				else
				{
					this._mandantId = value.Id;
				}
				if (raisePropertyChanged)
				{
					this.OnPropertyChanged("Mandant");
				}
			}
		#endregion
		#endregion
		#endregion

		#region Equals

		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(CrmPluginPosition x, CrmPluginPosition y) 
		{
			// This is the default comparison with no skipped properties.
			return CrmPluginPosition.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(CrmPluginPosition x, CrmPluginPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// References are compared only by id through the getters, while Kennung and
			// Beschreibung are compared by value.
			return
				((ignoreProperty?.Invoke("SucheId") ?? false) || (x.SucheId == y.SucheId)) &&
				((ignoreProperty?.Invoke("PersonId") ?? false) || (x.PersonId == y.PersonId)) &&
				((ignoreProperty?.Invoke("MandantId") ?? false) || (x.MandantId == y.MandantId)) &&
				((ignoreProperty?.Invoke("Kennung") ?? false) || (x.Kennung == y.Kennung)) &&
				((ignoreProperty?.Invoke("Beschreibung") ?? false) || (x.Beschreibung == y.Beschreibung));
		}

		#endregion
	}
}
