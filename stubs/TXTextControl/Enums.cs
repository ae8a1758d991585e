// Stands in for TX Text Control .NET for Windows Forms (namespace TXTextControl): the enumerations of the core
// text control that its callers use.
using System;

namespace TXTextControl
{
    [Flags]
    public enum FindOptions { None = 0, MatchCase = 1, FindWholeWordsOnly = 2, NoHighlight = 4, NoMessageBox = 8, Reverse = 16, matchCase = MatchCase, findWholeWordsOnly = FindWholeWordsOnly }

    /// <summary>Formats a document is loaded from or saved to as a string.</summary>
    public enum StringStreamType { PlainText, RichTextFormat, HTMLFormat }

    /// <summary>Formats a document is loaded from or saved to as a file or stream.</summary>
    public enum StreamType { PlainText, RichTextFormat, HTMLFormat, InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF, AdobePDFA }

    /// <summary>Formats a document is loaded from or saved to as a byte array.</summary>
    public enum BinaryStreamType { InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF }

    public enum EditMode { Edit, ReadAndSelect, ReadOnly, ReadWrite = Edit }

    public enum ViewMode { Normal, PageView, PrintLayout = PageView }

    /// <summary>What a reader of a saved PDF may do with it.</summary>
    [Flags]
    public enum DocumentAccessPermissions { None = 0, AllowPrintDocument = 1, AllowContentExtraction = 2, AllowAnnotationsFormFieldFill = 4 }

    public enum MeasuringUnit { Twips, Mm, Cm, Inch, Point, Millimeter = Mm }
}

namespace TXTextControl
{
    public enum HeaderFooterType { Header = 1, Footer = 2, FirstPageHeader = 4, FirstPageFooter = 8, EvenPagesHeader = 16, EvenPagesFooter = 32, All = 63 }

    public enum SectionBreakKind { BeginAtNewPage, BeginAtNewLine, SectionBreakNewLine = BeginAtNewLine, SectionBreakContinuous }

    public enum ImageInsertionMode { AsCharacter, DisplaceText, DisplaceCompleteLines, AboveTheText, BelowTheText, MoveWithText, FixedOnPage, Inline = AsCharacter, InsertAfter }

    public enum ImageSaveMode { Default, SaveAsData, SaveAsLink, ImageObject, External = SaveAsLink }

    public enum FontUnderlineStyle { None, Single, Doubled, Individual, IndividualDoubled }

    public enum HorizontalAlignment { Left, Center, Right }

    public enum VerticalAlignment { alignTop, alignMiddle, alignBottom }

    public enum TabType { Left, Right, Center, Decimal, Bar }

    [Flags]
    public enum Frame { _none = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, Horizontal = 16, Vertical = 32, _all = Left | Right | Top | Bottom }

    public enum FrameStyle { SingleLines, DoubleLines }

    public enum HeaderFooterActivationStyle { ActivateDblClick, ActivateDoubleClick = ActivateDblClick, GlobalMouseClickOrKeyPress, OnDialogLauncherClick, OnFirstPageHeaderClick, OnFirstPageFooterClick, ShowContentAndMarkers }

    public enum RulerBarAlignment { alignTopOrRight, alignBottomOrLeft, Left = alignBottomOrLeft }

    public enum TableAddPosition { before, after, Before = before }

    public enum SectionFormatDialogPages { Page, Columns }

    public enum CssSaveMode { None, Inline, InlineCaseSensitive, Embedded }

    /// <summary>Where an input position lies relative to a text field.</summary>
    public enum TextFieldPosition { Inside, OutsideTextField, InsideTextField = Inside, Start }

    /// <summary>Number formats of a page number field.</summary>
    public enum NumberFormat { ArabicNumbers, Letters, CapitalLetters, RomanNumbers, CapitalRomanNumbers }

    [Flags]
    public enum AppendSettings { None = 0, StartWithNewParagraph = 1, StartWithNewSection = 2 }
}
