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
	/// Klasse des Typs: DavonPosSachkontoZuordnung
	/// </summary>
		[Serializable]
	public class DavonPosSachkontoZuordnung : BaseObject
	{
	#region Fields ==========================================
	/// <summary>
	/// Private-Feld für letzte bekannte Objektinstanz der Beziehungsseite DavonPosition
	/// </summary>
		private DavonPositionen _davonPosition;

		/// <summary>
		/// Private-Feld für letzte bekannte Objektinstanz der Beziehungsseite Sachkontodaten
		/// </summary>
		private Sachkontodaten _sachkontodaten;

		/// <summary>
		/// Private-Feld als Indikator für einen erfolgten Ladevorgang
		/// </summary>
		private bool _davonPositionLoaded;
		
		/// <summary>
		/// Private-Feld für die Identität der Beziehungsseite DavonPosition
		/// </summary>
		private long _davonPositionId;
		
		/// <summary>
		/// Private-Feld als Indikator für einen erfolgten Ladevorgang
		/// </summary>
		private bool _sachkontodatenLoaded;
		
		/// <summary>
		/// Private-Feld für die Identität der Beziehungsseite Sachkontodaten
		/// </summary>
		private long _sachkontodatenId;
		
	#endregion Fields

	#region Constructor =====================================
		/// <summary>
		/// Konstruktor des OR-Mappers zum Erzeugen neuer Instanzen
		/// </summary>
		public DavonPosSachkontoZuordnung()
		{
		}

	#endregion Constructor

	#region direct Properties ===============================
	/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual DavonPositionen DavonPosition {
			// Returns only the cached object; it does not load it from the id, so it can be null
			// while DavonPositionId is nonzero.
			get { return _davonPosition; }
			set
			{
				if((object)_davonPosition != (object)value)
				{
					// The field must be assigned before DavonPositionId is set below; otherwise
					// that setter would still see the old object with a different id and reset
					// this reference to null.
					_davonPosition = value;
					Changed = true;

					// A null value stores id 0. With the new object already in the field, the id
					// setter finds matching ids and does not call back into this setter.
					DavonPositionId = value == null ? 0 : (long)value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("DavonPosition"));
				}
			}
		}
		/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual Sachkontodaten Sachkontodaten {
			get { return _sachkontodaten; }
			set
			{
				// Compares references only, so assigning another instance with the same Id still
				// marks the instance changed and raises the events.
				if((object)_sachkontodaten != (object)value)
				{
					_sachkontodaten = value;
					Changed = true;

					SachkontodatenId = value == null ? 0 : (long)value.Id;

					OnPropertyChanged(new PropertyChangedEventArgs("Sachkontodaten"));
				}
			}
		}
		/// <summary>
		/// Property zeigt an, ob die Beziehungsseite geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool DavonPositionLoaded {
			get { return _davonPositionLoaded; }
			set { _davonPositionLoaded = value; }
		}
		/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		public virtual long DavonPositionId
		{
			// A held object wins over the stored id, so the id stays correct if the object's Id
			// changes after it was assigned.
			get	{ return  (DavonPosition == null ? _davonPositionId : DavonPosition.Id); }
			set	
			{ 
				// verhindere die unnötige Ausführung des Codes falls der Wert bereits gesetzt ist!
				if( _davonPositionId == value )
					return;

				_davonPositionId = value; 

				OnPropertyChanged("DavonPositionId");
				Changed = true;
				
				// An id that differs from the held object drops the object. Assigning null runs
				// the DavonPosition setter, which writes id 0, so the new id is written again and
				// announced again afterwards. Example: object with Id 5, set 7, then the null
				// assignment gives 0, then 7 is restored.
				if(_davonPosition != null && _davonPosition.Id != value)
				{
					DavonPosition = null;
					DavonPositionLoaded = false;

					_davonPositionId = value; 
					OnPropertyChanged("DavonPositionId");
				}
			}
		}
		/// <summary>
		/// Indirekte Setzung der Fremdschlüsselbeziehung über Feldname
		/// </summary>
		protected internal void SetDavonPosition(DavonPositionen value, bool raisePropertyChanged)
		{
			// Sets the object and id without marking the instance as changed and without touching
			// DavonPositionLoaded, unlike the public setter.
			_davonPosition = value; 
			if(value == null)
				_davonPositionId = 0;
			else
				_davonPositionId = value.Id;
			if(raisePropertyChanged)
				OnPropertyChanged("DavonPosition");
		}
		/// <summary>
		/// Property zeigt an, ob die Beziehungsseite geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool SachkontodatenLoaded {
			get { return _sachkontodatenLoaded; }
			set { _sachkontodatenLoaded = value; }
		}
		/// <summary>
		/// Property für direkte Zugriffe auf Felder dieses Objekts
		/// </summary>
		public virtual long SachkontodatenId
		{
			get	{ return  (Sachkontodaten == null ? _sachkontodatenId : Sachkontodaten.Id); }
			set	
			{ 
				// verhindere die unnötige Ausführung des Codes falls der Wert bereits gesetzt ist!
				if( _sachkontodatenId == value )
					return;

				_sachkontodatenId = value; 

				OnPropertyChanged("SachkontodatenId");
				Changed = true;
				
				// Same rule as DavonPositionId: a differing id drops the held object, and the id
				// is written again because clearing the object resets it to 0.
				if(_sachkontodaten != null && _sachkontodaten.Id != value)
				{
					Sachkontodaten = null;
					SachkontodatenLoaded = false;

					_sachkontodatenId = value; 
					OnPropertyChanged("SachkontodatenId");
				}
			}
		}
		/// <summary>
		/// Indirekte Setzung der Fremdschlüsselbeziehung über Feldname
		/// </summary>
		protected internal void SetSachkontodaten(Sachkontodaten value, bool raisePropertyChanged)
		{
			// Bypasses Changed and the loaded flag; change notification is sent only on request.
			_sachkontodaten = value; 
			if(value == null)
				_sachkontodatenId = 0;
			else
				_sachkontodatenId = value.Id;
			if(raisePropertyChanged)
				OnPropertyChanged("Sachkontodaten");
		}
		#endregion direct Properties
		

	#region public static Helper-Methods ====================
		/// <summary>
		/// Prüft Gleichheit von <see cref="Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung" /> Instanzen.
		/// </summary>
		/// <remarks>
		/// Null Verweise auf Arrays und Felder mit Länge 0 werden als gleich angesehen
		/// </remarks>
		public static bool BaseObjectEquals(Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung x, Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Prüft Gleichheit von <see cref="Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung" /> Instanzen.
		/// </summary>
		public static bool BaseObjectEquals(Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung x, Vallalia.Rechnungswesen.DavonPosSachkontoZuordnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Prüfung auf Referenzgleichheit
			if((object)x == (object)y)
				return true;
			
			// Prüfung auf logische Ungleichheit wenn Referenzen nicht gleich aber eine null ist
			if(x == null || y == null)
				return false;
					
			// Prüfung der enthaltenen Felder auf Wertegleichheit
			return (((ignoreProperty != null && ignoreProperty("DavonPositionId")) || x.DavonPositionId == y.DavonPositionId) &&
				((ignoreProperty != null && ignoreProperty("SachkontodatenId")) || x.SachkontodatenId == y.SachkontodatenId));
		}

		#endregion public static Helper-Methods
	}
}
