using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Stored data of a table (TableBase): its designation and the Guid that identifies it across
	/// copies. Rows, columns and cells point to it.
	/// </summary>
	[Serializable]
	public class TableBase : BaseObject
	{

		#region Variablen

		private string _bezeichnung;
		private Guid _tableId;
		#endregion


		#region Konstruktoren

		public TableBase()
		{
		}
		#endregion


		#region Eigenschaften

		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Browsable(false)]
		public virtual Guid TableId
		{
			get
			{
				return _tableId;
			}
			set
			{
				if (_tableId != value)
				{
					_tableId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TableId"));
				}
			}
		}

		#endregion


		#region Methoden

		/// <summary>
		/// Returns the designation; null gives an empty string.
		/// </summary>
		public override string ToString()
		{
			return string.Concat(Bezeichnung);
		}

		public static bool BaseObjectEquals(TableBase x, TableBase y)
		{
			return BaseObjectEquals(x, y, true);
		}

		public static bool BaseObjectEquals(TableBase x, TableBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return (ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung)
				&& (ignoreProperty != null && ignoreProperty("TableId") || x.TableId == y.TableId);
		}

		#endregion
	}
}
