using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia.Kanzlei
{
	// This object represents the properties and methods of a Arbeitsblatt.
	[Serializable()]
	public class Arbeitsblatt : BaseObject
	{
		#region Member Variables
		private Guid _arbeitsblattGuid;
		private Byte[] _arbeitsblattDaten;
		private Guid _prozessGuid;
		private Guid _positionGuid;
		
		#endregion
		#region Public Properties
		#region Properties of Referred Objects

    	#endregion
		#region Properties of referenced Objects
    	#endregion
		#region Properties of referring Objects
    	#endregion
		#region Properties of this Object
		
		/// <summary>
		/// Value of database column ARBEITSBLATT_GUID
		/// </summary>
		public virtual Guid ArbeitsblattGuid
		{
			get
			{
			    return _arbeitsblattGuid;
			}
			set 
			{
				if (!Equals(_arbeitsblattGuid, value))
				{
					_arbeitsblattGuid = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArbeitsblattGuid"));
				}
			}
		}

		
		/// <summary>
		/// Value of database column ARBEITSBLATT_DATEN
		/// </summary>
		public virtual Byte[] ArbeitsblattDaten
		{
			get
			{
			    return _arbeitsblattDaten;
			}
			set 
			{
				// Object.Equals on arrays compares references, so assigning a different array with
				// the same bytes still sets Changed and raises the event.
				if (!Equals(_arbeitsblattDaten, value))
				{
					_arbeitsblattDaten = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArbeitsblattDaten"));
				}
			}
		}

		
		/// <summary>
		/// Value of database column PROZESS_GUID
		/// </summary>
		public virtual Guid ProzessGuid
		{
			get
			{
			    return _prozessGuid;
			}
			set 
			{
				if (!Equals(_prozessGuid, value))
				{
					_prozessGuid = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
				}
			}
		}

		
		/// <summary>
		/// Value of database column POSITION_GUID
		/// </summary>
		public virtual Guid PositionGuid
		{
			get
			{
			    return _positionGuid;
			}
			set 
			{
				if (!Equals(_positionGuid, value))
				{
					_positionGuid = value;
					
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
				}
			}
		}    	
		#endregion
		#region Referred Object Member Variables
    	#endregion
		#region Referring Object Member Variables
    	#endregion  
		#endregion
		#region Constructor
		public Arbeitsblatt()
		{
		}
		#endregion
		
		#region BaseObjectEquals
		/// <summary>
		/// Determines if two Arbeitsblatt represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The Arbeitsblatt to compare to y.</param>
		/// <param name="y">The Arbeitsblatt to compare to x.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(Arbeitsblatt x, Arbeitsblatt y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Determines if two Arbeitsblatt represent the same information using all attributes (except timestamp).
		/// </summary>
		/// <param name="x">The Arbeitsblatt to compare to y.</param>
		/// <param name="y">The Arbeitsblatt to compare to x.</param>
		/// <param name="ignoreProperty">If specified, this function is called for each property comparison.
		/// If it returns true for a specific property name, e. g. "Nachname", this property is not taken into account.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Two arrays (byte[]) are considered equal when both have no data or are null.</param>
		/// <returns>True if x and y represent the same information (except timestamp).</returns>
		public static bool BaseObjectEquals(Arbeitsblatt x, Arbeitsblatt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
			
			// Every field takes part unless ignoreProperty returns true for its name. Guids are
			// compared by value.
			if(
              	(ignoreProperty != null && ignoreProperty("ArbeitsblattGuid") || x.ArbeitsblattGuid == y.ArbeitsblattGuid) && 
              	(ignoreProperty != null && ignoreProperty("ArbeitsblattDaten") || Vallalia.Common.ArrayHelper.Equals(x.ArbeitsblattDaten, y.ArbeitsblattDaten, treatNullAndEmptyArrayAsEqual)) && 
              	(ignoreProperty != null && ignoreProperty("ProzessGuid") || x.ProzessGuid == y.ProzessGuid) && 
              	(ignoreProperty != null && ignoreProperty("PositionGuid") || x.PositionGuid == y.PositionGuid)
			)
			{
				return true;
			}
			
			return false;
		}
		#endregion

	}
}
