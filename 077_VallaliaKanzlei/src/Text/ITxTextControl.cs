// The project's own interface over the text control; 071 (InternalTextControl) implements it.
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
	public interface ITxTextControl : ITxServerTextControl
	{
		void ClearUndo();
		void Copy();
		void Cut();
		void Paste();
		void Undo();
		void Redo();
		void Find();
		void Replace();
		void PrintPreview(string docName);
		DialogResult FontDialog();
		DialogResult FormattingStylesDialog();
		DialogResult ImageAttributesDialog();
		DialogResult LanguageDialog();
		DialogResult ListFormatDialog();
		DialogResult SectionFormatDialog(int activeTab);
		DialogResult TabDialog();
		DialogResult TableFormatDialog();
		DialogResult TextFrameAttributesDialog();
		event System.EventHandler TextFieldEntered;
		event System.EventHandler TextFieldLeft;
		ITxButtonBar ButtonBar { get; set; }
		ITxRulerBar RulerBar { get; set; }
		ITxRulerBar VerticalRulerBar { get; set; }
		ITxStatusBar StatusBar { get; set; }
		TxDocumentLinkClickedCallback DocumentLinkClickedCallback { get; set; }
		bool ReadOnly { get; set; }
		bool AllowDrop { get; set; }
		bool ViewNormal { get; set; }
		ITxHeaderFooter ActiveHeaderFooter { get; }
		ITxTextFrame ActiveTextFrame { get; }
		ITxTextField ActiveTextField { get; }
		bool RulerBarsVisible { get; set; }
		bool TextFieldsDeleteable { get; set; }
		bool DocumentTargetAreaEditable { get; set; }
		bool DocumentTargetAreaCheckChanged { get; set; }
		bool FullPasteEnabled { get; set; }
		bool BlockedArea { get; }
		bool BlockedAreaMouse { get; }
		Point ExtendedScrollLocation { set; }
		void InsertImage();
		void InsertFile();
		void InsertTextFrame(int x, int y);
		Point ClientPointToDocument(Point value);
		Point DocumentPointToClient(Point value);
		void PrintEx(string docName);
		void TableInsertDialog();
		bool SpellCheckerEnabled { get; set; }
		bool HyphenationEnabled { get; set; }
		void SpellCheckDialog();
		event EventHandler Changed;
		event EventHandler InputPositionChanged;
		bool IsDisposed { get; }
		void Dispose();
		bool AllowUndo { get; set; }
		bool CanUndo { get; }
		bool CanRedo { get; }
		bool CanCopy { get; }
		bool CanPaste { get; }
		bool DocumentTargetMarkers { get; set; }
		int ZoomFactor { get; set; }
		bool HideSelection { get; set; }
		System.Drawing.Point ScrollLocation { get; set; }
	}
}
