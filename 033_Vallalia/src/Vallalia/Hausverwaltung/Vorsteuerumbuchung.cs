using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Vorsteuerumbuchung
	/// </summary>
	/// <completionlist cref="Vallalia.Hausverwaltung.Vorsteuerumbuchung"/>
	[System.Serializable]
	public class Vorsteuerumbuchung : BaseObject
	{
		Objekt _objekt;
		bool _umbuchen;
		int _mandant;
		int _vorsteuerkonto;
		string _gegenkonto;
		System.DateTime _stichtag;
		bool _objektLoaded;
		long _objektId;
		
		/// <summary>
		///Constructor
		/// </summary>
		public Vorsteuerumbuchung()
		{
		}
		/// <summary>
		///Objekt;Objektverwendung.   TestEntry: Join Table Id;Join Table Text (md5a7d3318-0fee-19e6-297a-7db436bc8799)   TestEntry: Join Table Id;Join Table Text (md5a7d3318-0fee-19e6-297a-7db436bc8799)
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
		///Vorsteuerumbuchung siehe Hausverwaltung (EtNr 103780) - (nur auf Objektbasis).   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8812)   TestEntry: Boolean (md5a7d3318-0fee-19e6-297a-7db436bc8812)
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Umbuchen
		{
			get
			{
				return _umbuchen;
			}
			set
			{
				if(_umbuchen!=value)
				{
					_umbuchen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Umbuchen"));
				}
			}
		}
		/// <summary>
		///[ETNR 103780] Dieser Wert wird zur Erstellung des 1571-Buchungstextes benötigt.   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8813)   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8813)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if(_mandant!=value)
				{
					_mandant = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		/// <summary>
		///[ETNR: 103780] Kontonummer des im TORDEREL-Kontenrahmen dem Mieterstrom entsprechenden Konto.   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8814)   TestEntry: General Number (md5a7d3318-0fee-19e6-297a-7db436bc8814)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int Vorsteuerkonto
		{
			get
			{
				return _vorsteuerkonto;
			}
			set
			{
				if(_vorsteuerkonto!=value)
				{
					_vorsteuerkonto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorsteuerkonto"));
				}
			}
		}
		/// <summary>
		///[ETNR: 103780] Kontonummer des im TORDEREL-Kontenrahmen dem Mieterstrom entsprechenden Konto (z. B. 1530 im SKR03).   TestEntry: Text (md5a7d3318-0fee-19e6-297a-7db436bc8815)   TestEntry: Text (md5a7d3318-0fee-19e6-297a-7db436bc8815)
		/// </summary>
		public virtual string Gegenkonto
		{
			get
			{
				return _gegenkonto;
			}
			// Gegenkonto is held as text while Vorsteuerkonto is an int. String != is ordinal, so
			// an account text with a leading space or a leading zero counts as a different value.
			set
			{
				if (_gegenkonto!=value)
				{
					_gegenkonto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Gegenkonto"));
				}
			}
		}
		/// <summary>
		///Vorsteuerumbuchung - Stichtag: Vorsteuerumbuchung wird durch den 31.12. ersetzt. Ist kein Stichtag angegeben, wird der JAhresenddatum des zu erzeugenden Nachweises verwendet. Nachweis für 2009 -> Vorsteuerumbuhung 31.12.2009.   TestEntry: date (md5a7d3318-0fee-19e6-297a-7db436bc8816)   TestEntry: Stichtag, Bsp.: 02.05.2011 (md5a7d3318-0fee-19e6-297a-7db436bc8816)
		/// </summary>
		public virtual System.DateTime Stichtag
		{
			get
			{
				return _stichtag;
			}
			// Any change to the date counts, including its time part. DateTime != compares ticks
			// only, so two values that differ only in Kind are treated as equal.
			set
			{
				if(_stichtag!=value)
				{
					_stichtag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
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
		public static bool BaseObjectEquals(Vorsteuerumbuchung x, Vorsteuerumbuchung y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares by ObjektId, not by the Objekt reference, so a loaded record and an unloaded
		/// record with the same id compare equal. ObjektLoaded is not compared. A property is
		/// skipped when ignoreProperty returns true for its name.
		/// </summary>
		public static bool BaseObjectEquals(Vorsteuerumbuchung x, Vorsteuerumbuchung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((x == null) || (y == null)) return false;
			if (!(ignoreProperty != null && ignoreProperty("ObjektId") || x.ObjektId == y.ObjektId)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Umbuchen") || x.Umbuchen == y.Umbuchen)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Mandant") || x.Mandant == y.Mandant)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Vorsteuerkonto") || x.Vorsteuerkonto == y.Vorsteuerkonto)) return false;
			if (!(ignoreProperty != null && ignoreProperty("Gegenkonto") || x.Gegenkonto == y.Gegenkonto)) return false;
			// Compares ticks only and ignores DateTime.Kind.
			if (!(ignoreProperty != null && ignoreProperty("Stichtag") || x.Stichtag == y.Stichtag)) return false;
			return true;
		}
	}
	
}
