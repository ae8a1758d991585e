// Stands in for TX Text Control .NET for Windows Forms: the bars that go with the text control, its event
// arguments, the load/save settings and the interface all text parts share.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TXTextControl
{
    /// <summary>What the main text, headers, footers and text frames have in common.</summary>
    public interface IFormattedText
    {
        Selection Selection { get; set; }
        TextFieldCollection TextFields { get; }
        TextCharCollection TextChars { get; }
        int Find(string text, int start, FindOptions options);
    }

    /// <summary>The ruler of a text control; a plain panel here.</summary>
    [DesignerCategory("code")]
    public class RulerBar : Panel
    {
        public RulerBarAlignment Alignment { get; set; } = RulerBarAlignment.alignTopOrRight;
    }

    /// <summary>The formatting bar of a text control; a plain tool strip here.</summary>
    [DesignerCategory("code")]
    public class ButtonBar : ToolStrip
    {
    }

    /// <summary>The status bar of a text control: shows page, line and column of the input position as text.</summary>
    [DesignerCategory("code")]
    public class StatusBar : StatusStrip
    {
        public string PageText { get; set; } = "Seite";
        public string PageCounterText { get; set; } = "von";
        public string SectionText { get; set; } = "Abschnitt";
        public string SectionCounterText { get; set; } = "von";
        public string LineText { get; set; } = "Zeile";
        public string ColumnText { get; set; } = "Spalte";
        public bool ShowPage { get; set; } = true;
        public bool ShowSection { get; set; } = true;
        public bool ShowSectionCounter { get; set; } = true;
        public bool ShowLine { get; set; } = true;
        public bool ShowColumn { get; set; } = true;
        public bool ShowKeyStates { get; set; } = true;
        public bool ShowLanguage { get; set; } = true;
        public bool ShowZoom { get; set; } = true;
        public bool ShowZoomTrackBar { get; set; } = true;

        /// <summary>Writes the input position into the bar.</summary>
        internal void Show(InputPosition position, int pages)
        {
            string text = string.Empty;
            if (ShowPage) text += PageText + " " + position.Page + " " + PageCounterText + " " + pages + "  ";
            if (ShowLine) text += LineText + " " + position.Line + "  ";
            if (ShowColumn) text += ColumnText + " " + position.Column;
            if (Items.Count == 0) Items.Add(new ToolStripStatusLabel());
            Items[0].Text = text.Trim();
        }
    }

    public class TextFieldEventArgs : EventArgs
    {
        public TextFieldEventArgs(TextField textField) { TextField = textField; }
        public TextField TextField { get; }
    }

    public class TextFrameEventArgs : EventArgs
    {
        public TextFrameEventArgs(TextFrame textFrame) { TextFrame = textFrame; }
        public TextFrame TextFrame { get; }
    }

    public class HeaderFooterEventArgs : EventArgs
    {
        public HeaderFooterEventArgs(HeaderFooter headerFooter) { HeaderFooter = headerFooter; }
        public HeaderFooter HeaderFooter { get; }
    }

    public class DocumentLinkEventArgs : EventArgs
    {
        public DocumentLinkEventArgs(DocumentLink documentLink) { DocumentLink = documentLink; }
        public DocumentLink DocumentLink { get; }
    }

    public class TextContextMenuEventArgs : CancelEventArgs
    {
    }

    public delegate void TextFieldEventHandler(object sender, TextFieldEventArgs e);
    public delegate void TextFrameEventHandler(object sender, TextFrameEventArgs e);
    public delegate void HeaderFooterEventHandler(object sender, HeaderFooterEventArgs e);
    public delegate void DocumentLinkEventHandler(object sender, DocumentLinkEventArgs e);
    public delegate void TextContextMenuEventHandler(object sender, TextContextMenuEventArgs e);

    public class LoadSettings
    {
    }

    public class SaveSettings
    {
        public CssSaveMode CssSaveMode { get; set; }
        public string ImageSavePath { get; set; }
        public string MasterPassword { get; set; }
        public DocumentAccessPermissions DocumentAccessPermissions { get; set; }
    }
}

namespace TXTextControl.DocumentServer
{
    // Stands in for the TX Text Control DocumentServer namespace, which a caller imports without naming any of its types.
    internal static class NamespaceAnchor { }
}

namespace TXTextControl.RapidSpell
{
    // Stands in for the TXTextControl.RapidSpell namespace, which a caller imports without naming any of its types.
    internal static class NamespaceAnchor { }
}
