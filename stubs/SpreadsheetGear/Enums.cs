// Stands in for SpreadsheetGear for .NET: the enumerations its callers use.
namespace SpreadsheetGear
{
    /// <summary>An error value a formula can give.</summary>
    public enum ValueError { Null, Div0, Value, Ref, Name, Num, NA }

    /// <summary>What kind of value a cell holds.</summary>
    public enum ValueType { Empty, Number, Text, Logical, Error }

    /// <summary>When formulas are recalculated.</summary>
    public enum Calculation { Automatic, Manual, SemiAutomatic }

    public enum ReferenceStyle { A1, R1C1 }

    public enum PageOrientation { Portrait, Landscape }

    /// <summary>Paper sizes; the names match System.Drawing.Printing.PaperKind, onto which callers map them by name.</summary>
    public enum PaperSize { Letter = 1, Legal = 5, Executive = 7, A3 = 8, A4 = 9, A5 = 11, B4 = 12, B5 = 13 }

    public enum HAlign { General, Left, Center, Right, Fill, Justify, CenterAcrossSelection, Distributed }

    public enum VAlign { Top, Center, Bottom, Justify, Distributed }

    public enum BordersIndex { DiagonalDown, DiagonalUp, EdgeLeft, EdgeTop, EdgeBottom, EdgeRight, InsideVertical, InsideHorizontal }

    public enum BorderWeight { Hairline, Thin, Medium, Thick }

    public enum LineStyle { None, Continuous, Dash, DashDot, DashDotDot, Dot, Double, SlantDashDot }

    /// <summary>Where the cells move when cells are inserted.</summary>
    public enum InsertShiftDirection { Down, Right }

    /// <summary>Where the cells move when cells are deleted.</summary>
    public enum DeleteShiftDirection { Left, Up }

    public enum UnderlineStyle { None, Single, Double, SingleAccounting, DoubleAccounting }

    public enum Pattern { None, Solid, Gray50, Gray75, Gray25, Horizontal, Vertical, Down, Up, Checker, SemiGray75, LightHorizontal, LightVertical, LightDown, LightUp, Grid, CrissCross, Gray16, Gray8 }

    public enum NumberFormatType { None, General, Number, Currency, Percent, Scientific, Fraction, DateTime, Date, Time, Text }

    /// <summary>File formats for saving. This stand-in writes every format as an Office Open XML workbook.</summary>
    public enum FileFormat { Excel8, OpenXMLWorkbook, CSV, UnicodeText }
}
