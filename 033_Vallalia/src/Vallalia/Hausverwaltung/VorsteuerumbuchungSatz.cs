using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	///Vorsteuerumbuchung.
	/// </summary>
	/// <completionlist cref="Vallalia.Hausverwaltung.VorsteuerumbuchungSatz"/>
	[System.Serializable]
	public class VorsteuerumbuchungSatz : BaseObject
	{
		Objekt _objekt;
		int _kostenstelle;
		decimal _satz;
		bool _auto;
		bool _objektLoaded;
		long _objektId;
		
		/// <summary>
		///Constructor
		/// </summary>
		public VorsteuerumbuchungSatz()
		{
		}
		/// <summary>
		///Objekt;Objektverwendung.   TestEntry: Join Table Id;Join Table Text (md5a7d3318-0fee-19e6-297a-7db436bc8846)   TestEntry: Join Table Id;Join Table Text (md5a7d3318-0fee-19e6-297a-7db436bc8846)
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
		///[ETNR: 103780] Die Kostenstelle wird bei der Erzeugung des 1571-Buchungstextes benötigt.   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8847)   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8847)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Kostenstelle
		{
			get
			{
				return _kostenstelle;
			}
			set
			{
				if(_kostenstelle!=value)
				{
					_kostenstelle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}
		/// <summary>
		///[ETNR: 103780] Vorsteuersatz in Promille z. B 190,00%o.   TestEntry: 4-digit Zahl (md5a7d3318-0fee-19e6-297a-7db436bc8848)   TestEntry: 4-digit Zahl (md5a7d3318-0fee-19e6-297a-7db436bc8848)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Satz
		{
			get
			{
				return _satz;
			}
			set
			{
				// Decimal comparison ignores scale. For example, 190.00 and 190 are equal, so
				// reassigning the same rate with different precision neither sets Changed nor
				// raises a notification.
				if(_satz!=value)
				{
					_satz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Satz"));
				}
			}
		}
		/// <summary>
		///Kann eigentlich nicht verändert werden, da true wenn betreffende Solmerex vom neuen Belegungsmodell betroffen, false wenn nicht. Daten aus Belegung bekannt.   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8849)   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8849)
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Auto
		{
			get
			{
				return _auto;
			}
			set
			{
				if(_auto!=value)
				{
					_auto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auto"));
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
		public static bool BaseObjectEquals(VorsteuerumbuchungSatz x, VorsteuerumbuchungSatz y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares by ObjektId, not by the Objekt reference, so a loaded record and an unloaded
		/// record with the same id compare equal. ObjektLoaded is not compared. A property is
		/// skipped when ignoreProperty returns true for its name.
		/// </summary>
		public static bool BaseObjectEquals(VorsteuerumbuchungSatz x, VorsteuerumbuchungSatz y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			if (!(ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Kostenstelle") || x.Kostenstelle == y.Kostenstelle)) return false;
			// Decimal equality is by value, so 190.00 equals 190.
			if (!(ignoreProperty != null && ignoreProperty("Satz") || x.Satz == y.Satz)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Auto") || x.Auto == y.Auto)) return false;
			return true;
		}
	}
	
}
