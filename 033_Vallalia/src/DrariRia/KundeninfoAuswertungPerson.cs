/*
 * Links one KundeninfoAuswertung to one Person, keeping each link both as an attached object and
 * as a numeric key. The object setters write the matching key, and the key setters drop an
 * attached object whose Id differs. Reading AuswertungId or PersonId therefore reflects the
 * attached object whenever one is present. SetAuswertung and SetPerson assign object and key
 * together without setting Changed. BaseObjectEquals treats two links as equal when both keys
 * match.
 */
using System;

using System.Security.Permissions;
using System.Xml.Serialization;

using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	[Serializable()]
	public class KundeninfoAuswertungPerson : BaseObject
	{
		private KundeninfoAuswertung _auswertung;
		private Person _person;
		
		public KundeninfoAuswertungPerson() : base()
		{
		}
		
		#region Properties

		/// <summary>
		/// RequiredAttribute is not enforced by the setter: null is accepted and stored as key 0.
		/// </summary>
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.KundeninfoAuswertung Auswertung
		{
			get {return _auswertung;}
			set
			{
				if(_auswertung != value)
				{
					_auswertung = value;
					this.Changed = true;
					
					// Written after the field, so the AuswertungId setter finds a matching
					// attached Id and does not drop the object again.
					AuswertungId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Auswertung");
				}
			}
		}
		
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Person Person
		{
			get {return _person;}
			set
			{
				if(_person != value)
				{
					_person = value;
					this.Changed = true;
					
					PersonId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Person");
				}
			}
		}
		
		#endregion Properties

	#region LazyReferrers

		///<summary>
		/// A true/false indicator of whether the object State is actually attached to the associated field or just a
		///  concept. Needed for our recursive read and write capabilities.
		///</summary>
		[System.ComponentModel.Browsable(false)]
		public bool AuswertungLoaded
		{
			get {return _auswertungLoaded;}
			set
			{
				_auswertungLoaded = value;
			}
		}
		
		private bool _auswertungLoaded;
		
		/// <summary>
		/// ForeignKeyProperty
		/// </summary>
		public virtual long AuswertungId
		{
			get {
				// An attached Auswertung takes precedence, so its current Id is reported even if
				// _auswertungId is older.
				if(_auswertung != null)
				{
					return _auswertung.Id;
				}
				else
				{
					return _auswertungId;
				}
			}
			set {
				if(_auswertungId == value)
				{
					return;
				}
				
				_auswertungId = value;
				OnPropertyChanged("AuswertungId");
				this.Changed = true;
				
				// Example: the attached Auswertung has Id 4 and 6 is assigned. Setting Auswertung
				// to null pushes 0 through this setter, so _auswertungId is put back to 6, the
				// Loaded flag cleared and the event raised again.
				if(_auswertung != null && _auswertung.Id != value)
				{
                    Auswertung = null;

					_auswertungLoaded = false;
					_auswertungId = value;
					OnPropertyChanged("AuswertungId");
				}
			}
		}
		
		private long _auswertungId;
		
		/// <summary>
		/// ReadOnly, Internal setter for _auswertung
		/// </summary>
		protected internal void SetAuswertung(DrariRia.KundeninfoAuswertung value, bool raisePropertyChanged)
		{
			// Assigns object and key with no equality check, no Changed flag and no change to
			// AuswertungLoaded.
			_auswertung = value;

			if(value == null)
			{
				_auswertungId = 0;
			}
			else
			{
				_auswertungId = value.Id;
			}
	
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Auswertung");
			}
		}

		///<summary>
		/// A true/false indicator of whether the object State is actually attached to the associated field or just a
		///  concept. Needed for our recursive read and write capabilities.
		///</summary>
		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded
		{
			get {return _personLoaded;}
			set
			{
				_personLoaded = value;
			}
		}
		
		private bool _personLoaded;
		
		/// <summary>
		/// ForeignKeyProperty
		/// </summary>
		public virtual long PersonId
		{
			get {
				if(_person != null)
				{
					// Same precedence as AuswertungId: the attached Person's Id beats the stored
					// key.
					return _person.Id;
				}
				else
				{
					return _personId;
				}
			}
			set {
				if(_personId == value)
				{
					return;
				}
				
				_personId = value;
				OnPropertyChanged("PersonId");
				this.Changed = true;
				
				// Same round trip as for AuswertungId: nulling Person resets the key to 0, which
				// the next lines restore to value.
				if(_person != null && _person.Id != value)
				{
                    Person = null;

					_personLoaded = false;
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}
		
		private long _personId;
		
		/// <summary>
		/// ReadOnly, Internal setter for _person
		/// </summary>
		protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
		{
			// Assigns object and key without marking the record changed; PersonLoaded keeps its
			// value.
			_person = value;

			if(value == null)
			{
				_personId = 0;
			}
			else
			{
				_personId = value.Id;
			}
	
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Person");
			}
		}

	#endregion LazyReferrers

	#region StaticEqualsMethod

		/// <summary>
		/// Equals-Methdoe für diesen Stammsatz
		/// </summary>
		public new static bool BaseObjectEquals(KundeninfoAuswertungPerson x, KundeninfoAuswertungPerson y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Equals logic for this object
		/// </summary>
		public new static bool BaseObjectEquals(KundeninfoAuswertungPerson x, KundeninfoAuswertungPerson y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y))
			{	
				return true;
			}
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}
			
			// Example: two links with the same AuswertungId and PersonId are equal even if they
			// hold different object instances or different own Ids.
			return (((ignoreProperty != null) && ignoreProperty("AuswertungId")) || (x.AuswertungId == y.AuswertungId)) 
				&& (((ignoreProperty != null) && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId)) 
			;
		}
	#endregion StaticEqualsMethod

	}
}
