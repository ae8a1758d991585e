// The project's own interface over the text control; 071 (InternalImage) implements it.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxImage : ITxFrameBase
	{
		int ExportCompressionQuality { get; set; }
		string ExportFileName { get; set; }
		int ExportFilterIndex { get; set; }
		int ExportMaxResolution { get; set; }
		string FileName { get; set; }
		int FilterIndex { get; set; }
		TxImageInsertionMode InsertionMode { get; set; }
		TxImageInsertionMode[] InsertionModeEx { get; set; }
		bool? SaveModeSaveAsData { get; set; }
	}
}
