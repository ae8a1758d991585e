using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	///One-time remarks for Position.
	/// </summary>
	/// <completionlist cref="Vallalia.Hausverwaltung.Positionsbemerkung"/>
	[System.Serializable]
	public class Positionsbemerkung : BaseObject
	{
		Objekt _objekt;
		System.Guid _position;
		string _beschreibung;
		bool _objektLoaded;
		long _objektId;
		
		/// <summary>
		///Constructor
		/// </summary>
		public Positionsbemerkung()
		{
		}
		/// <summary>
		///Reference of the corresponding - object.   TestEntry: objId;objName (md5a7d3318-0fee-19e6-297a-7db436bc8734)   TestEntry: objId;objName (md5a7d3318-0fee-19e6-297a-7db436bc8734)
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Objekt Objekt
		{
			get
			{
				return _objekt;
			}
			set
			{
				
				// _objekt is assigned before ObjektId. When the ObjektId setter then runs, it sees
				// a matching Id and does not clear the reference that was just set.
				if(!object.ReferenceEquals(_objekt, value))
				{
					_objekt = value;
					Changed=true;
					ObjektId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Objekt"));
				}
			}
		}
		/// <summary>
		///Position Guid.   TestEntry: Guid (md5a7d3318-0fee-19e6-297a-7db436bc8735)   TestEntry: Guid (md5a7d3318-0fee-19e6-297a-7db436bc8735)
		/// </summary>
		public virtual System.Guid Position
		{
			get
			{
				return _position;
			}
			set
			{
				if(_position!=value)
				{
					_position = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}
			}
		}
		/// <summary>
		///Content of the remark.   TestEntry: Content of a remark (md5a7d3318-0fee-19e6-297a-7db436bc8736)   TestEntry: Content of the remark for an object. (md5a7d3318-0fee-19e6-297a-7db436bc8736)
		/// </summary>
		public virtual string Beschreibung
		{
			get
			{
				return _beschreibung;
			}
			set
			{
				if (_beschreibung!=value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}
		/// <summary>
		/// Returns true if Objekt has been loaded already, otherwise false.
		/// </summary>
		[Browsable(false)]
		public	bool ObjektLoaded
		{
			get
			{
				return _objektLoaded;
			}
			// Setting this does not mark the record as Changed and raises no notification.
			set
			{
				_objektLoaded = value;
			}
		}
		/// <summary>
		/// Gets or set the foreign object id.
		/// </summary>
		public virtual long ObjektId
		{
			get
			{ 
				// A loaded Objekt takes precedence over the stored id, so changing Objekt.Id
				// afterwards shows up here.
				return Objekt == null ? _objektId : Objekt.Id;
			}
			set
			{
				if (_objektId != value)
				{
					_objektId=value;
					OnPropertyChanged("ObjektId");
					Changed = true;
				
					// Clearing Objekt runs its setter, which writes ObjektId = 0 through this
					// setter. That is why the new id is stored again below.
					if (_objekt != null && _objekt.Id != value) 
					{
						Objekt = null;
						_objektLoaded=false;
						// we need to keep the new value anyways even though Objekt is not yet loaded
						_objektId=value;
						OnPropertyChanged("ObjektId");
					}
				}
				
			}
		} 
		/// <summary>
		/// Attaches the Objekt without setting Changed, so a loader can fill the reference without
		/// marking the record as edited. It also leaves ObjektLoaded alone, and it raises only
		/// "Objekt", never "ObjektId".
		/// </summary>
		protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
		{
			_objekt=value;
			if (value == null) _objektId=0;
			else _objektId = value.Id;
			
			if (raisePropertyChanged)
				OnPropertyChanged("Objekt");
		}
		public static bool BaseObjectEquals(Positionsbemerkung x, Positionsbemerkung y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares by ObjektId, not by the Objekt reference, so a loaded record and an unloaded
		/// record with the same id compare equal. ObjektLoaded is not compared. A property is
		/// skipped when ignoreProperty returns true for its name.
		/// </summary>
		public static bool BaseObjectEquals(Positionsbemerkung x, Positionsbemerkung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			if (!(ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Position") || x.Position == y.Position)) return false;
			// String == is ordinal, and null differs from an empty remark.
			if (!(ignoreProperty != null && ignoreProperty("Beschreibung") || x.Beschreibung == y.Beschreibung)) return false;
			return true;
		}
	}
	
}
