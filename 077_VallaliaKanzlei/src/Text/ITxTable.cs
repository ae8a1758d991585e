// The project's own interface over the text control; 071 (InternalTable) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTable
	{
		bool CanSplit { get; }
		bool CanMergeCells { get; }
		bool CanSplitCells { get; }
		int ID { get; set; }
		int NestedLevel { get; }
		ITxTable OuterMostTable { get; }
		ITxTable OuterTable { get; }
		bool MergeCells();
		bool SplitCells();
		void Select();
		bool Split(bool splitBefore);
		int GetWidth();
		int GetRowHeight(int row);
		int GetCellTextHeight(int row, int col);
		int CountRows { get; }
		bool CanRowAdd { get; }
		bool CanRowRemove { get; }
		bool AddRow(bool before, int count);
		bool RemoveRow();
		ITxTableRow GetRow();
		ITxTableRow GetRow(int row);
		IEnumerable<ITxTableRow> GetRows();
		int CountColumns { get; }
		bool CanColumnAdd { get; }
		bool CanColumnRemove { get; }
		bool AddColumn(bool before);
		bool RemoveColumn();
		ITxTableColumn GetColumn();
		ITxTableColumn GetColumn(int column);
		IEnumerable<ITxTableColumn> GetColumns();
		int CountCells { get; }
		ITxTableCell GetCell();
		ITxTableCell GetCell(int row, int column);
		IEnumerable<ITxTableCell> GetCells();
	}
}
