namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Linq.Expressions;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using System.Security;
	using System.Runtime.Versioning;

	using Vallalia;
	using Vallalia.Framework;
	using Vallalia.Framework.ComponentModel;
	using Vallalia.Security.AccessControl;
	using Vallalia.Buisness;
	using Vallalia.Buisness.Handlers;
	using Vallalia.Security;
	using Vallalia.BusinessHandler;
	using Vallalia.ComponentModel;
	using Vallalia.ComponentModel.Editors;
	using Vallalia.Configuration;
	using Vallalia.DocumentParsing;
	using Vallalia.DocumentTypes;
	using Vallalia.Runtime.Serialization;
	using Vallalia.Query;
	using Vallalia.Security.Authorization;
	using Vallalia.Utilities;

	using DrariRia;
	using Vallalia.DatenAustausch.Export;

	using Vallalia.Dokumente;
	using Vallalia.Projekte;
	using Vallalia.Administration;
	using Vallalia.Interfaces;
		using Vallalia.TransactionMgmt.Query;
	
	/// <summary>
	/// Klasse des Typs: Fremdwaehrung
	/// </summary>
		[Serializable]
	public class Fremdwaehrung : BaseObject
	{
	#region Fields ==========================================
	/// <summary>
	/// Private-Feld für letzte bekannte Objektinstanz der Beziehungsseite Land
	/// </summary>
		private DrariRia.Land _land;

		/// <summary>
		/// Private-Feld als Indikator für einen erfolgten Ladevorgang
		/// </summary>
		private bool _landLoaded;
		
		/// <summary>
		/// Private-Feld für die Identität der Beziehungsseite Land
		/// </summary>
		private long _landId;
		
	#endregion Fields

	#region Constructor =====================================
		/// <summary>
		/// Konstruktor des OR-Mappers zum Erzeugen neuer Instanzen
		/// </summary>
		public Fremdwaehrung()
		{
		}

	#endregion Constructor

	#region direct Properties ===============================
	/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		[DefaultValue(null)]
		public virtual DrariRia.Land Land {
			get { return _land; }
			set
			{
				if((object)_land != (object)value)
				{
					// The field is set before LandId so that the id setter sees matching ids and
					// keeps the new object instead of clearing it.
					_land = value;
					Changed = true;

					// A null country stores id 0.
					LandId = value == null ? 0 : (long)value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("Land"));
				}
			}
		}
		/// <summary>
		/// Property zeigt an, ob die Beziehungsseite geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool LandLoaded {
			get { return _landLoaded; }
			set { _landLoaded = value; }
		}
		/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		public virtual long LandId
		{
			// A held Land takes precedence over the stored id.
			get	{ return  (Land == null ? _landId : Land.Id); }
			set	
			{ 
				// verhindere die unnötige Ausführung des Codes falls der Wert bereits gesetzt ist!
				if( _landId == value )
					return;

				_landId = value; 

				OnPropertyChanged("LandId");
				Changed = true;
				
				// A differing id drops the held Land. Clearing it runs the Land setter, which
				// resets the id to 0, so the new id is written and announced again.
				if(_land != null && _land.Id != value)
				{
					Land = null;
					LandLoaded = false;

					_landId = value; 
					OnPropertyChanged("LandId");
				}
			}
		}
		/// <summary>
		/// Indirekte Setzung der Fremdschlüsselbeziehung über Feldname
		/// </summary>
		protected internal void SetLand(DrariRia.Land value, bool raisePropertyChanged)
		{
			// Sets object and id without marking the instance changed or touching LandLoaded.
			_land = value; 
			if(value == null)
				_landId = 0;
			else
				_landId = value.Id;
			if(raisePropertyChanged)
				OnPropertyChanged("Land");
		}
		#endregion direct Properties
		

	#region public static Helper-Methods ====================
		/// <summary>
		/// Prüft Gleichheit von <see cref="Vallalia.Rechnungswesen.Fremdwaehrung" /> Instanzen.
		/// </summary>
		/// <remarks>
		/// Null Verweise auf Arrays und Felder mit Länge 0 werden als gleich angesehen
		/// </remarks>
		public static bool BaseObjectEquals(Vallalia.Rechnungswesen.Fremdwaehrung x, Vallalia.Rechnungswesen.Fremdwaehrung y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft Gleichheit von <see cref="Vallalia.Rechnungswesen.Fremdwaehrung" /> Instanzen.
		/// </summary>
		public static bool BaseObjectEquals(Vallalia.Rechnungswesen.Fremdwaehrung x, Vallalia.Rechnungswesen.Fremdwaehrung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Prüfung auf Referenzgleichheit
			if((object)x == (object)y)
				return true;
			
			// Prüfung auf logische Ungleichheit wenn Referenzen nicht gleich aber eine null ist
			if(x == null || y == null)
				return false;
					
			// Prüfung der enthaltenen Felder auf Wertegleichheit
			return (((ignoreProperty != null && ignoreProperty("LandId")) || x.LandId == y.LandId));
		}

		#endregion public static Helper-Methods
	}
}
