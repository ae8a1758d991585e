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
using DrariRia;
using Vallalia.Windows.Forms;
using Vallalia.Data;
using Vallalia.Workflow;
using Vallalia.ImanageApplication;



namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Basisklasse von PepZeiterfassung
	/// </summary>
	[Serializable()]
	public class PepZeiterfassungBase: BaseObject
	{
		#region Private fields

		/// <summary>
		/// A time record ties one shift (required), an optional activity and optional worker to a
		/// date and a minute range; each reference keeps an object and an Id that must agree.
		/// </summary>
		private	PepAnlageSchichtBase _schicht;
		private	DateTime _datum;
		private	PepTaetigkeitBase _taetigkeit;
		private	SbBase _sachbearbeiter;
		private	Int32 _zeitVon;
		private	Int32 _zeitBis;
		private bool _schichtLoaded;
		private long _schichtId;
		private bool _taetigkeitLoaded;
		private long _taetigkeitId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
	
		#endregion

		#region Constructor

		public PepZeiterfassungBase()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Schicht
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[Required( true )]
		[DefaultValue(null)]
		public virtual PepAnlageSchichtBase Schicht
		{
			get { return _schicht ; }
			set
			{
				if ( _schicht != value )
				{
					_schicht = value;
					Changed = true;
					// Syncing the Id after assignment lets the SchichtId setter see the new object
					// and keep it; a null shift sets Id 0.
					SchichtId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Schicht" ) );
				}
			}
		}

		/// <summary>
		/// Datum
		/// </summary>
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
		/// Taetigkeit
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue(null)]
		public virtual PepTaetigkeitBase Taetigkeit
		{
			get { return _taetigkeit ; }
			set
			{
				if ( _taetigkeit != value )
				{
					_taetigkeit = value;
					Changed = true;
					// Taetigkeit is optional, so Id 0 here means no activity.
					TaetigkeitId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Taetigkeit" ) );
				}
			}
		}

		/// <summary>
		/// Sachbearbeiter
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue(null)]
		public virtual SbBase Sachbearbeiter
		{
			get { return _sachbearbeiter ; }
			set
			{
				if ( _sachbearbeiter != value )
				{
					_sachbearbeiter = value;
					Changed = true;
					SachbearbeiterId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Sachbearbeiter" ) );
				}
			}
		}
		
		/// <summary>
		/// ZeitVon (min)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Int32 ZeitVon
		{
			get { return _zeitVon ; }
			set
			{
				if ( _zeitVon != value )
				{
					_zeitVon = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "ZeitVon" ) );
				}
			}
		}
		
		/// <summary>
		/// ZeitBis (min)
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Int32 ZeitBis
		{
			get { return _zeitBis ; }
			set
			{
				if ( _zeitBis != value )
				{
					_zeitBis = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "ZeitBis" ) );
				}
			}
		}

		/// <summary>
		/// SchichtId
		/// </summary>
		[Browsable( false )]
		public bool SchichtLoaded
		{
			get { return _schichtLoaded; }
			set { _schichtLoaded = value; }
		}

		/// <summary>
		/// SchichtId
		/// </summary>
		public virtual long SchichtId
		{
			get { return ( Schicht != null ? Schicht.Id : _schichtId ); }
			set
			{
				if ( _schichtId == value ) return;
				_schichtId = value;
				OnPropertyChanged( "SchichtId" );
				Changed = true;
				// If the new Id does not belong to the loaded shift, the shift is detached and
				// marked not loaded; the Schicht setter resets the Id to 0, hence the write back
				// and second event.
				if ( _schicht != null && _schicht.Id != value )
				{
					Schicht = null;
					_schichtLoaded = false;
					_schichtId = value;
					OnPropertyChanged( "SchichtId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Schicht
		/// </summary>
		internal protected void SetSchicht( PepAnlageSchichtBase value, bool raisePropertyChanged )
		{
			// Loader entry point: sets field and Id without marking the record as changed.
			_schicht = value;
			if ( value == null )
				_schichtId = 0;
			else
				_schichtId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Schicht" );
		}

		/// <summary>
		/// TaetigkeitId
		/// </summary>
		[Browsable( false )]
		public bool TaetigkeitLoaded
		{
			get { return _taetigkeitLoaded; }
			set { _taetigkeitLoaded = value; }
		}

		/// <summary>
		/// TaetigkeitId
		/// </summary>
		public virtual long TaetigkeitId
		{
			get { return ( Taetigkeit != null ? Taetigkeit.Id : _taetigkeitId ); }
			set
			{
				if ( _taetigkeitId == value ) return;
				_taetigkeitId = value;
				OnPropertyChanged( "TaetigkeitId" );
				Changed = true;
				// Same detach rule as SchichtId, for the activity.
				if ( _taetigkeit != null && _taetigkeit.Id != value )
				{
					Taetigkeit = null;
					_taetigkeitLoaded = false;
					_taetigkeitId = value;
					OnPropertyChanged( "TaetigkeitId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Taetigkeit
		/// </summary>
		internal protected void SetTaetigkeit( PepTaetigkeitBase value, bool raisePropertyChanged )
		{
			_taetigkeit = value;
			if ( value == null )
				_taetigkeitId = 0;
			else
				_taetigkeitId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Taetigkeit" );
		}

		/// <summary>
		/// SachbearbeiterId
		/// </summary>
		[Browsable( false )]
		public bool SachbearbeiterLoaded
		{
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}

		/// <summary>
		/// SachbearbeiterId
		/// </summary>
		public virtual long SachbearbeiterId
		{
			get { return ( Sachbearbeiter != null ? Sachbearbeiter.Id : _sachbearbeiterId ); }
			set
			{
				if ( _sachbearbeiterId == value ) return;
				_sachbearbeiterId = value;
				OnPropertyChanged( "SachbearbeiterId" );
				Changed = true;
				// Same detach rule as SchichtId, for the worker.
				if ( _sachbearbeiter != null && _sachbearbeiter.Id != value )
				{
					Sachbearbeiter = null;
					_sachbearbeiterLoaded = false;
					_sachbearbeiterId = value;
					OnPropertyChanged( "SachbearbeiterId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Sachbearbeiter
		/// </summary>
		internal protected void SetSachbearbeiter( SbBase value, bool raisePropertyChanged )
		{
			_sachbearbeiter = value;
			if ( value == null )
				_sachbearbeiterId = 0;
			else
				_sachbearbeiterId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Sachbearbeiter" );
		}

		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(PepZeiterfassungBase x, PepZeiterfassungBase y)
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
		public static bool BaseObjectEquals(PepZeiterfassungBase x, PepZeiterfassungBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
		
			if (x == null || y == null) return false;

			// References compare by Id, so records loaded with or without their objects compare
			// equal. Datum is compared as a full DateTime, so a time part on one side makes them
			// differ.
			if (((ignoreProperty != null && ignoreProperty("SchichtId")) || x.SchichtId == y.SchichtId)
				&& ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
				&& ((ignoreProperty != null && ignoreProperty("TaetigkeitId")) || x.TaetigkeitId == y.TaetigkeitId)
				&& ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || x.SachbearbeiterId == y.SachbearbeiterId)
				&& ((ignoreProperty != null && ignoreProperty("ZeitVon")) || x.ZeitVon == y.ZeitVon)
				&& ((ignoreProperty != null && ignoreProperty("ZeitBis")) || x.ZeitBis == y.ZeitBis))
			{
				return true;
			}

			return false;
		}
		
		#endregion
	}
}
