using System;
using System.Collections.Generic;
using System.ComponentModel;

using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
	/// <summary>
	/// Die TXTable umhüllen.
	/// </summary>
	class InternalTable : ITxTable
	{
		/// <summary>
		/// Die umhüllte TxTable.
		/// </summary>
		private readonly TxText.Table internalT;

		/// <summary>
		/// Der Text in dem die Tabelle ist.
		/// </summary>
		private readonly TxText.IFormattedText formattedText;

		/// <summary>
		/// Erzeugt eine neue Instanz von InternalTable
		/// </summary>
		internal InternalTable(TxText.Table internalT, TxText.IFormattedText formattedText)
		{
			// Both references are required, because GetCellTextHeight reads the characters from
			// the formatted text and every wrapper returned here passes it on.
			if (internalT == null)
				throw new ArgumentNullException("internalT");
			if (formattedText == null)
				throw new ArgumentNullException("formattedText");
			this.internalT = internalT;
			this.formattedText = formattedText;
		} // ctor

		/// <summary>
		/// Is the table splittable.
		/// </summary>
		public bool CanSplit
		{ get { return this.internalT.CanSplit; } }

		/// <summary>
		/// Does the Table contain two or more cells in a row/column
		/// </summary>
		public bool CanMergeCells
		{ get { return this.internalT.CanMergeCells; } }

		/// <summary>
		/// Are the cells in that table splittable.
		/// </summary>
		public bool CanSplitCells
		{ get { return this.internalT.CanSplitCells; } }

		/// <summary>
		/// Die ID der Tabelle.
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			// Writes go straight through to the wrapped table; no uniqueness check happens here.
			get { return this.internalT.ID; }
			set { this.internalT.ID = value; }
		} // prop ID

		/// <summary>
		/// Die Tiefe der Verschachtelung von Tabellen als Zahl.
		/// </summary>
		public int NestedLevel
		{ get { return this.internalT.NestedLevel; } }

		/// <summary>
		/// Die äußerste Tabelle im Stapel der Tabellen.
		/// </summary>
		public ITxTable OuterMostTable
		{
			get
			{
				// A new wrapper is created on each access, so two reads give different objects for
				// the same table; compare by ID, not by reference.
				if (this.internalT.OuterMostTable == null)
					return null;
				else
					return new InternalTable(this.internalT.OuterMostTable, this.formattedText);
			}
		} // prop OuterMostTable

		/// <summary>
		/// Die nächste Tabelle im Stapel der Tabellen.
		/// </summary>
		public ITxTable OuterTable
		{
			get
			{
				// Null when the component reports no enclosing table; the new wrapper shares the
				// same formatted text.
				if (this.internalT.OuterTable == null)
					return null;
				else
					return new InternalTable(this.internalT.OuterTable, this.formattedText);
			}
		} // pro OuterTable

		/// <summary>
		/// Merge selected cells. Thei cells must be on the same position in a row or column.
		/// </summary>
		public bool MergeCells()
		{ return this.internalT.MergeCells(); } // func MergeCells

		/// <summary>
		/// Splits the selected cell. The cell will spilt into cells on the same position in a row or column.
		/// </summary>
		public bool SplitCells()
		{ return this.internalT.SplitCells(); } // func SplitCells

		/// <summary>
		/// Select all rows/colums within a table.
		/// </summary>
		public void Select()
		{ this.internalT.Select(); } // func Select

		/// <summary>
		/// Splitet die Tabelle an einer Stelle.
		/// </summary>
		/// <param name="splitBefore">Am Ende, zu Beginn</param>
		/// <returns>wahr, wenn gesplitted wurde, sonst falsch.</returns>
		public bool Split(bool splitBefore)
		{ return this.internalT.Split((splitBefore) ? TxText.TableAddPosition.before : TxText.TableAddPosition.after); } // func Split

		/// <summary>
		/// Berechnet die Breite der Tabelle. (Mehr als eine Tabelle hat TxText nicht)
		/// </summary>
		public int GetWidth()
		{
			// Sums the widths of all columns, in twips like Width. For example, columns of 1440,
			// 2880 and 1440 give 5760. Zero when there are no columns.
			int w = 0;
			foreach (ITxTableColumn cl in this.GetColumns())
			{ w += cl.Width; }
			return w;
		} // func GetWidth

		/// <summary>
		/// Berechnet die maximale Höhe einer Zelle in einer Zeile.
		/// </summary>
		/// <param name="row">Die Zeile, deren Höhe berechnet werden soll.</param>
		/// <returns>Die berechnete Höhe dieser Zeile als Zahl.</returns>
		public int GetRowHeight(int row)
		{
			// Starts at -1, so a table with no columns returns -1 rather than 0; missing cells
			// count as 0.
			int h = -1;
			// Columns are counted from 1 to CountColumns inclusive, so the row number must follow
			// the same 1-based scheme.
			for (int i = 1; i <= this.CountColumns; i++)
			{
				int ih = this.GetCellTextHeight(row, i);
				if (ih > h)
					h = ih;
			} // for i
			return h;
		} // func GetRowHeight

		/// <summary>
		/// Berechnet die Höhe des Zellentexts in Points.
		/// </summary>
		/// <param name="row">Die Zeile in der Tabelle, in der die Zelle ist.</param>
		/// <param name="col">Die Spalte in der Tabelle, in der die Zelle ist.</param>
		/// <returns>Die Höhe des Textes.</returns>
		public int GetCellTextHeight(int row, int col)
		{
			// A null cell (for example, a merged or missing position) counts as height 0 instead
			// of throwing.
			TxText.TableCell cell = this.internalT.Cells.GetItem(row, col);
			if (cell == null)
				return 0;

			TxText.TextChar firstChar = this.formattedText.TextChars[cell.Start];
			// The index Start + Length is the position just after the cell's last character, so it
			// relies on the text having a character at that position.
			TxText.TextChar lastChar = this.formattedText.TextChars[cell.Start + cell.Length];
			// Height equals the last character's bottom minus the first character's top, plus both
			// padding distances. For example, tops at 100 and bottoms at 400 with padding of 50
			// and 30 give 380.
			return lastChar.Bounds.Bottom - firstChar.Bounds.Top + cell.CellFormat.BottomTextDistance + cell.CellFormat.TopTextDistance;	
		} // func GetCellTextHeight

		/// <summary>
		/// Die Anzahl der Zeilen in der Tabelle.
		/// </summary>
		public int CountRows
		{ get { return this.internalT.Rows.Count; } }

		/// <summary>
		/// Can rows be added.
		/// </summary>
		public bool CanRowAdd
		{ get { return this.internalT.Rows.CanAdd; } }

		/// <summary>
		/// Can Rows be removed.
		/// </summary>
		public bool CanRowRemove
		{ get { return this.internalT.Rows.CanRemove; } }

		/// <summary>
		/// Adds a row to a table. New row below the current row
		/// </summary>
		public bool AddRow(bool before, int count)
		{ return this.internalT.Rows.Add((before) ? TxText.TableAddPosition.before : TxText.TableAddPosition.after, count); }

		/// <summary>
		/// Removes the current row.
		/// </summary>
		public bool RemoveRow()
		{ return this.internalT.Rows.Remove(); }

		/// <summary>
		/// Returns the current row.
		/// </summary>
		/// <returns>The table row</returns>
		public ITxTableRow GetRow()
		{
			// The parameterless overload returns the row at the current input position, or null
			// when the component returns none.
			TxText.TableRow r = this.internalT.Rows.GetItem();
			if (r != null)
				return new InternalTableRow(r);
			else
				return null;
		} // func GetRow
		
		/// <summary>
		/// Zeile holen.
		/// </summary>
		/// <param name="row">Die Nummer der gewünschten Zeile.</param>
		/// <returns>Die gewünschte Zeile als ITxTableRow</returns>
		public ITxTableRow GetRow(int row)
		{
			TxText.TableRow r = this.internalT.Rows.GetItem(row);
			if (r != null)
				return new InternalTableRow(r);
			else
				return null;
		} // func GetRow

		/// <summary>
		/// Gets a collection of table rows
		/// </summary>
		public IEnumerable<ITxTableRow> GetRows()
		{
			// Lazily yields a fresh wrapper per row; enumeration depends on the component's
			// collection staying unchanged meanwhile.
			foreach (TxText.TableRow r in this.internalT.Rows)
				yield return new InternalTableRow(r);
		} // func GetRows

		/// <summary>
		/// Count of table columns.
		/// </summary>
		public int CountColumns
		{ get { return this.internalT.Columns.Count; } }

		/// <summary>
		/// Ist es möglich, eine Spalte hinzuzufügen.
		/// </summary>
		public bool CanColumnAdd
		{ get { return this.internalT.Columns.CanAdd; } }

		/// <summary>
		/// Ist es möglich Spalten zu entfernen.
		/// </summary>
		public bool CanColumnRemove
		{ get { return this.internalT.Columns.CanRemove;} }

		/// <summary>
		/// Adds a table column. The new column will inserted on the left side of the current column.
		/// </summary>
		public bool AddColumn(bool before)
		{ return this.internalT.Columns.Add((before) ? TxText.TableAddPosition.before : TxText.TableAddPosition.after); } // func AddColumn

		/// <summary>
		/// Removes the current table column.
		/// </summary>
		public bool RemoveColumn()
		{ return this.internalT.Columns.Remove(); } // func RemoveColumn

		/// <summary>
		/// Returns the current table column.
		/// </summary>
		public ITxTableColumn GetColumn()
		{
			TxText.TableColumn c = this.internalT.Columns.GetItem();
			if (c != null)
				return new InternalTableColumn(c);
			else
				return null;
		} // func GetColumn

		/// <summary>
		/// Gets the table column by column position in a table..
		/// </summary>
		public ITxTableColumn GetColumn(int column)
		{
			TxText.TableColumn c = this.internalT.Columns.GetItem(column);
			if (c != null)
				return new InternalTableColumn(c);
			else
				return null;
		} // func GetColumn

		/// <summary>
		/// Gets a collection of table columns
		/// </summary>
		public IEnumerable<ITxTableColumn> GetColumns()
		{
			// Each column gets a new wrapper; GetWidth relies on this enumeration covering every
			// column.
			foreach (TxText.TableColumn c in this.internalT.Columns)
				yield return new InternalTableColumn(c);
		} // func GetColumns

		/// <summary>
		/// Count of table cells.
		/// </summary>
		public int CountCells
		{ get { return this.internalT.Cells.Count; } }

		/// <summary>
		/// Returns the current table cell.
		/// </summary>
		public ITxTableCell GetCell()
		{
			TxText.TableCell c = this.internalT.Cells.GetItem();
			if (c != null)
				return new InternalTableCell(c);
			else
				return null;
		} // func GetCell

		/// <summary>
		/// Gets the table cell by row and column position in a table.
		/// </summary>
		public ITxTableCell GetCell(int row, int column)
		{
			TxText.TableCell c = this.internalT.Cells.GetItem(row, column);
			if (c != null)
				return new InternalTableCell(c);
			else
				return null;
		} // func GetCells

		/// <summary>
		/// Gets a collection of table cell objects
		/// </summary>
		public IEnumerable<ITxTableCell> GetCells()
		{
			// Each cell gets a new wrapper; these cell wrappers do not carry the formatted text.
			foreach (TxText.TableCell c in this.internalT.Cells)
				yield return new InternalTableCell(c);
		} // func GetCells
	} // class InternalTable
} // namespace Vallalia.Kanzlei.Text.Tx20
