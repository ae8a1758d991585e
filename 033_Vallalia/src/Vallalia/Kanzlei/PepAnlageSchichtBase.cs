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
	/// Die Basisklasse von PepAnlageSchicht
	/// </summary>
	[Serializable()]
	public class PepAnlageSchichtBase: BaseObject
	{
		#region Private fields

		/// <summary>
		/// A shift belongs to one Anlage; ZeitVon and ZeitBis are minute values whose use depends
		/// on ZeitManuell elsewhere.
		/// </summary>
		private	PepAnlageBase _anlage;
		private	String _name;
		private	Boolean _zeitManuell;
		private	Int32 _zeitVon;
		private	Int32 _zeitBis;
		private bool _anlageLoaded;
		private long _anlageId;
	
		#endregion

		#region Constructor

		public PepAnlageSchichtBase()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Anlage
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[Required( true )]
		[DefaultValue(null)]
		public virtual PepAnlageBase Anlage
		{
			get { return _anlage ; }
			set
			{
				if ( _anlage != value )
				{
					_anlage = value;
					Changed = true;
					// Id is synced after the field is set so the AnlageId setter keeps the new
					// object; null gives Id 0.
					AnlageId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Anlage" ) );
				}
			}
		}

		/// <summary>
		/// Bezeichnung
		/// </summary>
		[Required( true )]
		public virtual String Name
		{
			get { return _name ; }
			set
			{
				if ( _name != value )
				{
					_name = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Name" ) );
				}
			}
		}

		/// <summary>
		/// Zeit manuell?
		/// </summary>
		[Required( true )]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ZeitManuell
		{
			get { return _zeitManuell ; }
			set
			{
				if ( _zeitManuell != value )
				{
					_zeitManuell = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "ZeitManuell" ) );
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
		/// AnlageId
		/// </summary>
		[Browsable( false )]
		public bool AnlageLoaded
		{
			get { return _anlageLoaded; }
			set { _anlageLoaded = value; }
		}

		/// <summary>
		/// AnlageId
		/// </summary>
		public virtual long AnlageId
		{
			get { return ( Anlage != null ? Anlage.Id : _anlageId ); }
			set
			{
				if ( _anlageId == value ) return;
				_anlageId = value;
				OnPropertyChanged( "AnlageId" );
				Changed = true;
				// A differing Id drops the loaded Anlage; the Anlage setter then zeroes _anlageId,
				// so the requested Id is written back and announced once more.
				if ( _anlage != null && _anlage.Id != value )
				{
					Anlage = null;
					_anlageLoaded = false;
					_anlageId = value;
					OnPropertyChanged( "AnlageId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Anlage
		/// </summary>
		internal protected void SetAnlage( PepAnlageBase value, bool raisePropertyChanged )
		{
			// Used when loading: no Changed flag is set, and the event is optional.
			_anlage = value;
			if ( value == null )
				_anlageId = 0;
			else
				_anlageId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Anlage" );
		}

		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(PepAnlageSchichtBase x, PepAnlageSchichtBase y)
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
		public static bool BaseObjectEquals(PepAnlageSchichtBase x, PepAnlageSchichtBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
		
			if (x == null || y == null) return false;

			// Anlage is compared by Id only. Every property, the time window included, must match
			// unless ignoreProperty returns true for its name.
			if (((ignoreProperty != null && ignoreProperty("AnlageId")) || x.AnlageId == y.AnlageId)
				&& ((ignoreProperty != null && ignoreProperty("Name")) || x.Name == y.Name)
				&& ((ignoreProperty != null && ignoreProperty("ZeitManuell")) || x.ZeitManuell == y.ZeitManuell)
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
