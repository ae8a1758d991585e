// The project's own interface over the text control; 071 (InternalParagraphFormat) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxParagraphFormat
	{
		StringAlignment Alignment { get; set; }
		int BottomDistance { get; set; }
		TxFrame Frame { get; set; }
		int FrameDistance { get; set; }
		int FrameLineWidth { get; set; }
		bool FrameStyleDouble { get; set; }
		Int32 LeftIndent { get; set; }
		Int32 LineSpacing { get; set; }
		Boolean PageBreakBefore { get; set; }
		Int32 RightIndent { get; set; }
		Int32 TopDistance { get; set; }
		Int32[] TabPositions { get; set; }
		TxTabType[] TabTypes { get; set; }
		void ResetTabPositions();
		void ResetTabTypes();
	}
}
