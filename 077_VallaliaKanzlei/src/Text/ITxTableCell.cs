// The project's own interface over the text control; 071 (InternalTableCell) implements it.
using System.Collections.Generic;
using System.Collections;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTableCell
	{
		int Column { get; }
		int Length { get; }
		String Name { get; set; }
		int Position { get; set; }
		int Row { get; }
		int Start { get; }
		String Text { get; set; }
		int Width { get; set; }
		ITxTableCellFormat CellFormat { get; }
		void Select();
	}
}
