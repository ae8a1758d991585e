namespace Vallalia.Steuern
{
	using System;
	using System.ComponentModel;

	using Vallalia.Framework;
	using Vallalia.DataAccess;
	using Vallalia.ComponentModel;
	using DrariRia;

	[Serializable]
	public class VollmachtsdatenbankMandat : BaseObject
	{
		#region member vars 
		
		private DrariRia.Person _person;
		private VdbRechtsform _abweichendeRechtsform;
		private string _ustIdNummer;
		private string _steuerId;

		private bool _personLoaded = false;
		private long _personId;

		#endregion
	
		#region constructors 
		
		public VollmachtsdatenbankMandat()
		{
		}
		
		#endregion		
				
        #region Properties 
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Person Person
		{
			get { return _person; }
			set
			{
				// Reference comparison, so assigning the same instance raises no change and leaves
				// Changed untouched.
				if (_person != value)
				{
					_person = value;
					Changed = true;
					// Keeps the id in step with the object; a null person gives id 0.
					PersonId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}		
		
		public virtual VdbRechtsform AbweichendeRechtsform
		{
			get { return _abweichendeRechtsform; }
			set
			{
				if (_abweichendeRechtsform != value)
				{
					_abweichendeRechtsform = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbweichendeRechtsform"));
				}
			}
		}		
		
		public virtual string UstIdNummer
		{
			get { return _ustIdNummer; }
			set
			{
				if (_ustIdNummer != value)
				{
					_ustIdNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UstIdNummer"));
				}
			}
		}		
		
		public virtual string SteuerId
		{
			get { return _steuerId; }
			set
			{
				if (_steuerId != value)
				{
					_steuerId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SteuerId"));
				}
			}
		}		
		
		/// <summary>
		/// Represents the state of the related property "Person".
		/// </summary>
		[Browsable(false)]
		public bool PersonLoaded
		{
			get { return _personLoaded; }
			set
			{
				_personLoaded = value;
			}
		}

		/// <summary>
		/// Falls back to the stored id only while no Person object is attached, so a lazily loaded
		/// reference can be compared before it is fetched.
		/// </summary>
		public virtual long PersonId
		{
            get { return Person?.Id ?? _personId; }
			set
			{
				if (_personId == value)
					return;

				_personId = value;
				OnPropertyChanged("PersonId");
				Changed = true;

				// Setting an id that disagrees with the attached Person drops the object and marks
				// it unloaded; the id is written again because clearing Person resets it to 0.
				if (_person != null)
					if (_person.Id != value)
					{
						Person = null;
						_personLoaded = false;
						_personId = value;
						OnPropertyChanged("PersonId");
					}
			}
		}
		
		#endregion

		/// <summary>
		/// This method should only be used for referential integrity (for loading masterdata).
		/// </summary>
		protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
        {
            // Unlike the Person setter this neither sets Changed nor syncs through PersonId, so
            // loading masterdata does not mark the record dirty.
            _person = value;
            if (value == null)
            {
                _personId = 0;
            }
            else
            {
                _personId = value.Id;
            }
            // Callers filling many objects can pass false to suppress the event.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Person");
            }
        }
		#region BaseObjectEquals
		
		/// <summary>
		///	Compare <paramref name="x"/>
		///	 with <paramref name="y"/> like Equals, but every object is treated equal, and not only identical.
		/// </summary>
		/// <param name="x">First object to compare.</param>
		/// <param name="y">Second object to compare.</param>
		/// <returns>Returns a bool indicating if the objects have 
		/// the same values in corresponding properties.</returns>
		public static bool BaseObjectEquals(VollmachtsdatenbankMandat x, VollmachtsdatenbankMandat y)
		{
			// Null and empty arrays are treated as equal and no property is ignored.
			return BaseObjectEquals(x, y, true, null);
		}
		
		/// <summary>
		/// Compare <paramref name="x"/>
		///	 with <paramref name="y"/> like Equals, but every object is treated equal, and not only identical.
		/// </summary>
		/// <param name="x">First object to compare.</param>
		/// <param name="y">Second object to compare.</param>
	    /// <param name="treatNullAndEmptyArrayAsEqual">Specifies if an array which is null equals an array that is empty.</param>
		/// <param name="ignoreProperty">Predicate which can be defined to ignore properties, and not compare them. 
		///		"true" will ignore the property; "false" will compare the property.</param>
		/// <returns>Returns a bool indicating if the objects have 
		/// the same values in corresponding properties.</returns>
		public static bool BaseObjectEquals(VollmachtsdatenbankMandat x, VollmachtsdatenbankMandat y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Same reference, or both null, counts as equal.
			if (x == y)
				return true;
			
			if ((x == null) || (y == null))
				return false;

			// Person is compared by id only, so two records pointing at different instances with
			// the same id are equal.
			if ((ignoreProperty == null || !ignoreProperty("PersonId")) && !(x.PersonId == y.PersonId))
				return false;

			// Uses == on the VdbRechtsform type as it stands.
			if ((ignoreProperty == null || !ignoreProperty("AbweichendeRechtsform")) && !(x.AbweichendeRechtsform == y.AbweichendeRechtsform))
				return false;

			// Ordinal string equality: null and an empty string differ, as do values differing
			// only in case.
			if ((ignoreProperty == null || !ignoreProperty("UstIdNummer")) && !(x.UstIdNummer == y.UstIdNummer))
				return false;

			if ((ignoreProperty == null || !ignoreProperty("SteuerId")) && !(x.SteuerId == y.SteuerId))
				return false;


			return true;
		}

		#endregion
	}
}
