/*
 * Holds seven values for one record on top of Vallalia.BaseObject: three Guid, two Int16 and two
 * Int32 properties, all marked Required(true). Each setter writes only a differing value, then
 * sets Changed and raises PropertyChanged with the property's name. BaseObjectEquals walks the
 * seven properties in declaration order and returns false at the first difference that
 * ignoreProperty does not excuse.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.Xml.Serialization;
	
	/// <summary>
	/// Defines properties of the 'STEUERN_Position_Zuordnung' business object.<br></br>
	/// </summary>
	[Serializable]
	public class SteuernPositionZuordnung : Vallalia.BaseObject
	{
	
		#region Fields
	
			/// <summary>
			/// The Guid fields start as Guid.Empty and the numeric ones as 0; none of the setters
			/// rejects these defaults.
			/// </summary>
			private System.Guid _prozessGuid;
			private System.Guid _hostPositionGuid;
			/// <summary>
			/// Int16 limits SteuerJahr and SteuerArt to -32768..32767, so an int value must be cast
			/// before assignment. An unchecked cast of 40000 wraps to -25536.
			/// </summary>
			private System.Int16 _steuerJahr;
			private System.Int16 _steuerArt;
			private System.Int32 _steuerMaskId;
			private System.Int32 _posIndex;
			private System.Guid _steuerPositionGuid;
		#endregion
		
		#region Construction and Initializing methods
		
		/// <summary>
        /// Initializes a new instance of the <see cref="SteuernPositionZuordnung"/> class.
        /// </summary>
        public SteuernPositionZuordnung()
        {
        }

		#endregion
		
		#region Public Properties
		
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.Guid ProzessGuid
		{
			get { return _prozessGuid; }
			set
			{
				// Only a real change sets Changed and raises the event; assigning the current Guid
				// again does nothing.
				if (_prozessGuid != value)
				{
					_prozessGuid = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzessGuid"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.Guid HostPositionGuid
		{
			get { return _hostPositionGuid; }
			set
			{
				if (_hostPositionGuid != value)
				{
					_hostPositionGuid = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HostPositionGuid"));
				}
			}
		}
	
		/// <summary>
		/// DisplayFormat("0.") is attached to the whole-number properties; the setter itself
		/// applies no formatting or rounding.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int16 SteuerJahr
		{
			get { return _steuerJahr; }
			set
			{
				if (_steuerJahr != value)
				{
					_steuerJahr = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuerJahr"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int16 SteuerArt
		{
			get { return _steuerArt; }
			set
			{
				if (_steuerArt != value)
				{
					_steuerArt = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuerArt"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 SteuerMaskId
		{
			get { return _steuerMaskId; }
			set
			{
				if (_steuerMaskId != value)
				{
					_steuerMaskId = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuerMaskId"));
				}
			}
		}
	
		/// <summary>
		/// No range check is made, so negative values are stored as given.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual System.Int32 PosIndex
		{
			get { return _posIndex; }
			set
			{
				if (_posIndex != value)
				{
					_posIndex = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PosIndex"));
				}
			}
		}
	
		[Vallalia.ComponentModel.Required(true)]
        public virtual System.Guid SteuerPositionGuid
		{
			get { return _steuerPositionGuid; }
			set
			{
				if (_steuerPositionGuid != value)
				{
					_steuerPositionGuid = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SteuerPositionGuid"));
				}
			}
		}
		#endregion
		
		#region Public (static) helper methods
		
		
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(SteuernPositionZuordnung x, SteuernPositionZuordnung y)
		{
			// Delegates with treatNullAndEmptyArrayAsEqual set to true; with no array properties,
			// the flag has no effect here.
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares ALL PROPERTIES of 2 objects.<br></br>
		/// First, Both vars are null or are -equal to each other-<br></br>
		/// Then, if both are not null: Compare properties.<br></br>
		/// </summary>
		public static bool BaseObjectEquals(SteuernPositionZuordnung x, SteuernPositionZuordnung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same reference, including two nulls, is equal; exactly one null is unequal.
			if (Object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			
			// The predicate is called for a property name only while the earlier properties have
			// matched. For example, if ProzessGuid differs and is not ignored, the method returns
			// false without ever calling ignoreProperty for the other six names.
			if (((ignoreProperty != null) && ignoreProperty("ProzessGuid")) || (x.ProzessGuid == y.ProzessGuid))
						if (((ignoreProperty != null) && ignoreProperty("HostPositionGuid")) || (x.HostPositionGuid == y.HostPositionGuid))
							if (((ignoreProperty != null) && ignoreProperty("SteuerJahr")) || (x.SteuerJahr == y.SteuerJahr))
								if (((ignoreProperty != null) && ignoreProperty("SteuerArt")) || (x.SteuerArt == y.SteuerArt))
									if (((ignoreProperty != null) && ignoreProperty("SteuerMaskId")) || (x.SteuerMaskId == y.SteuerMaskId))
										if (((ignoreProperty != null) && ignoreProperty("PosIndex")) || (x.PosIndex == y.PosIndex))
											if (((ignoreProperty != null) && ignoreProperty("SteuerPositionGuid")) || (x.SteuerPositionGuid == y.SteuerPositionGuid))
											{}
											else
												return false;
										else
											return false;
									else
										return false;
								else
									return false;
							else
								return false;
						else
							return false;
			else
				return false;
			// Reached only when all seven properties matched or were ignored.
			return true;
		}
		#endregion
	}
}
