// Stands in for TX Text Control .NET for Windows Forms (namespace TXTextControl): the enumerations of the core
// text control that its callers use.
using System;

namespace TXTextControl
{
    [Flags]
    public enum FindOptions { None = 0, MatchCase = 1, FindWholeWordsOnly = 2, NoHighlight = 4, NoMessageBox = 8, Reverse = 16 }

    /// <summary>Formats a document is loaded from or saved to as a string.</summary>
    public enum StringStreamType { PlainText, RichTextFormat, HTMLFormat }

    /// <summary>Formats a document is loaded from or saved to as a file or stream.</summary>
    public enum StreamType { PlainText, RichTextFormat, HTMLFormat, InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF, AdobePDFA }

    /// <summary>Formats a document is loaded from or saved to as a byte array.</summary>
    public enum BinaryStreamType { InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF }

    public enum EditMode { Edit, ReadAndSelect, ReadOnly, ReadWrite = Edit }

    public enum ViewMode { Normal, PageView }

    public enum MeasuringUnit { Twips, Mm, Cm, Inch, Millimeter = Mm }
}
