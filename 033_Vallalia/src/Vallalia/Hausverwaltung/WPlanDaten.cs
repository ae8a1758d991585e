using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	///Settings for an object regarding whether it's new calculation is to take place in selected months, its calcualtions are put temporarily in a new row in the table WPlan_Til.
	/// </summary>
	/// <completionlist cref="Vallalia.Hausverwaltung.WPlanDaten"/>
	[System.Serializable]
	public class WPlanDaten : BaseObject
	{
		Objekt _objekt;
		System.DateTime _datumPer;
		bool _neufestsetzung;
		bool _objektLoaded;
		long _objektId;
		
		/// <summary>
		///Constructor
		/// </summary>
		public WPlanDaten()
		{
		}
		/// <summary>
		///Object.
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
		///Temporary value, used year or date is empty string.   TestEntry: date (md5a7d3318-0fee-19e6-297a-7db436bc8863)
		/// </summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime DatumPer
		{
			get
			{
				return _datumPer;
			}
			set
			{
				// The display format shows only the day, but the stored time part still counts as
				// a change here.
				if(_datumPer!=value)
				{
					_datumPer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumPer"));
				}
			}
		}
		/// <summary>
		///If true, then do the distribution anew, otherwise use old values in table Weg.   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8864)   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8864)
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Neufestsetzung
		{
			get
			{
				return _neufestsetzung;
			}
			set
			{
				if(_neufestsetzung!=value)
				{
					_neufestsetzung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Neufestsetzung"));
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
		public static bool BaseObjectEquals(WPlanDaten x, WPlanDaten y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares by ObjektId, not by the Objekt reference, so a loaded record and an unloaded
		/// record with the same id compare equal. ObjektLoaded is not compared. A property is
		/// skipped when ignoreProperty returns true for its name.
		/// </summary>
		public static bool BaseObjectEquals(WPlanDaten x, WPlanDaten y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			if (!(ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId)) return false;
			// Compares full ticks, including the time of day, even though only the date is
			// displayed.
			if (!(ignoreProperty != null && ignoreProperty("DatumPer") || x.DatumPer == y.DatumPer)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Neufestsetzung") || x.Neufestsetzung == y.Neufestsetzung)) return false;
			return true;
		}
	}
	
}
