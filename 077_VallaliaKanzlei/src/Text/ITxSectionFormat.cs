// The project's own interface over the text control; 071 (InternalSectionFormat) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxSectionFormat
	{
		Boolean BreakBeginAtNewLine { get; set; }
		Boolean Landscape { get; set; }
		Size PageSize { get; set; }
		Margins PageMargins { get; set; }
		Boolean RestartPageNumbering { get; set; }
		Boolean EqualColumnWidth { get; set; }
		Int32 Columns { get; set; }
		Int32[] ColumnWidths { get; }
	}
}
