using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Stored data of a table cell (TableCellBase): its table, row and column, its text, span and style. Colours are stored as ARGB values, 0 meaning unset.
	/// </summary>
	[Serializable]
	public class TableCellBase : BaseObject
	{

		#region Variablen

		private TableBase _tabelle;
		private TableRowBase _zeile;
		private TableColumnBase _spalte;
		private Guid _cellId;
		private string _displaytext;
		private TableBorder _border;
		private int _colSpan;
		private int _rowSpan;
		private int _foreColor;
		private int _backColor;
		private string _fontName;
		private double _fontSize;
		private bool _fontBold;
		private bool _fontItalic;
		private bool _fontUnderline;
		private TableTextAlignment _textAlignment;
		private bool _tabelleLoaded;
		private long _tabelleId;
		private bool _zeileLoaded;
		private long _zeileId;
		private bool _spalteLoaded;
		private long _spalteId;
		#endregion


		#region Konstruktoren

		public TableCellBase()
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

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableRowBase Zeile
		{
			get
			{
				return _zeile;
			}
			set
			{
				if (_zeile != value)
				{
					_zeile = value;
					this.Changed = true;
					// Null gives ZeileId 0.
					this.ZeileId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Zeile"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableColumnBase Spalte
		{
			get
			{
				return _spalte;
			}
			set
			{
				if (_spalte != value)
				{
					_spalte = value;
					this.Changed = true;
					// Null gives SpalteId 0.
					this.SpalteId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Spalte"));
				}
			}
		}

		[Browsable(false)]
		public virtual Guid CellId
		{
			get
			{
				return _cellId;
			}
			set
			{
				if (_cellId != value)
				{
					_cellId = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CellId"));
				}
			}
		}

		public virtual string Displaytext
		{
			get
			{
				return _displaytext;
			}
			set
			{
				if (_displaytext != value)
				{
					_displaytext = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Displaytext"));
				}
			}
		}

		public virtual TableBorder Border
		{
			get
			{
				return _border;
			}
			set
			{
				if (_border != value)
				{
					_border = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Border"));
				}
			}
		}

		/// <summary>
		/// Number of columns the cell covers.
		/// </summary>
		public virtual int ColSpan
		{
			get
			{
				return _colSpan;
			}
			set
			{
				if (_colSpan != value)
				{
					_colSpan = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ColSpan"));
				}
			}
		}

		/// <summary>
		/// Number of rows the cell covers.
		/// </summary>
		public virtual int RowSpan
		{
			get
			{
				return _rowSpan;
			}
			set
			{
				if (_rowSpan != value)
				{
					_rowSpan = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RowSpan"));
				}
			}
		}

		/// <summary>
		/// Text colour as ARGB value; 0 means unset.
		/// </summary>
		public virtual int ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
				}
			}
		}

		/// <summary>
		/// Background colour as ARGB value; 0 means unset.
		/// </summary>
		public virtual int BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
				}
			}
		}

		public virtual string FontName
		{
			get
			{
				return _fontName;
			}
			set
			{
				if (_fontName != value)
				{
					_fontName = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontName"));
				}
			}
		}

		public virtual double FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				if (_fontSize != value)
				{
					_fontSize = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontSize"));
				}
			}
		}

		public virtual bool FontBold
		{
			get
			{
				return _fontBold;
			}
			set
			{
				if (_fontBold != value)
				{
					_fontBold = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontBold"));
				}
			}
		}

		public virtual bool FontItalic
		{
			get
			{
				return _fontItalic;
			}
			set
			{
				if (_fontItalic != value)
				{
					_fontItalic = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontItalic"));
				}
			}
		}

		public virtual bool FontUnderline
		{
			get
			{
				return _fontUnderline;
			}
			set
			{
				if (_fontUnderline != value)
				{
					_fontUnderline = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontUnderline"));
				}
			}
		}

		public virtual TableTextAlignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				if (_textAlignment != value)
				{
					_textAlignment = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TextAlignment"));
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

		[Browsable(false)]
		public bool ZeileLoaded
		{
			get
			{
				return _zeileLoaded;
			}
			set
			{
				_zeileLoaded = value;
			}
		}

		public virtual long ZeileId
		{
			get
			{
				// The attached object's Id wins over the stored field.
				return Zeile != null ? Zeile.Id : _zeileId;
			}
			set
			{
				if (_zeileId == value) return;

				_zeileId = value;
				OnPropertyChanged("ZeileId");
				Changed = true;

				// Clearing Zeile calls this setter with 0. The requested id is written back
				// after that.
				if (_zeile != null && _zeile.Id != value)
				{
					Zeile = null;
					_zeileLoaded = false;
					_zeileId = value;
					OnPropertyChanged("ZeileId");
				}
			}
		}

		/// <summary>
		/// Assigns without setting Changed and without touching ZeileLoaded.
		/// </summary>
		protected internal void SetZeile(TableRowBase value, bool raisePropertyChanged)
		{
			_zeile = value;
			if (value == null)
				_zeileId = 0;
			else
				_zeileId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Zeile");
		}

		[Browsable(false)]
		public bool SpalteLoaded
		{
			get
			{
				return _spalteLoaded;
			}
			set
			{
				_spalteLoaded = value;
			}
		}

		public virtual long SpalteId
		{
			get
			{
				// The attached object's Id wins over the stored field.
				return Spalte != null ? Spalte.Id : _spalteId;
			}
			set
			{
				if (_spalteId == value) return;

				_spalteId = value;
				OnPropertyChanged("SpalteId");
				Changed = true;

				// Clearing Spalte calls this setter with 0. The requested id is written back
				// after that.
				if (_spalte != null && _spalte.Id != value)
				{
					Spalte = null;
					_spalteLoaded = false;
					_spalteId = value;
					OnPropertyChanged("SpalteId");
				}
			}
		}

		/// <summary>
		/// Assigns without setting Changed and without touching SpalteLoaded.
		/// </summary>
		protected internal void SetSpalte(TableColumnBase value, bool raisePropertyChanged)
		{
			_spalte = value;
			if (value == null)
				_spalteId = 0;
			else
				_spalteId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Spalte");
		}

		#endregion


		#region Methoden

		public static bool BaseObjectEquals(TableCellBase x, TableCellBase y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Referenced objects are compared by id only.
		/// </summary>
		public static bool BaseObjectEquals(TableCellBase x, TableCellBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return (ignoreProperty != null && ignoreProperty("TabelleId") || x.TabelleId == y.TabelleId)
				&& (ignoreProperty != null && ignoreProperty("ZeileId") || x.ZeileId == y.ZeileId)
				&& (ignoreProperty != null && ignoreProperty("SpalteId") || x.SpalteId == y.SpalteId)
				&& (ignoreProperty != null && ignoreProperty("CellId") || x.CellId == y.CellId)
				&& (ignoreProperty != null && ignoreProperty("Displaytext") || x.Displaytext == y.Displaytext)
				&& (ignoreProperty != null && ignoreProperty("Border") || x.Border == y.Border)
				&& (ignoreProperty != null && ignoreProperty("ColSpan") || x.ColSpan == y.ColSpan)
				&& (ignoreProperty != null && ignoreProperty("RowSpan") || x.RowSpan == y.RowSpan)
				&& (ignoreProperty != null && ignoreProperty("ForeColor") || x.ForeColor == y.ForeColor)
				&& (ignoreProperty != null && ignoreProperty("BackColor") || x.BackColor == y.BackColor)
				&& (ignoreProperty != null && ignoreProperty("FontName") || x.FontName == y.FontName)
				&& (ignoreProperty != null && ignoreProperty("FontSize") || x.FontSize == y.FontSize)
				&& (ignoreProperty != null && ignoreProperty("FontBold") || x.FontBold == y.FontBold)
				&& (ignoreProperty != null && ignoreProperty("FontItalic") || x.FontItalic == y.FontItalic)
				&& (ignoreProperty != null && ignoreProperty("FontUnderline") || x.FontUnderline == y.FontUnderline)
				&& (ignoreProperty != null && ignoreProperty("TextAlignment") || x.TextAlignment == y.TextAlignment);
		}

		#endregion
	}
}
