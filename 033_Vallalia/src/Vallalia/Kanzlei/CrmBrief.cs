using System;
using System.ComponentModel;
using Vallalia;

using Vallalia.Common;

namespace Vallalia.Kanzlei
{

	/// <summary>
	/// CrmBrief Objekt
	/// </summary>
	[Serializable()]
	public class CrmBrief : BaseObject
	{
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="CrmBrief"/>-Klasse.
		/// </summary>
		public CrmBrief() : base() {}

		#region Eigenschaften
		#region Hauptreferenzen
		/// <summary>
		/// Each reference is held twice: as an object here, and as a numeric id in the matching *Id
		/// field. The setters keep the two in step.
		/// </summary>
		private CrmSucheBase _suche = null;
		private DrariRia.Person _person = null;
		private DrariRia.Mandant _mandant = null;
		private DokBase _brief = null;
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
				// Objects are compared by reference. Assigning another instance with the same Id
				// still counts as a change.
				if (this._suche == value) return;
				this._suche = value; 
				Changed = true;
				// The id is written before the Suche event is raised. Handlers of that event
				// therefore already read the new SucheId. Assigning null sets the id to 0.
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
				// Assigning null stores PersonId 0. Zero therefore stands for "no person" in the
				// id field.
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
		[Vallalia.ComponentModel.FullDisplayName("CRM Dokument")]
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual DokBase Brief 
		{
			get 
			{ 
				return this._brief; 
			}
			set 
			{
				// Assigning null also resets BriefId to 0, before the Brief event is raised.
				if (this._brief == value) return;
				this._brief = value; 
				Changed = true;
				BriefId = (value != null ? value.Id : 0);
				this.OnPropertyChanged(new PropertyChangedEventArgs("Brief"));
			}
		}
		#endregion
		#region aufgelöste Fremdschlüssel
		#region Suche
		private bool _sucheLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool SucheLoaded 
		{
			// This flag is only stored here. Assigning it does not mark the object changed and
			// raises no event.
			get { return this._sucheLoaded; }
			set { this._sucheLoaded = value; }
		}
		private long _sucheId = 0;
		public virtual long SucheId 
		{
			get 
			{ 
				// When an object is set, its current Id wins over the stored id. A change of
				// Suche.Id after assignment shows up here without any event.
				return (this.Suche != null ? this.Suche.Id : this._sucheId); 
			}
			set 
			{
				// Both the early return and the reset check compare against the stored field, not
				// the getter. A set object with a different Id is therefore not noticed when the
				// field already holds the new value.
				if (this._sucheId == value) return;
				this._sucheId = value;
				this.OnPropertyChanged("SucheId");
				Changed = true;
				// Wenn die Referenz bewusst gesetzt wurde und nun die ID ändert -> löschen der referenz
				if (this._suche != null && this._suche.Id != value) 
				{
					// Setting Suche to null calls this setter again with 0. The stored id drops to
					// 0 and an extra SucheId event is raised. Example: Suche.Id is 5 and 7 is
					// assigned. The field becomes 7, then 0 through the nested call, then 7 again
					// below.
					this.Suche = null;
					this._sucheLoaded = false;
					// Wert der ID wieder setzen, da der letzte Aufruf auf null verweißt hat.
					this._sucheId = value;
					// This third event reports the restored id, so listeners end with the right
					// value after the intermediate 0.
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
				// Unlike the Suche setter, this does not set Changed and does not touch
				// SucheLoaded. It is meant for loading data without marking the object as edited.
				this._suche = value;
				if (value == null)
				{
					// A null reference means id 0, the same value the public setter stores.
					this._sucheId = 0;
				}
				else
				{
					this._sucheId = value.Id;
				}
				if (raisePropertyChanged)
				{
					// With raisePropertyChanged false, no event is raised at all, not even for
					// SucheId.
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
					// Clearing Person calls PersonId = 0 again. The stored id is 0 until the next
					// line restores the requested value.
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
					// The nested call through the Mandant setter sets MandantId to 0 and raises an
					// extra event before the id is restored.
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
		#region Brief
		private bool _briefLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool BriefLoaded 
		{
			get { return this._briefLoaded; }
			set { this._briefLoaded = value; }
		}
		private long _briefId = 0;
		public virtual long BriefId 
		{
			get 
			{ 
				return (this.Brief != null ? this.Brief.Id : this._briefId); 
			}
			set 
			{
				if (this._briefId == value) return;
				this._briefId = value;
				this.OnPropertyChanged("BriefId");
				Changed = true;
				// Wenn die Referenz bewusst gesetzt wurde und nun die ID ändert -> löschen der referenz
				if (this._brief != null && this._brief.Id != value) 
				{
					// The Brief setter with null calls back into this setter with 0. Without the
					// restore below, BriefId would end up 0 instead of the assigned id.
					this.Brief = null;
					this._briefLoaded = false;
					// Wert der ID wieder setzen, da der letzte Aufruf auf null verweißt hat.
					this._briefId = value;
					this.OnPropertyChanged("BriefId");
				}
			}
		}

			/// <summary>
			/// Setzt den Wert direkt und ohne Check auf OwnerReferenceChanged. 
			/// Verwendet in FetchObjectData um den Owner beim Editieren der PropertyGrid-Anzeige nicht zurück zu setzen.
			/// </summary>
			protected internal void SetBrief(DokBase value, bool raisePropertyChanged) 
			{
				// This sets the document and its id without setting Changed and without touching
				// BriefLoaded.
				this._brief = value;
				if (value == null)
				{
					this._briefId = 0;
				}
				else
				{
					this._briefId = value.Id;
				}
				if (raisePropertyChanged)
				{
					this.OnPropertyChanged("Brief");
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
		public static bool BaseObjectEquals(CrmBrief x, CrmBrief y) 
		{
			// This is the default comparison with no skipped properties.
			return CrmBrief.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(CrmBrief x, CrmBrief y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// Only ids are compared, through the getters. A loaded object and a bare id with the
			// same value count as equal, and so do two different instances with the same Id.
			return
				((ignoreProperty?.Invoke("SucheId") ?? false) || (x.SucheId == y.SucheId)) &&
				((ignoreProperty?.Invoke("PersonId") ?? false) || (x.PersonId == y.PersonId)) &&
				((ignoreProperty?.Invoke("MandantId") ?? false) || (x.MandantId == y.MandantId)) &&
				((ignoreProperty?.Invoke("BriefId") ?? false) || (x.BriefId == y.BriefId));
		}

		#endregion
	}
}
