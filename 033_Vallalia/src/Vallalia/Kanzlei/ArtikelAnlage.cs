using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	// This object represents the properties and methods of a ArtikelAnlage.
	[Serializable()]
	public class ArtikelAnlage : BaseObject
	{
		#region Member Variables
		private ArtikelBase _artikel;
		private DokBase _anlage;
		
		///<summary>Indicates wether Artikel has been fully loaded from the database</summary>
		private Boolean _artikelLoaded = false;
		private Int64 _artikelId;
		///<summary>Indicates wether Anlage has been fully loaded from the database</summary>
		private Boolean _anlageLoaded = false;
		private Int64 _anlageId;
		
		#endregion
		#region Public Properties
		#region Properties of Referred Objects

		/// <summary>Referenced object from ARTIKEL_ID</summary>
		[Required(true)]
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
					// Going through the ArtikelId setter keeps the id in step; null maps to id 0.
					ArtikelId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		/// <summary>Referenced object from ANLAGE_ID</summary>
		[FullDisplayName("Artikelanlage")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual DokBase Anlage
		{
			get { return _anlage; }
			set 
			{ 
				if(!ReferenceEquals(_anlage, value))
				{
					_anlage = value;
					
					Changed = true;
					// Going through the AnlageId setter keeps the id in step; null maps to id 0.
					AnlageId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Anlage"));
				}
			}
		}

		#endregion
		#region Properties of referenced Objects
    	#endregion
		#region Properties of referring Objects
    	#endregion
		#region Properties of this Object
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
			// A loaded Artikel wins over the stored id.
			get { return Artikel?.Id ?? _artikelId; }
			set
			{
				if(_artikelId == value)
				{
					return;
				}
				
				_artikelId = value;
				OnPropertyChanged("ArtikelId");
				
				Changed = true;
				
				// A loaded Artikel with a different id no longer fits, so it is dropped and its
				// loaded flag cleared.
				if(_artikel != null && _artikel.Id != value)
				{
					// This re-enters the setter via the Artikel setter with id 0, which sets
					// _artikelId to 0. Example: Artikel.Id 4, set 8, then 8 → 0 → 8.
					Artikel = null;
					_artikelLoaded = false;
					// I don't put the following code within else clause as an extra precaution
					// The same belows
					_artikelId = value;
					// This is raised again because the nested call last reported 0.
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
		///Fully loaded flag for referenced object Anlage.
		///</summary>
		[Browsable(false)]
		public Boolean AnlageLoaded
		{
			get { return _anlageLoaded; }
			set { _anlageLoaded = value; }
		}
		
		/// <summary>
		/// Value of database column ANLAGE_ID
		/// </summary>
		public virtual Int64 AnlageId
		{
			// A loaded Anlage wins over the stored id.
			get { return Anlage?.Id ?? _anlageId; }
			set
			{
				if(_anlageId == value)
				{
					return;
				}
				
				_anlageId = value;
				OnPropertyChanged("AnlageId");
				
				Changed = true;
				
				// A loaded Anlage with a different id is dropped and its loaded flag cleared.
				if(_anlage != null && _anlage.Id != value)
				{
					// This re-enters the setter via the Anlage setter with id 0, which sets
					// _anlageId to 0. The next line restores the requested id. Example: Anlage.Id
					// 2, set 6, then 6 → 0 → 6.
					Anlage = null;
					_anlageLoaded = false;
					// I don't put the following code within else clause as an extra precaution
					// The same belows
					_anlageId = value;
					// This is raised again because the nested call last reported 0.
					OnPropertyChanged("AnlageId");
				}
			}
		}
		
		/// <summary>
		/// This method is called by the load from database process in order to establish the reference to the _anlage object
		/// </summary>
		protected internal void SetAnlage(DokBase value, bool raisePropertyChanged)
		{
			_anlage = value;
			if(value == null)
			{
				_anlageId = 0;
			}
			else
			{
				_anlageId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Anlage");
			}
		}
		#endregion
		#region Referring Object Member Variables
    	#endregion  
		#endregion
		#region Constructor
		public ArtikelAnlage()
		{
		}
		#endregion
		
		#region BaseObjectEquals
		/// <summary>
		/// Determines if two ArtikelAnlage represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The ArtikelAnlage to compare to y.</param>
		/// <param name="y">The ArtikelAnlage to compare to x.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(ArtikelAnlage x, ArtikelAnlage y)
		{
			// Passes true for treatNullAndEmptyArrayAsEqual. This type holds no arrays, so the
			// flag has no effect here.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Determines if two ArtikelAnlage represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The ArtikelAnlage to compare to y.</param>
		/// <param name="y">The ArtikelAnlage to compare to x.</param>
		/// <param name="ignoreProperty">If specified, this function is called for each property comparison.
		/// If it returns true for a specific property name, e. g. "Nachname", this property is not taken into account.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Two arrays (byte[]) are considered equal when both have no data or are null.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(ArtikelAnlage x, ArtikelAnlage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
			
			// Only the two ids are compared, so records pointing at the same Artikel and Anlage
			// ids are equal whether or not the objects are loaded.
			if(
              	(ignoreProperty != null && ignoreProperty("ArtikelId") || x.ArtikelId == y.ArtikelId) && 
              	(ignoreProperty != null && ignoreProperty("AnlageId") || x.AnlageId == y.AnlageId)
			)
			{
				return true;
			}
			
			return false;
		}
		#endregion

	}
}
