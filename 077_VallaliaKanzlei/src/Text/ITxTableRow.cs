// The project's own interface over the text control; 071 (InternalTableRow) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTableRow
	{
		bool AllowPageBreak { get; set; }
		bool IsHeader { get; set; }
		int MinimumHeight { get; set; }
		int Row { get; }
		ITxTableCellFormat CellFormat { get; }
		void Select();
	}
}
