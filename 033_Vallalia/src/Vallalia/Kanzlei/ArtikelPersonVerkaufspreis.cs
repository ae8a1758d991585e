using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
	// This object represents the properties and methods of a ArtikelPersonVerkaufspreis.
	[Serializable()]
	public class ArtikelPersonVerkaufspreis : BaseObject
	{
		#region Member Variables
		private ArtikelBase _artikel;
		private Stammdaten.Person _person;
		private Decimal _preis;
		private Boolean _isNetto;
		
		///<summary>Indicates wether Artikel has been fully loaded from the database</summary>
		private Boolean _artikelLoaded = false;
		private Int64 _artikelId;
		///<summary>Indicates wether Person has been fully loaded from the database</summary>
		private Boolean _personLoaded = false;
		private Int64 _personId;
		
		#endregion
		#region Public Properties
		#region Properties of Referred Objects

		/// <summary>Referenced object from ARTIKEL_ID</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual ArtikelBase Artikel
		{
			get { return _artikel; }
			set 
			{ 
				if(!ReferenceEquals(_artikel, value))
				{
					_artikel = value;
					
					Changed = true;
					// Going through the ArtikelId setter keeps the id in step with the new object;
					// null maps to id 0.
					ArtikelId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		/// <summary>Referenced object from PERSON_ID</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Stammdaten.Person Person
		{
			get { return _person; }
			set 
			{ 
				if(!ReferenceEquals(_person, value))
				{
					_person = value;
					
					Changed = true;
					PersonId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		#endregion
		#region Properties of referenced Objects
    	#endregion
		#region Properties of referring Objects
    	#endregion
		#region Properties of this Object
		
		/// <summary>
		/// Value of database column PREIS
		/// </summary>
		[Required(true)]
		[DisplayFormat("N0")]
		public virtual Decimal Preis
		{
			get
			{
			    return _preis;
			}
			set 
			{
				if (!Equals(_preis, value))
				{
					_preis = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Preis"));
				}
			}
		}

		
		/// <summary>
		/// Value of database column IST_NETTO
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual Boolean IsNetto
		{
			get
			{
			    return _isNetto;
			}
			set 
			{
				if (!Equals(_isNetto, value))
				{
					_isNetto = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsNetto"));
				}
			}
		}    	
		#endregion
		#region Referred Object Member Variables

		
		///<summary>
		///Fully loaded flag for referenced object Artikel.
		///</summary>
		[Browsable(false)]
		public Boolean ArtikelLoaded
		{
			get { return _artikelLoaded; }
			set { _artikelLoaded = value; }
		}
		
		/// <summary>
		/// Value of database column ARTIKEL_ID
		/// </summary>
		public virtual Int64 ArtikelId
		{
			// A loaded Artikel wins over the stored id, so the id cannot disagree with an attached
			// object.
			get { return Artikel?.Id ?? _artikelId; }
			set
			{
				// An unchanged id returns early, so there is no Changed flag and no event.
				if(_artikelId == value)
				{
					return;
				}
				
				_artikelId = value;
				OnPropertyChanged("ArtikelId");
				
				Changed = true;
				
				// A loaded Artikel with a different id no longer fits the new id, so it is dropped
				// and must be reloaded.
				if(_artikel != null && _artikel.Id != value)
				{
					// Setting Artikel to null calls this setter again with 0, which sets
					// _artikelId to 0. Example: with Artikel.Id 5, setting 7 stores 7, then the
					// nested call stores 0, and the next line restores 7.
					Artikel = null;
					_artikelLoaded = false;
					// I don't put the following code within else clause as an extra precaution
					// The same belows
					_artikelId = value;
					// This is raised a second time because the nested call reported the id as 0.
					OnPropertyChanged("ArtikelId");
				}
			}
		}
		
		/// <summary>
		/// This method is called by the load from database process in order to establish the reference to the _artikel object
		/// </summary>
		protected internal void SetArtikel(ArtikelBase value, bool raisePropertyChanged)
		{
			_artikel = value;
			if(value == null)
			{
				_artikelId = 0;
			}
			else
			{
				_artikelId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Artikel");
			}
		}
		///<summary>
		///Fully loaded flag for referenced object Person.
		///</summary>
		[Browsable(false)]
		public Boolean PersonLoaded
		{
			get { return _personLoaded; }
			set { _personLoaded = value; }
		}
		
		/// <summary>
		/// Value of database column PERSON_ID
		/// </summary>
		public virtual Int64 PersonId
		{
			// A loaded Person wins over the stored id, so the id cannot disagree with an attached
			// object.
			get { return Person?.Id ?? _personId; }
			set
			{
				if(_personId == value)
				{
					return;
				}
				
				_personId = value;
				OnPropertyChanged("PersonId");
				
				Changed = true;
				
				// A loaded Person with a different id is dropped and the loaded flag cleared.
				// Setting Person to null re-enters this setter with 0.
				if(_person != null && _person.Id != value)
				{
					Person = null;
					_personLoaded = false;
					// I don't put the following code within else clause as an extra precaution
					// The same belows
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}
		
		/// <summary>
		/// This method is called by the load from database process in order to establish the reference to the _person object
		/// </summary>
		protected internal void SetPerson(Stammdaten.Person value, bool raisePropertyChanged)
		{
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
		#endregion
		#region Referring Object Member Variables
    	#endregion  
		#endregion
		#region Constructor
		public ArtikelPersonVerkaufspreis()
		{
		}
		#endregion
		
		#region BaseObjectEquals
		/// <summary>
		/// Determines if two ArtikelPersonVerkaufspreis represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The ArtikelPersonVerkaufspreis to compare to y.</param>
		/// <param name="y">The ArtikelPersonVerkaufspreis to compare to x.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(ArtikelPersonVerkaufspreis x, ArtikelPersonVerkaufspreis y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Determines if two ArtikelPersonVerkaufspreis represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The ArtikelPersonVerkaufspreis to compare to y.</param>
		/// <param name="y">The ArtikelPersonVerkaufspreis to compare to x.</param>
		/// <param name="ignoreProperty">If specified, this function is called for each property comparison.
		/// If it returns true for a specific property name, e. g. "Nachname", this property is not taken into account.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Two arrays (byte[]) are considered equal when both have no data or are null.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(ArtikelPersonVerkaufspreis x, ArtikelPersonVerkaufspreis y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls or the same instance count as equal.
			if(ReferenceEquals(x, y))
			{
				return true;
			}
			
			if(x == null || y == null)
			{
				return false;
			}
			
			// Ids are compared, not the referenced objects, so a loaded and an unloaded reference
			// with the same id match. A name for which ignoreProperty returns true always passes.
			if(
              	(ignoreProperty != null && ignoreProperty("ArtikelId") || x.ArtikelId == y.ArtikelId) && 
              	(ignoreProperty != null && ignoreProperty("PersonId") || x.PersonId == y.PersonId) && 
              	(ignoreProperty != null && ignoreProperty("Preis") || x.Preis == y.Preis) && 
              	(ignoreProperty != null && ignoreProperty("IsNetto") || x.IsNetto == y.IsNetto)
			)
			{
				return true;
			}
			
			return false;
		}
		#endregion

	}
}
