using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;
using Vallalia.ApplicationServices;
using Vallalia.Business;
using Vallalia.JournalService;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Attributes;
using Vallalia.DataBase;
using Vallalia.Sql;
using Vallalia.Windows.Forms;
using Vallalia.Data;
using Vallalia.Workflow;
using Vallalia.ImanageApplication;



namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Klasse ProzAufgabenTeilzahlung
	/// </summary>
	[Serializable()]
	public class ProzAufgabenTeilzahlung: BaseObject
	{
		#region Private fields

		/// <summary>
		/// A partial payment belongs to one Prozess and one task position, both required;
		/// Wertespalte names the value column the amount goes to.
		/// </summary>
		private	Prozess _prozess;
		private	ProzAufgabenPos _aufgabenposition;
		private	String _wertespalte;
		private	DateTime _datum;
		private	Decimal _teilbetrag;
		private bool _prozessLoaded;
		private long _prozessId;
		private bool _aufgabenpositionLoaded;
		private long _aufgabenpositionId;
	
		#endregion

		#region Constructor

		public ProzAufgabenTeilzahlung()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Prozess
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[Required( true )]
		[DefaultValue(null)]
		public virtual Prozess Prozess
		{
			get { return _prozess ; }
			set
			{
				if ( _prozess != value )
				{
					_prozess = value;
					Changed = true;
					// Id sync comes after the field is set so ProzessId keeps the new object; null
					// gives Id 0.
					ProzessId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Prozess" ) );
				}
			}
		}

		/// <summary>
		/// Aufgabenposition
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[Required( true )]
		[DefaultValue(null)]
		public virtual ProzAufgabenPos Aufgabenposition
		{
			get { return _aufgabenposition ; }
			set
			{
				if ( _aufgabenposition != value )
				{
					_aufgabenposition = value;
					Changed = true;
					AufgabenpositionId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Aufgabenposition" ) );
				}
			}
		}

		/// <summary>
		/// Wertespalte
		/// </summary>
		[Required( true )]
		public virtual String Wertespalte
		{
			get { return _wertespalte ; }
			set
			{
				if ( _wertespalte != value )
				{
					_wertespalte = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Wertespalte" ) );
				}
			}
		}

		/// <summary>
		/// Datum
		/// </summary>
		[Required( true )]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Datum
		{
			get { return _datum ; }
			set
			{
				if ( _datum != value )
				{
					_datum = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Datum" ) );
				}
			}
		}
		
		/// <summary>
		/// Teilbetrag
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual Decimal Teilbetrag
		{
			get { return _teilbetrag ; }
			set
			{
				// Decimal comparison ignores scale, so 5.0 and 5.00 do not raise a change.
				if ( _teilbetrag != value )
				{
					_teilbetrag = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Teilbetrag" ) );
				}
			}
		}

		/// <summary>
		/// ProzessId
		/// </summary>
		[Browsable( false )]
		public bool ProzessLoaded
		{
			get { return _prozessLoaded; }
			set { _prozessLoaded = value; }
		}

		/// <summary>
		/// ProzessId
		/// </summary>
		public virtual long ProzessId
		{
			get { return ( this.Prozess != null ? this.Prozess.Id : _prozessId ); }
			set
			{
				if ( _prozessId == value ) return;
				_prozessId = value;
				OnPropertyChanged( "ProzessId" );
				Changed = true;
				// An Id that does not match the loaded Prozess detaches it; the Prozess setter
				// sets Id 0, so the requested Id is restored and announced again.
				if ( _prozess != null && _prozess.Id != value )
				{
					this.Prozess = null;
					_prozessLoaded = false;
					_prozessId = value;
					OnPropertyChanged( "ProzessId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Prozess
		/// </summary>
		internal protected void SetProzess( Prozess value, bool raisePropertyChanged )
		{
			// Loading path without the Changed flag; the event is raised only on request.
			_prozess = value;
			if ( value == null )
				_prozessId = 0;
			else
				_prozessId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Prozess" );
		}

		/// <summary>
		/// AufgabenpositionId
		/// </summary>
		[Browsable( false )]
		public bool AufgabenpositionLoaded
		{
			get { return _aufgabenpositionLoaded; }
			set { _aufgabenpositionLoaded = value; }
		}

		/// <summary>
		/// AufgabenpositionId
		/// </summary>
		public virtual long AufgabenpositionId
		{
			get { return ( Aufgabenposition != null ? Aufgabenposition.Id : _aufgabenpositionId ); }
			set
			{
				if ( _aufgabenpositionId == value ) return;
				_aufgabenpositionId = value;
				OnPropertyChanged( "AufgabenpositionId" );
				Changed = true;
				// Same detach rule as ProzessId, for the task position.
				if ( _aufgabenposition != null && _aufgabenposition.Id != value )
				{
					Aufgabenposition = null;
					_aufgabenpositionLoaded = false;
					_aufgabenpositionId = value;
					OnPropertyChanged( "AufgabenpositionId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Aufgabenposition
		/// </summary>
		internal protected void SetAufgabenposition( ProzAufgabenPos value, bool raisePropertyChanged )
		{
			_aufgabenposition = value;
			if ( value == null )
				_aufgabenpositionId = 0;
			else
				_aufgabenpositionId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Aufgabenposition" );
		}

		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(ProzAufgabenTeilzahlung x, ProzAufgabenTeilzahlung y)
		{
			return BaseObjectEquals( x, y, true );
		}

		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">True, wenn Null und ein leeres Array als gleich behandelt werden sollen</param>
		/// <param name="ignoreProperty">Ein Verglichsmethode, die die zu vergleichende Eigenschaft entgegen nimmt und prüft ob die Eigenschaft berücksichtigt werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(ProzAufgabenTeilzahlung x, ProzAufgabenTeilzahlung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
		
			if (x == null || y == null) return false;

			// Prozess and task position are compared by Id; Wertespalte uses ordinal string
			// equality, so a case difference counts as a change. Datum compares the full DateTime
			// value.
			if (((ignoreProperty != null && ignoreProperty("ProzessId")) || x.ProzessId == y.ProzessId)
				&& ((ignoreProperty != null && ignoreProperty("AufgabenpositionId")) || x.AufgabenpositionId == y.AufgabenpositionId)
				&& ((ignoreProperty != null && ignoreProperty("Wertespalte")) || x.Wertespalte == y.Wertespalte)
				&& ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
				&& ((ignoreProperty != null && ignoreProperty("Teilbetrag")) || x.Teilbetrag == y.Teilbetrag))
			{
				return true;
			}

			return false;
		}
		
		#endregion
	}
}
