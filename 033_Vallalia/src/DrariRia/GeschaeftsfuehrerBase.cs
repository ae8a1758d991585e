using System;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Business object GeschaeftsfuehrerBase of type BaseObject.
	/// </summary>
	[Serializable]
	public class GeschaeftsfuehrerBase : BaseObject
	{
		
		private DrariRia.Person _person;
		private readonly Vallalia.StichtagZuordnungCollection<DrariRia.GeschaeftsfuhrerVerguetung> _verguetung;
		private bool _zeichnungsberechtigt;

		// loading IDs
		private bool _personLoaded;
		private long _personId;
		private bool _verguetungLoaded;


		public GeschaeftsfuehrerBase()
		{
			// The collection is created once and is readonly. Verguetung therefore is never null,
			// and callers can only change its contents.
			_verguetung = new Vallalia.StichtagZuordnungCollection<DrariRia.GeschaeftsfuhrerVerguetung>();
		}



		
		/// <summary>
		/// Gets or sets the Person attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Person Person 
		{ 
			get { return _person; } 
			set 
			{ 
				if (! object.ReferenceEquals(_person, value))
				{
					_person = value; 
					Changed = true;
					// 0 stands for "no Person". PersonId then clears and re-caches in the same way
					// as the other reference ids.
					PersonId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
				}
			}
		}



		/// <summary>
		/// Gets the Verguetung attribute value.
		/// </summary>
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		public virtual Vallalia.StichtagZuordnungCollection<DrariRia.GeschaeftsfuhrerVerguetung> Verguetung 
		{ 
			get { return _verguetung; } 
		}



		/// <summary>
		/// Gets or sets the Zeichnungsberechtigt attribute value.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Zeichnungsberechtigt 
		{ 
			get { return _zeichnungsberechtigt; } 
			set 
			{ 
				if (_zeichnungsberechtigt != value)
				{
					_zeichnungsberechtigt = value; 
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zeichnungsberechtigt"));
				}
			}
		}

		#region Management properties

		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded
		{
			get { return _personLoaded; }
			set { _personLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the Person id.
		/// </summary>
		/// <value>The Person id.</value>
		public virtual long PersonId
		{
			get { return Person != null ? Person.Id : _personId; }
			set
			{
				if (_personId != value)
				{
					_personId = value;
					OnPropertyChanged("PersonId");
					Changed = true;
					// When the new id differs from the loaded Person, the reference is dropped.
					// Person = null zeroes the cache, so the id is restored right after.
					if (_person != null && _person.Id != value)
					{
						Person = null;
						_personLoaded = false;
						_personId = value;
						OnPropertyChanged("PersonId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the Person object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The Person object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetPerson(Person value, bool raisePropertyChanged)
		{
			// Sets the fields without Changed, for use when filling the object from lists.
			_person = value;
			if (value == null)
			{
				_personId = 0;
			}
			else
			{
				_personId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Person");
		}
		

		[System.ComponentModel.Browsable(false)]
		public bool VerguetungLoaded
		{
			get { return _verguetungLoaded; }
			set { _verguetungLoaded = value; }
		}
		
		/// <summary>
		/// Adds without checking for duplicates or overlapping date ranges, and without setting
		/// Changed.
		/// </summary>
		protected internal void AddVerguetung(Vallalia.StichtagZuordnung<DrariRia.GeschaeftsfuhrerVerguetung> item)
		{
			_verguetung.Add(item);
		}
		#endregion



		/// <summary>
		/// Adds a new Verguetung instance to the Verguetung list (one-to-many relationship).
		/// </summary>
		/// <param name="item">The Verguetung instance of the StichtagZuordnung item that will be added.</param>
		/// <param name="gueltigAb">The GueltigAb instance of the StichtagZuordnung item that will be added.</param>
		/// <param name="gueltigBis">The GueltigBis instance of the StichtagZuordnung item that will be added.</param>
		public Vallalia.StichtagZuordnung<DrariRia.GeschaeftsfuhrerVerguetung> AddVerguetung(DrariRia.GeschaeftsfuhrerVerguetung item, System.DateTime gueltigAb, System.DateTime gueltigBis)
		{
			// Wraps the item with its validity range gueltigAb to gueltigBis and returns the
			// wrapper, so the caller can reach the stored entry.
			Vallalia.StichtagZuordnung<DrariRia.GeschaeftsfuhrerVerguetung> newItem = new Vallalia.StichtagZuordnung<DrariRia.GeschaeftsfuhrerVerguetung>(item, gueltigAb, gueltigBis);
			AddVerguetung(newItem);
			return newItem;
		}
		#region Object override methods

		/// <summary>
		/// Returns the string respresentation of this object.
		/// </summary>
		/// <returns></returns>
        public override string ToString()
		{ 
			// Relies on Person.ToString. A missing Person yields an empty string.
			return Person + ""; 
		}
		#endregion

		#region Initialization handling
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			((System.ComponentModel.ISupportInitialize)(_verguetung)).BeginInit();
			// The collection enters init mode before the base does. EndInitialize reverses this
			// order, so the collection is finished before the base ends.
			base.BeginInitialize();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((System.ComponentModel.ISupportInitialize)(_verguetung)).EndInit();
			base.EndInitialize();
		}
		#endregion

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerBase x, GeschaeftsfuehrerBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Performs a field-by-field comparison of the properties of two objects.
		/// Key properties and collections are not compared.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> [treat null and empty array as equal].</param>
		/// <param name="ignoreProperty">Predicate that returns true if the current property should be ignored. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerBase x, GeschaeftsfuehrerBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// The Verguetung list is not compared, so directors that differ only in pay records
			// still count as equal.
			if ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
			{
				if ((ignoreProperty != null && ignoreProperty("Zeichnungsberechtigt")) || x.Zeichnungsberechtigt == y.Zeichnungsberechtigt)
				{
					return true;
				}
			}
			return false;
		}
		
		#endregion
	

		/// <summary>
		/// Adds the given Verguetung item to this object as a relationship.
		/// </summary>
		/// <param name="item">Item of type Vallalia.StichtagZuordnung`1[DrariRia.GeschaeftsfuhrerVerguetung] to be added to the collection</param>
		public void AddVerguetungen(Vallalia.StichtagZuordnung<DrariRia.GeschaeftsfuhrerVerguetung> item)
		{
			AddVerguetung(item);
		}
	}

}
