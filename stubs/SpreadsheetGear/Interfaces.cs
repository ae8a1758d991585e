// Stands in for SpreadsheetGear for .NET: the workbook interfaces (IWorkbookSet, IWorkbook, IWorksheet, IRange and
// the formatting objects), with the members the callers use.
using System.Collections;

namespace SpreadsheetGear
{
    /// <summary>A set of workbooks that calculate together.</summary>
    public interface IWorkbookSet
    {
        Calculation Calculation { get; set; }
        bool BackgroundCalculation { get; set; }
        ReferenceStyle ReferenceStyle { get; set; }
        IWorkbooks Workbooks { get; }
        bool HasLock { get; }
        void GetLock();
        void ReleaseLock();
        /// <summary>Recalculates every formula of every workbook in the set.</summary>
        void Calculate();
        /// <summary>Registers a custom worksheet function for the formulas of this set.</summary>
        void Add(CustomFunctions.Function function);
    }

    public interface IWorkbooks : IEnumerable
    {
        int Count { get; }
        IWorkbook this[int index] { get; }
        IWorkbook Add();
        IWorkbook Open(string fileName);
        IWorkbook OpenFromMemory(byte[] data);
    }

    public interface IWorkbook
    {
        IWorkbookSet WorkbookSet { get; }
        IWorksheets Worksheets { get; }
        INames Names { get; }
        byte[] SaveToMemory(FileFormat fileFormat);
        void SaveAs(string fileName, FileFormat fileFormat);
        void Close();
    }

    public interface IWorksheets : IEnumerable
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
        IWorksheet Add();
        bool Contains(IWorksheet worksheet);
    }

    public interface INames : IEnumerable
    {
        int Count { get; }
        IName this[int index] { get; }
        IName this[string name] { get; }
        IName Add(string name, string refersTo);
    }

    /// <summary>A defined name of a workbook.</summary>
    public interface IName
    {
        string Name { get; }
        void Delete();
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        int Index { get; }
        IWorkbook Workbook { get; }
        IRange Cells { get; }
        /// <summary>The range from A1 to the last cell that holds a value, a formula or formatting.</summary>
        IRange UsedRange { get; }
        IRange Range { get; }
        IPageSetup PageSetup { get; }
        IWorksheetWindowInfo WindowInfo { get; }
        /// <summary>Calculates a formula (with or without the leading '=') against this sheet without storing it.</summary>
        object EvaluateValue(string formula);
        void Select();
        void Delete();
    }

    /// <summary>A rectangular block of cells of one worksheet (rows and columns counted from 0).</summary>
    public interface IRange : IEnumerable
    {
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[string address] { get; }
        IWorksheet Worksheet { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        IRange Cells { get; }
        /// <summary>The value of the first cell; setting it sets every cell of the range.</summary>
        object Value { get; set; }
        string Formula { get; set; }
        /// <summary>The first cell's value as it is shown (formatted by NumberFormat).</summary>
        string Text { get; }
        ValueType ValueType { get; }
        string NumberFormat { get; set; }
        NumberFormatType NumberFormatType { get; }
        IFont Font { get; }
        IInterior Interior { get; }
        IBorders Borders { get; }
        HAlign HorizontalAlignment { get; set; }
        VAlign VerticalAlignment { get; set; }
        bool WrapText { get; set; }
        bool MergeCells { get; set; }
        IRange MergeArea { get; }
        IRange EntireMergeArea { get; }
        double RowHeight { get; set; }
        double ColumnWidth { get; set; }
        /// <summary>The width of the range in points.</summary>
        double Width { get; }
        double Height { get; }
        void Merge();
        void AutoFit();
        /// <summary>The whole rows of the range.</summary>
        IRange EntireRow { get; }
        /// <summary>The whole columns of the range.</summary>
        IRange EntireColumn { get; }
        /// <summary>Inserts empty cells in place of the range; the cells from it on move right or down by its size.</summary>
        void Insert(InsertShiftDirection shift);
        /// <summary>Removes the cells of the range; the cells behind it move left or up into their place.</summary>
        void Delete(DeleteShiftDirection shift);
    }

    public interface IFont
    {
        string Name { get; set; }
        double Size { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Strikethrough { get; set; }
        UnderlineStyle Underline { get; set; }
        System.Drawing.Color Color { get; set; }
        bool NameDefined { get; }
        bool SizeDefined { get; }
        bool BoldDefined { get; }
        bool ItalicDefined { get; }
        bool StrikethroughDefined { get; }
        bool UnderlineDefined { get; }
        bool ColorDefined { get; }
    }

    public interface IInterior
    {
        System.Drawing.Color Color { get; set; }
        System.Drawing.Color PatternColor { get; set; }
        Pattern Pattern { get; set; }
        bool ColorDefined { get; }
    }

    /// <summary>The borders of a range: setting a property here sets all four edges.</summary>
    public interface IBorders : IBorder
    {
        IBorder this[BordersIndex index] { get; }
    }

    public interface IBorder
    {
        LineStyle LineStyle { get; set; }
        BorderWeight Weight { get; set; }
        System.Drawing.Color Color { get; set; }
    }

    public interface IPageSetup
    {
        string PrintArea { get; set; }
        PageOrientation Orientation { get; set; }
        PaperSize PaperSize { get; set; }
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
        double HeaderMargin { get; set; }
        double FooterMargin { get; set; }
        string LeftHeader { get; set; }
        string CenterHeader { get; set; }
        string RightHeader { get; set; }
        string LeftFooter { get; set; }
        string CenterFooter { get; set; }
        string RightFooter { get; set; }
    }

    public interface IWorksheetWindowInfo
    {
        int Zoom { get; set; }
        bool DisplayGridlines { get; set; }
        bool DisplayHeadings { get; set; }
        bool DisplayZeros { get; set; }
        bool DisplayFormulas { get; set; }
        bool DisplayOutline { get; set; }
        System.Drawing.Color GridlineColor { get; set; }
        int GridlineColorIndex { get; set; }
        bool FreezePanes { get; set; }
        int SplitRows { get; set; }
    }

    public interface IWorkbookWindowInfo
    {
        bool DisplayWorkbookTabs { get; set; }
        bool DisplayHorizontalScrollBar { get; set; }
        bool DisplayVerticalScrollBar { get; set; }
    }
}
