// The project's own interface over the text control; 071 (InternalServerTextControl) implements it.
using C1.C1Preview;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxServerTextControl
	{
		ITxSelection Selection { get; }
		ITxInputPosition InputPosition { get; }
		Size PageSize { get; set; }
		Margins PageMargins { get; set; }
		TxBeforeRebuildTargetAreaCallback BeforeRebuildTargetAreaCallback { get; set; }
		ITxSectionCollection Sections { get; }
		IEnumerable<ITxTextField> ExtendedTextFields { get; }
		ITxTextFieldCollection TextFields { get; }
		ITxDocumentLinkCollection DocumentLinks { get; }
		ITxDocumentTargetCollection DocumentTargets { get; }
		ITxTableCollection Tables { get; }
		ITxImageCollection Images { get; }
		ITxHeaderFooterCollection HeadersAndFooters { get; }
		ITxLineCollection Lines { get; }
		ITxParagraphFormat ParagraphFormat { get; }
		ITxTextCharCollection TextChars { get; }
		ITxTextFrameCollection TextFrames { get; }
		Size SectionSize { get; }
		void SetInputPosition ( Point location );
		void SetInputPosition ( int textPosition );
		void SetInputPosition ( int textPosition, bool insideTextField );
		void SetInputPosition ( bool insideTextField );
		void SetInputPosition ( int page, int line, int column );
		bool AddSection ( bool newPage );
		int Find ( string text, int start );
		void InsertKuerzel ( int kuerzelNr );
		bool InsertTextfield ( string text );
		bool ConvertToTextField ( IEnumerable<string> searchTexte );
		Rectangle GetLastTextCharBounds ( );
		void GetSelectionFont ( out string fontName, out FontStyle fontStyle, out float fontSize );
		bool GetPageSizeFromSelection ( out Size paperSize, out bool landscape, out Margins pageMargins );
		int GetBlockWidthFromSelection ( );
		void FormatCellTextDistance ( bool onlyInnerTables );
		void PurgeSimple ( );
		void CreateRtfImage(string imageFile, out string imageRtf);
		void CreateRtfTableFromRenderTable ( object c1PrintDocument, object c1RenderTable, out string rtfTabelle );
		void FormatRtfTableFromBilanzauswertung ( int indentLeft, bool isTKontenBilanzWithHeader );
		void AppendFromString(string stringData, bool isRtf, bool startWithNewSection);
		void AppendFromBinaryInternFormat(byte[] bytes, bool unicode, bool startWithNewSection);
		void LoadFromString(string stringData, bool isRtf);
		void LoadFromStringHtml(string htmlData);
		void LoadFromFileRtf(string rtfFilename);
		void LoadFromFileMsWord(string file);
		void LoadFromFileWordML(string file);
		void LoadFromFileHtml(string file);
		void LoadFromBinaryInternFormat(bool unicode, byte[] bytes);
		void LoadFromStreamRtf(FileStream fileStream);
		void LoadFromStreamDoc(FileStream fileStream);
		void LoadFromStreamWordML(FileStream fileStream);
		void LoadFromStreamHtml(FileStream fileStream);
		void LoadFromStreamPdf(FileStream fileStream);
		void SaveToStreamPdf(FileStream pdfStream, bool asPdfa);
		void SaveToStreamRtf(FileStream fileStream);
		void SaveToStreamDoc(FileStream fileStream);
		void SaveToStreamHtml(FileStream fileStream, string imageSavePath, bool cssInline);
		void SaveToFilePdf(string pdfFileName, bool asPdfa);
		void SaveToFileHtml(string htmlFileName, string imageSavePath);
		void SaveToFileRtf(string rtfFileName);
		void SaveToString(out string stringData, bool asRtf);
		void SaveToBinaryInternFormat(bool unicode, out byte[] bytes);
		string Text { get; set; }
		string FormattingPrinter { get; set; }
		Font Font { get; set; }
		Boolean Landscape { get; set; }
		int Pages { get; }
		ITxPageCollection GetPages();
		void Print(System.Drawing.Printing.PrintDocument pd);
		void Select(int start, int length);
	}
}
