// The project's own interface over the text control; 071 (InternalTableColumn) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTableColumn
	{
		int Column { get; }
		int Position { get; set; }
		int Width { get; set; }
		ITxTableCellFormat CellFormat { get; }
		void Select();
	}
}
