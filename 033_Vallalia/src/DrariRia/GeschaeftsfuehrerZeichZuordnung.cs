using System;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Business object GeschaeftsfuehrerZeichZuordnung of type BaseObject.
	/// </summary>
	[Serializable]
	public class GeschaeftsfuehrerZeichZuordnung : BaseObject
	{
		
		private DrariRia.GeschaeftsfuehrerBase _geschaeftsfuehrer;
		/// <summary>
		/// The second side of the link has the same type as the first. Nothing here prevents both
		/// sides from referring to the same director.
		/// </summary>
		private DrariRia.GeschaeftsfuehrerBase _geschaeftsfuehrerZuord;

		// loading IDs
		private bool _geschaeftsfuehrerLoaded;
		private long _geschaeftsfuehrerId;
		private bool _geschaeftsfuehrerZuordLoaded;
		private long _geschaeftsfuehrerZuordId;


		public GeschaeftsfuehrerZeichZuordnung()
		{
		}



		
		/// <summary>
		/// Gets or sets the Geschaeftsfuehrer attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.GeschaeftsfuehrerBase Geschaeftsfuehrer 
		{ 
			get { return _geschaeftsfuehrer; } 
			set 
			{ 
				if (! object.ReferenceEquals(_geschaeftsfuehrer, value))
				{
					_geschaeftsfuehrer = value; 
					Changed = true;
					// 0 marks an absent director. Assigning goes through GeschaeftsfuehrerId,
					// which keeps the id cache aligned.
					GeschaeftsfuehrerId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Geschaeftsfuehrer"));
				}
			}
		}



		/// <summary>
		/// Gets or sets the GeschaeftsfuehrerZuord attribute value.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.GeschaeftsfuehrerBase GeschaeftsfuehrerZuord 
		{ 
			get { return _geschaeftsfuehrerZuord; } 
			set 
			{ 
				if (! object.ReferenceEquals(_geschaeftsfuehrerZuord, value))
				{
					_geschaeftsfuehrerZuord = value; 
					Changed = true;
					// Same handling as Geschaeftsfuehrer: clearing the reference stores 0,
					// otherwise the referenced object's id is stored.
					GeschaeftsfuehrerZuordId = value != null ? value.Id : 0; 
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GeschaeftsfuehrerZuord"));
				}
			}
		}

		#region Management properties

		[System.ComponentModel.Browsable(false)]
		public bool GeschaeftsfuehrerLoaded
		{
			get { return _geschaeftsfuehrerLoaded; }
			set { _geschaeftsfuehrerLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the Geschaeftsfuehrer id.
		/// </summary>
		/// <value>The Geschaeftsfuehrer id.</value>
		public virtual long GeschaeftsfuehrerId
		{
			// Prefers the loaded object's current Id over the cached value.
			get { return Geschaeftsfuehrer != null ? Geschaeftsfuehrer.Id : _geschaeftsfuehrerId; }
			set
			{
				if (_geschaeftsfuehrerId != value)
				{
					_geschaeftsfuehrerId = value;
					OnPropertyChanged("GeschaeftsfuehrerId");
					Changed = true;
					// An id that contradicts the loaded object unloads it. The nested setter call
					// zeroes the cache, so the value is written back and the event is raised a
					// second time.
					if (_geschaeftsfuehrer != null && _geschaeftsfuehrer.Id != value)
					{
						Geschaeftsfuehrer = null;
						_geschaeftsfuehrerLoaded = false;
						_geschaeftsfuehrerId = value;
						OnPropertyChanged("GeschaeftsfuehrerId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the Geschaeftsfuehrer object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The Geschaeftsfuehrer object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetGeschaeftsfuehrer(GeschaeftsfuehrerBase value, bool raisePropertyChanged)
		{
			_geschaeftsfuehrer = value;
			if (value == null)
			{
				_geschaeftsfuehrerId = 0;
			}
			else
			{
				_geschaeftsfuehrerId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Geschaeftsfuehrer");
		}
		

		[System.ComponentModel.Browsable(false)]
		public bool GeschaeftsfuehrerZuordLoaded
		{
			get { return _geschaeftsfuehrerZuordLoaded; }
			set { _geschaeftsfuehrerZuordLoaded = value; }
		}
		
		/// <summary>
		/// Gets or sets the GeschaeftsfuehrerZuord id.
		/// </summary>
		/// <value>The GeschaeftsfuehrerZuord id.</value>
		public virtual long GeschaeftsfuehrerZuordId
		{
			// Returns the loaded object's Id when one is present, otherwise the cached id.
			get { return GeschaeftsfuehrerZuord != null ? GeschaeftsfuehrerZuord.Id : _geschaeftsfuehrerZuordId; }
			set
			{
				if (_geschaeftsfuehrerZuordId != value)
				{
					_geschaeftsfuehrerZuordId = value;
					OnPropertyChanged("GeschaeftsfuehrerZuordId");
					Changed = true;
					// Same unload-and-restore sequence as GeschaeftsfuehrerId: the null assignment
					// clears the cache, and it is then set back.
					if (_geschaeftsfuehrerZuord != null && _geschaeftsfuehrerZuord.Id != value)
					{
						GeschaeftsfuehrerZuord = null;
						_geschaeftsfuehrerZuordLoaded = false;
						_geschaeftsfuehrerZuordId = value;
						OnPropertyChanged("GeschaeftsfuehrerZuordId");
					}
				}
			}
		}

		/// <summary>
		/// Used by lists to set the GeschaeftsfuehrerZuord object without setting Changed.
		/// PropertyChanged is raised only if requested.
		/// </summary>
		/// <param name="value">The GeschaeftsfuehrerZuord object.</param>
		/// <param name="raisePropertyChanged">Whether PropertyChanged is raised.</param>
		protected internal void SetGeschaeftsfuehrerZuord(GeschaeftsfuehrerBase value, bool raisePropertyChanged)
		{
			// Bypasses Changed so that filling from lists leaves the link unmodified.
			_geschaeftsfuehrerZuord = value;
			if (value == null)
			{
				_geschaeftsfuehrerZuordId = 0;
			}
			else
			{
				_geschaeftsfuehrerZuordId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("GeschaeftsfuehrerZuord");
		}
		#endregion

		#region Object comparison method

		/// <summary>
		/// Compares two objects, treating null and empty arrays as equal and ignoring no property.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerZeichZuordnung x, GeschaeftsfuehrerZeichZuordnung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Performs a field-by-field comparison of the properties of two objects.
		/// Key properties are not compared.
		/// </summary>
		/// <param name="x">First object. May be null.</param>
		/// <param name="y">Second object. May be null.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> [treat null and empty array as equal].</param>
		/// <param name="ignoreProperty">Predicate that returns true if the current property should be ignored. May be null.</param>
		/// <returns>Boolean value that states whether or not the properties of the two objects are equal</returns>
		public static bool BaseObjectEquals(GeschaeftsfuehrerZeichZuordnung x, GeschaeftsfuehrerZeichZuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// The comparison is directional: a link A→B is not equal to B→A.
			if ((ignoreProperty != null && ignoreProperty("GeschaeftsfuehrerId")) || x.GeschaeftsfuehrerId == y.GeschaeftsfuehrerId)
			{
				if ((ignoreProperty != null && ignoreProperty("GeschaeftsfuehrerZuordId")) || x.GeschaeftsfuehrerZuordId == y.GeschaeftsfuehrerZuordId)
				{
					return true;
				}
			}
			return false;
		}
		
		#endregion
	

	}

}
