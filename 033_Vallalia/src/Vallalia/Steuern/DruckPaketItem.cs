/*
 * Stores one entry of a print package: a Steuerart, an Anlage text, a Bezeichnung, a check flag
 * and a link to a DruckPosition. The data setters change a field only when the new value differs,
 * then set the inherited Changed flag and raise PropertyChanged under the property's name. The
 * link is kept both as the object in _druckPosition and as a number in _druckPositionId. The two
 * setters keep them in step, so the id can stand in while the object is null. BaseObjectEquals
 * compares two items property by property and matches the link by id only.
 */
namespace Vallalia.Steuern
{
	#region Usings
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia.BusinessObjects;
	using Vallalia.ApplicationServices;
	#endregion
	
	[global::System.SerializableAttribute()]
	public class DruckPaketItem:BaseObject
	{
		
		private Vallalia.Steuerarten _steuerart;
		
		private String _anlage;
		
		private Vallalia.Steuern.DruckPosition _druckPosition;
		
		private String _bezeichnung;
		
		private bool _checkState;
		
		private bool _druckPositionLoaded;
		
		private long _druckPositionId;
		
		#region Public Properties
		
		/// <summary>
		/// Steuerart der Anlage
		/// </summary>
		public virtual Vallalia.Steuerarten Steuerart
		{
			get { return _steuerart; }
			set
			{
				#region Property Changed Handling
				if((_steuerart != value)) 
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Die Anlage
		/// </summary>
		public virtual String Anlage
		{
			get { return _anlage; }
			set
			{
				#region Property Changed Handling
				if((_anlage != value)) 
				{
					_anlage = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anlage"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Referenz zur Druckposition
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Vallalia.Steuern.DruckPosition DruckPosition
		{
			get { return _druckPosition; }
			set
			{
				#region Property Changed Handling
				// Casting to object makes this a reference check, so a different instance with the
				// same Id still counts as a change.
				if(((object)_druckPosition != (object)value)) 
				{
					_druckPosition = value;
					Changed = true;
					// This runs after _druckPosition already holds the new object, so the
					// DruckPositionId setter finds matching ids and keeps the link; for an object
					// with Id 5 it only stores 5 and raises its event.
					DruckPositionId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("DruckPosition"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Anlagenbezeichnung
		/// </summary>
		public virtual String Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				#region Property Changed Handling
				if((_bezeichnung != value)) 
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Status des Check-Box
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool CheckState
		{
			get { return _checkState; }
			set
			{
				#region Property Changed Handling
				if((_checkState != value)) 
				{
					_checkState = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CheckState"));
				}
				#endregion
			}
		}
		
		#region Lazy-Loading Support
		[BrowsableAttribute(false)]
		public bool DruckPositionLoaded 
		{
			get { return _druckPositionLoaded; }
			set { _druckPositionLoaded = value; }
		}
		
		public virtual long DruckPositionId 
		{
			// A linked object wins over the stored number: with no object and _druckPositionId 12
			// this returns 12, and with a linked object of Id 4 it returns 4.
			get { return DruckPosition?.Id ?? _druckPositionId; }
			set 
			{
				if(_druckPositionId != value) 
				{
					_druckPositionId = value;
					OnPropertyChanged("DruckPositionId");
					Changed = true;
					// A new id that disagrees with the linked object drops the link. Setting
					// DruckPosition to null re-enters this setter with 0, so _druckPositionId must
					// be written again afterwards; for a new id of 7 the field goes 7, then 0,
					// then 7.
					if(_druckPosition != null && _druckPosition.Id != value) 
					{
						DruckPosition = null;
						_druckPositionLoaded = false;
						_druckPositionId = value;
						OnPropertyChanged("DruckPositionId");
					}
				}
			}
		}
		/// <summary>
		/// Sets object and id together without setting Changed, without a DruckPositionId event and
		/// without touching DruckPositionLoaded; only the DruckPosition event is optional.
		/// </summary>
		protected internal void SetDruckPosition(Vallalia.Steuern.DruckPosition value, bool raisePropertyChanged) 
		{
			_druckPosition = value;
			if(value == null) 
			{
				_druckPositionId = 0;
			}
			else 
			{
				_druckPositionId = value.Id;
			}
			if(raisePropertyChanged) 
			{
				OnPropertyChanged("DruckPosition");
			}
		}
		#endregion
		#endregion

		public static bool BaseObjectEquals(DruckPaketItem x, DruckPaketItem y)
		{
			return BaseObjectEquals(x,y, true);
		}
		

		public static bool BaseObjectEquals(DruckPaketItem x, DruckPaketItem y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if((object)x == (object)y)
			{
				return true;
			}
			if(x == null || y == null)
			{
				return false;
			}

			// Because && binds tighter than ||, each clause passes if the predicate names the
			// property or the values match. An item holding only id 3 equals one with a loaded
			// DruckPosition of Id 3, and checking stops at the first failing clause.
			if(     (ignoreProperty != null && ignoreProperty("Steuerart") || x.Steuerart == y.Steuerart)

					&&     (ignoreProperty != null && ignoreProperty("Anlage") || x.Anlage == y.Anlage)

					&&     (ignoreProperty != null && ignoreProperty("DruckPositionId") || x.DruckPositionId == y.DruckPositionId)

					&&     (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)

					&&     (ignoreProperty != null && ignoreProperty("CheckState") || x.CheckState == y.CheckState)
					)
				return true;
			return false;
		}
	} // END class
} // EndNamespace
