// The project's own interface over the text control; 071 (InternalTableCellFormat) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;
using TxText = TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTableCellFormat
	{
		int BottomTextDistance { get; set; }
		int LeftTextDistance { get; set; }
		int RightTextDistance { get; set; }
		int TopTextDistance { get; set; }
		int BottomBorderWidth { get; set; }
		int RightBorderWidth { get; set; }
		int LeftBorderWidth { get; set; }
		int TopBorderWidth { get; set; }
		Color BackColor { get; set; }
		Color BottomBorderColor { get; set; }
		Color LeftBorderColor { get; set; }
		Color RightBorderColor { get; set; }
		Color TopBorderColor { get; set; }
		StringAlignment VerticalAlignment { get; set; }
	}
}
