using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Stored data of a table column (TableColumnBase): the table it belongs to, its position and
	/// its width.
	/// </summary>
	[Serializable]
	public class TableColumnBase : BaseObject
	{

		#region Variablen

		private TableBase _tabelle;
		private Guid _columnId;
		private int _reihenfolge;
		private int _width;
		private bool _tabelleLoaded;
		private long _tabelleId;
		#endregion


		#region Konstruktoren

		public TableColumnBase()
		{
		}
		#endregion


		#region Eigenschaften

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableBase Tabelle
		{
			get
			{
				return _tabelle;
			}
			set
			{
				if (_tabelle != value)
				{
					_tabelle = value;
					this.Changed = true;
					this.TabelleId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Tabelle"));
				}
			}
		}

		[Browsable(false)]
		public virtual Guid ColumnId
		{
			get
			{
				return _columnId;
			}
			set
			{
				if (_columnId != value)
				{
					_columnId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ColumnId"));
				}
			}
		}

		/// <summary>
		/// Zero-based position of the column within its table.
		/// </summary>
		public virtual int Reihenfolge
		{
			get
			{
				return _reihenfolge;
			}
			set
			{
				if (_reihenfolge != value)
				{
					_reihenfolge = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Reihenfolge"));
				}
			}
		}

		/// <summary>
		/// Width of the column; zero or less means unset.
		/// </summary>
		public virtual int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width != value)
				{
					_width = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Width"));
				}
			}
		}

		[Browsable(false)]
		public bool TabelleLoaded
		{
			get
			{
				return _tabelleLoaded;
			}
			set
			{
				_tabelleLoaded = value;
			}
		}

		public virtual long TabelleId
		{
			get
			{
				// The attached table's Id wins over the stored field.
				return Tabelle != null ? Tabelle.Id : _tabelleId;
			}
			set
			{
				if (_tabelleId == value) return;

				_tabelleId = value;
				OnPropertyChanged("TabelleId");
				Changed = true;

				// Clearing Tabelle calls this setter with 0. The requested id is written back
				// after that.
				if (_tabelle != null && _tabelle.Id != value)
				{
					Tabelle = null;
					_tabelleLoaded = false;
					_tabelleId = value;
					OnPropertyChanged("TabelleId");
				}
			}
		}

		/// <summary>
		/// Assigns without setting Changed and without touching TabelleLoaded.
		/// </summary>
		protected internal void SetTabelle(TableBase value, bool raisePropertyChanged)
		{
			_tabelle = value;
			if (value == null)
				_tabelleId = 0;
			else
				_tabelleId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Tabelle");
		}

		#endregion


		#region Methoden

		public static bool BaseObjectEquals(TableColumnBase x, TableColumnBase y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// The table is compared by id only.
		/// </summary>
		public static bool BaseObjectEquals(TableColumnBase x, TableColumnBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return (ignoreProperty != null && ignoreProperty("TabelleId") || x.TabelleId == y.TabelleId)
				&& (ignoreProperty != null && ignoreProperty("ColumnId") || x.ColumnId == y.ColumnId)
				&& (ignoreProperty != null && ignoreProperty("Reihenfolge") || x.Reihenfolge == y.Reihenfolge)
				&& (ignoreProperty != null && ignoreProperty("Width") || x.Width == y.Width);
		}

		#endregion
	}
}
