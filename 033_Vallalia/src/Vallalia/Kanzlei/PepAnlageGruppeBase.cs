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
	/// Die Basisklasse von PepAnlageGruppe
	/// </summary>
	[Serializable()]
	public class PepAnlageGruppeBase: BaseObject
	{
		#region Private fields

		/// <summary>
		/// A group belongs to one Anlage and may hang under a parent group of the same type; the
		/// object reference and its Id are kept side by side so the Id stays usable when the object
		/// is not loaded.
		/// </summary>
		private	PepAnlageBase _anlage;
		private	String _name;
		private	PepAnlageGruppeBase _hauptgruppe;
		private	Byte[] _taetigkeitenIDs;
		private	Int32 _sortIndex;
		private bool _anlageLoaded;
		private long _anlageId;
		private bool _hauptgruppeLoaded;
		private long _hauptgruppeId;
	
		#endregion

		#region Constructor

		public PepAnlageGruppeBase()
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
					// The Id is synced after the field is assigned, so the AnlageId setter sees
					// _anlage already equal to the new value and does not clear it again; null
					// maps to Id 0.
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
		/// Hauptgruppe
		/// </summary>
		[OnReferredDeleted( DeleteReferrerAction.Cascade )]
		[DefaultValue(null)]
		public virtual PepAnlageGruppeBase Hauptgruppe
		{
			get { return _hauptgruppe ; }
			set
			{
				if ( _hauptgruppe != value )
				{
					_hauptgruppe = value;
					Changed = true;
					HauptgruppeId = (value != null ? value.Id : 0);
					OnPropertyChanged( new PropertyChangedEventArgs( "Hauptgruppe" ) );
				}
			}
		}

		/// <summary>
		/// TaetigkeitenIDs
		/// </summary>
		public virtual Byte[] TaetigkeitenIDs
		{
			get { return _taetigkeitenIDs ; }
			set
			{
				// Compared by reference only, so a new array with the same bytes still raises a
				// change; value equality is checked in BaseObjectEquals instead.
				if ( _taetigkeitenIDs != value )
				{
					_taetigkeitenIDs = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "TaetigkeitenIDs" ) );
				}
			}
		}
		
		/// <summary>
		/// SortIndex
		/// </summary>
		[Required( true )]
		[DisplayFormat("0.")]
		public virtual Int32 SortIndex
		{
			get { return _sortIndex ; }
			set
			{
				if ( _sortIndex != value )
				{
					_sortIndex = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "SortIndex" ) );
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
			// A loaded Anlage wins over the stored Id, so the two cannot disagree while an object
			// is attached.
			get { return ( Anlage != null ? Anlage.Id : _anlageId ); }
			set
			{
				if ( _anlageId == value ) return;
				_anlageId = value;
				OnPropertyChanged( "AnlageId" );
				Changed = true;
				// An Id that no longer matches the attached object drops the object and marks it
				// not loaded; setting Anlage to null writes _anlageId to 0 through the setter, so
				// the value is written back and the change raised again.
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
			// Loader path: fills the field and Id directly without setting Changed, so a freshly
			// read object does not count as edited.
			_anlage = value;
			if ( value == null )
				_anlageId = 0;
			else
				_anlageId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Anlage" );
		}

		/// <summary>
		/// HauptgruppeId
		/// </summary>
		[Browsable( false )]
		public bool HauptgruppeLoaded
		{
			get { return _hauptgruppeLoaded; }
			set { _hauptgruppeLoaded = value; }
		}

		/// <summary>
		/// HauptgruppeId
		/// </summary>
		public virtual long HauptgruppeId
		{
			get { return ( Hauptgruppe != null ? Hauptgruppe.Id : _hauptgruppeId ); }
			set
			{
				if ( _hauptgruppeId == value ) return;
				_hauptgruppeId = value;
				OnPropertyChanged( "HauptgruppeId" );
				Changed = true;
				// Same rule as AnlageId: a differing Id detaches the loaded parent group and
				// restores the requested Id after the Hauptgruppe setter reset it to 0.
				if ( _hauptgruppe != null && _hauptgruppe.Id != value )
				{
					Hauptgruppe = null;
					_hauptgruppeLoaded = false;
					_hauptgruppeId = value;
					OnPropertyChanged( "HauptgruppeId" );
				}
			}
		}
		/// <summary>
		/// Setzen der Eigenschaft Hauptgruppe
		/// </summary>
		internal protected void SetHauptgruppe( PepAnlageGruppeBase value, bool raisePropertyChanged )
		{
			_hauptgruppe = value;
			if ( value == null )
				_hauptgruppeId = 0;
			else
				_hauptgruppeId = value.Id;
			if ( raisePropertyChanged ) OnPropertyChanged( "Hauptgruppe" );
		}

		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(PepAnlageGruppeBase x, PepAnlageGruppeBase y)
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
		public static bool BaseObjectEquals(PepAnlageGruppeBase x, PepAnlageGruppeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, count as equal; exactly one null never does.
			if (object.ReferenceEquals(x, y)) return true;
		
			if (x == null || y == null) return false;

			// References are compared by Id, not by instance, so an unloaded reference with the
			// right Id matches a loaded one. The ignoreProperty predicate skips a property when it
			// returns true for its name.
			if (((ignoreProperty != null && ignoreProperty("AnlageId")) || x.AnlageId == y.AnlageId)
				&& ((ignoreProperty != null && ignoreProperty("Name")) || x.Name == y.Name)
				&& ((ignoreProperty != null && ignoreProperty("HauptgruppeId")) || x.HauptgruppeId == y.HauptgruppeId)
				&& ((ignoreProperty != null && ignoreProperty("TaetigkeitenIDs")) || ArrayHelper.Equals(x.TaetigkeitenIDs, y.TaetigkeitenIDs, treatNullAndEmptyArrayAsEqual))
				&& ((ignoreProperty != null && ignoreProperty("SortIndex")) || x.SortIndex == y.SortIndex))
			{
				return true;
			}

			return false;
		}
		
		#endregion
	}
}
