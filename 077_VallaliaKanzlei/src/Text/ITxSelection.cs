// The project's own interface over the text control; 071 (InternalSelection) implements it.
using C1.C1Preview;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxSelection
	{
		int Start { get; }
		int Length { get; }
		Boolean Bold { get; set; }
		Boolean Italic { get; set; }
		Boolean Strikeout { get; set; }
		TxFontUnderlineStyle Underline { get; set; }
		String FontName { get; set; }
		Int32 FontSize { get; set; }
		Color ForeColor { get; set; }
		Color TextBackColor { get; set; }
		String FormattingStyle { get; set; }
		ITxParagraphFormat ParagraphFormat { get; }
		void LoadFromString ( String stringData, Boolean isRtf );
		void LoadFromFileRtf ( String rtfFilename );
		void LoadFromFileMsWord(String file);
		void LoadFromFileWordML(String file);
		void LoadFromBinaryInternFormat(Boolean unicode, Byte[] bytes);
		void LoadFromStreamRtf ( FileStream fileStream );
		void LoadFromStreamDoc(FileStream fileStream);
		void LoadFromStreamWordML(FileStream fileStream);
		void LoadFromStreamPdf(FileStream fileStream);
		void SaveToStreamPdf(FileStream pdfStream, bool asPdfa);
		void SaveToStreamRtf ( FileStream fileStream );
		void SaveToStreamDoc(FileStream fileStream);
		void SaveToFilePdf(String pdfFileName, Boolean asPdfa);
		void SaveToFileRtf(String rtfFileName);
		void SaveToString(out String stringData, Boolean asRtf);
		void SaveToBinaryInternFormat(Boolean unicode, out Byte[] bytes);
	}
}
