using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Stored data of a table row (TableRowBase): the table it belongs to, its position, height and level.
	/// </summary>
	[Serializable]
	public class TableRowBase : BaseObject
	{

		#region Variablen

		private TableBase _tabelle;
		private Guid _rowId;
		private int _reihenfolge;
		private int _height;
		private int _ebene;
		private bool _tabelleLoaded;
		private long _tabelleId;
		#endregion


		#region Konstruktoren

		public TableRowBase()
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
					// Null gives TabelleId 0.
					this.TabelleId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Tabelle"));
				}
			}
		}

		[Browsable(false)]
		public virtual Guid RowId
		{
			get
			{
				return _rowId;
			}
			set
			{
				if (_rowId != value)
				{
					_rowId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RowId"));
				}
			}
		}

		/// <summary>
		/// Zero-based position of the row within its table.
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
		/// Height of the row; zero or less means unset.
		/// </summary>
		public virtual int Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value)
				{
					_height = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Height"));
				}
			}
		}

		/// <summary>
		/// Level of the row.
		/// </summary>
		public virtual int Ebene
		{
			get
			{
				return _ebene;
			}
			set
			{
				if (_ebene != value)
				{
					_ebene = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ebene"));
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
				// The attached object's Id wins over the stored field.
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

		public static bool BaseObjectEquals(TableRowBase x, TableRowBase y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Referenced objects are compared by id only.
		/// </summary>
		public static bool BaseObjectEquals(TableRowBase x, TableRowBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return (ignoreProperty != null && ignoreProperty("TabelleId") || x.TabelleId == y.TabelleId)
				&& (ignoreProperty != null && ignoreProperty("RowId") || x.RowId == y.RowId)
				&& (ignoreProperty != null && ignoreProperty("Reihenfolge") || x.Reihenfolge == y.Reihenfolge)
				&& (ignoreProperty != null && ignoreProperty("Height") || x.Height == y.Height)
				&& (ignoreProperty != null && ignoreProperty("Ebene") || x.Ebene == y.Ebene);
		}

		#endregion
	}
}
