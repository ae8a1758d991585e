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
	/// Die Basisklasse von PepTaetigkeit
	/// </summary>
	[Serializable()]
	[ArchivStammsatz]
	public class PepTaetigkeitBase: BaseObject
	{
		#region Private fields

		/// <summary>
		/// An activity has no references, only a name, a number, a byte list and the mandatory
		/// flag, so equality is purely by value.
		/// </summary>
		private	String _name;
		private	Int32 _nummer;
		private	Byte[] _sBIDs;
		private	Boolean _muss;
	
		#endregion

		#region Constructor

		public PepTaetigkeitBase()
		{
		}

		#endregion

		#region Public properties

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
		/// Nummer
		/// </summary>
		[Required( true )]
		[DisplayFormat("0.")]
		public virtual Int32 Nummer
		{
			get { return _nummer ; }
			set
			{
				if ( _nummer != value )
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Nummer" ) );
				}
			}
		}

		/// <summary>
		/// SbIDs
		/// </summary>
		public virtual Byte[] SBIDs
		{
			get { return _sBIDs ; }
			set
			{
				// Reference comparison: assigning an equal copy of the array still counts as a
				// change.
				if ( _sBIDs != value )
				{
					_sBIDs = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "SBIDs" ) );
				}
			}
		}

		/// <summary>
		/// Muss?
		/// </summary>
		[Required( true )]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Muss
		{
			get { return _muss ; }
			set
			{
				if ( _muss != value )
				{
					_muss = value;
					Changed = true;
					OnPropertyChanged( new PropertyChangedEventArgs( "Muss" ) );
				}
			}
		}
		
		/// <summary>
		/// Ermittelt ob das übergebene BaseObjekt im Wert mit diesem BaseObject übereinstimmt.
		/// </summary>
		/// <param name="x">Erstes Objekt, das verglichen werden soll</param>
		/// <param name="y">Zweites Objekt, das verglichen werden soll</param>
		/// <returns>True, wenn die Objekte übereinstimmen</returns>
		public static bool BaseObjectEquals(PepTaetigkeitBase x, PepTaetigkeitBase y)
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
		public static bool BaseObjectEquals(PepTaetigkeitBase x, PepTaetigkeitBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
		
			if (x == null || y == null) return false;

			// SBIDs are compared by content; by default a null and an empty array are equal, so
			// clearing a list does not make two records differ.
			if (((ignoreProperty != null && ignoreProperty("Name")) || x.Name == y.Name)
				&& ((ignoreProperty != null && ignoreProperty("Nummer")) || x.Nummer == y.Nummer)
				&& ((ignoreProperty != null && ignoreProperty("SBIDs")) || ArrayHelper.Equals(x.SBIDs, y.SBIDs, treatNullAndEmptyArrayAsEqual))
				&& ((ignoreProperty != null && ignoreProperty("Muss")) || x.Muss == y.Muss))
			{
				return true;
			}

			return false;
		}
		
		#endregion
	}
}
