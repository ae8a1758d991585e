// Stands in for SpreadsheetGear for .NET: SpreadsheetGear.Factory, which creates workbook sets and workbooks.
using System.Globalization;

namespace SpreadsheetGear
{
    public static class Factory
    {
        public static IWorkbookSet GetWorkbookSet() => new Implementation.WorkbookSet(CultureInfo.CurrentCulture);

        public static IWorkbookSet GetWorkbookSet(CultureInfo culture) => new Implementation.WorkbookSet(culture);

        /// <summary>A new workbook with one empty worksheet, in a workbook set of its own.</summary>
        public static IWorkbook GetWorkbook(CultureInfo culture) => GetWorkbookSet(culture).Workbooks.Add();

        /// <summary>Opens a workbook file (an Office Open XML workbook in this stand-in).</summary>
        public static IWorkbook GetWorkbook(string fileName, CultureInfo culture) => GetWorkbookSet(culture).Workbooks.Open(fileName);
    }
}
