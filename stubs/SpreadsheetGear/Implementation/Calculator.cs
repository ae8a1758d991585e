// Stands in for SpreadsheetGear for .NET: the bridge to the served package EPPlus, which calculates the formulas
// of the stand-in workbook and reads and writes it as an Office Open XML file.
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.FormulaParsing.Excel.Functions;
using OfficeOpenXml.FormulaParsing.ExpressionGraph;

namespace SpreadsheetGear.Implementation
{
    internal static class Calculator
    {
        /// <summary>A package holding the workbook's sheets, values, formulas, merges and sizes, and its custom functions.</summary>
        internal static ExcelPackage ToPackage(Workbook workbook)
        {
            var package = new ExcelPackage();
            foreach (var sheet in workbook.Sheets)
            {
                var ws = package.Workbook.Worksheets.Add(sheet.Name);
                foreach (var kv in sheet.CellMap)
                {
                    int r = (int)(kv.Key >> 16) + 1, c = (int)(kv.Key & 0xFFFF) + 1;
                    var cell = kv.Value;
                    var target = ws.Cells[r, c];
                    if (cell.Formula != null) target.Formula = cell.Formula;
                    else if (cell.Value is ValueError e) target.Value = Range.ErrorText(e);
                    else if (cell.Value != null) target.Value = cell.Value;
                    // In this stub, only the number format, bold, italic and text wrapping of a
                    // cell are written to the package. SpreadsheetGear also keeps a cell's other
                    // formatting, such as font, color and borders, when it saves a workbook.
                    if (cell.NumberFormat != "General") target.Style.Numberformat.Format = cell.NumberFormat;
                    if (cell.Bold) target.Style.Font.Bold = true;
                    if (cell.Italic) target.Style.Font.Italic = true;
                    if (cell.WrapText) target.Style.WrapText = true;
                }
                foreach (var m in sheet.Merges) ws.Cells[m.Top + 1, m.Left + 1, m.Bottom, m.Right].Merge = true;
                foreach (var kv in sheet.ColumnWidths) ws.Column(kv.Key + 1).Width = kv.Value;
                foreach (var kv in sheet.RowHeights) ws.Row(kv.Key + 1).Height = kv.Value;
            }
            if (package.Workbook.Worksheets.Count == 0) package.Workbook.Worksheets.Add("Sheet1");
            foreach (var n in workbook.NameList)
            {
                var range = n.RefersToRange as Range;
                // In this stub, names that do not refer to a range are dropped from the package.
                // SpreadsheetGear keeps names that refer to constants or formulas when it saves a
                // workbook.
                if (range == null) continue;
                var ws = package.Workbook.Worksheets[range.Sheet.Name];
                package.Workbook.Names.Add(n.Name, ws.Cells[range.Row + 1, range.Column + 1, range.LastRow + 1, range.LastColumn + 1]);
            }
            foreach (var f in workbook.Set.Functions.Values)
                package.Workbook.FormulaParserManager.AddOrReplaceFunction(f.Name, new FunctionAdapter(f));
            return package;
        }

        /// <summary>Calculates the package and writes the results of the formula cells back into the workbook.</summary>
        internal static void Calculate(Workbook workbook, ExcelPackage package)
        {
            package.Workbook.Calculate();
            foreach (var sheet in workbook.Sheets)
            {
                var ws = package.Workbook.Worksheets[sheet.Name];
                foreach (var kv in sheet.CellMap.Where(x => x.Value.Formula != null))
                    kv.Value.Value = FromEpplus(ws.Cells[(int)(kv.Key >> 16) + 1, (int)(kv.Key & 0xFFFF) + 1].Value);
            }
        }

        /// <summary>The value of a formula calculated against a sheet, without storing it.</summary>
        internal static object Evaluate(Worksheet sheet, string formula)
        {
            using (var package = ToPackage(sheet.Book))
            {
                package.Workbook.Calculate();
                var ws = package.Workbook.Worksheets[sheet.Name];
                return FromEpplus(ws.Calculate((formula ?? string.Empty).TrimStart('=')));
            }
        }

        internal static void FromPackage(Workbook workbook, ExcelPackage package)
        {
            foreach (var ws in package.Workbook.Worksheets)
            {
                var sheet = new Worksheet(workbook, ws.Name);
                workbook.Sheets.Add(sheet);
                if (ws.Dimension == null) continue;
                for (int r = ws.Dimension.Start.Row; r <= ws.Dimension.End.Row; r++)
                    for (int c = ws.Dimension.Start.Column; c <= ws.Dimension.End.Column; c++)
                    {
                        var source = ws.Cells[r, c];
                        bool hasFormula = !string.IsNullOrEmpty(source.Formula);
                        if (!hasFormula && source.Value == null) continue;
                        var cell = sheet.GetOrAdd(r - 1, c - 1);
                        if (hasFormula) cell.Formula = source.Formula;
                        cell.Value = FromEpplus(source.Value);
                        cell.NumberFormat = string.IsNullOrEmpty(source.Style.Numberformat.Format) ? "General" : source.Style.Numberformat.Format;
                        cell.Bold = source.Style.Font.Bold;
                        cell.Italic = source.Style.Font.Italic;
                        cell.WrapText = source.Style.WrapText;
                    }
                // In this stub, column widths and row heights are not read back from a loaded
                // package, although ToPackage writes them. SpreadsheetGear loads both from a file.
                foreach (var address in ws.MergedCells)
                {
                    if (address == null) continue;
                    var a = new ExcelAddress(address);
                    sheet.Merges.Add(new System.Drawing.Rectangle(a.Start.Column - 1, a.Start.Row - 1, a.End.Column - a.Start.Column + 1, a.End.Row - a.Start.Row + 1));
                }
            }
            foreach (var name in package.Workbook.Names)
                workbook.NameList.Add(new DefinedName(workbook, name.Name, "=" + name.FullAddress));
        }

        internal static object FromEpplus(object value)
        {
            switch (value)
            {
                case null: return null;
                case ExcelErrorValue e: return FromEpplus(e.Type);
                case string s: return s.Length == 0 ? null : ErrorFromText(s) ?? (object)s;
                case bool b: return b;
                case DateTime d: return d.ToOADate();
                case IConvertible conv: return conv.ToDouble(System.Globalization.CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>An error value written as its text (as the stand-in stores error cells in a package).</summary>
        private static object ErrorFromText(string s)
        {
            foreach (ValueError e in Enum.GetValues(typeof(ValueError)))
                if (Range.ErrorText(e) == s) return e;
            return null;
        }

        private static ValueError FromEpplus(eErrorType type)
        {
            switch (type)
            {
                case eErrorType.Div0: return ValueError.Div0;
                case eErrorType.NA: return ValueError.NA;
                case eErrorType.Name: return ValueError.Name;
                case eErrorType.Null: return ValueError.Null;
                case eErrorType.Num: return ValueError.Num;
                case eErrorType.Ref: return ValueError.Ref;
                default: return ValueError.Value;
            }
        }

        internal static eErrorType ToEpplus(ValueError error)
        {
            switch (error)
            {
                case ValueError.Div0: return eErrorType.Div0;
                case ValueError.NA: return eErrorType.NA;
                case ValueError.Name: return eErrorType.Name;
                case ValueError.Null: return eErrorType.Null;
                case ValueError.Num: return eErrorType.Num;
                case ValueError.Ref: return eErrorType.Ref;
                default: return eErrorType.Value;
            }
        }

        /// <summary>Runs a custom function inside EPPlus's formula parser.</summary>
        private sealed class FunctionAdapter : ExcelFunction
        {
            private readonly CustomFunctions.Function function;

            internal FunctionAdapter(CustomFunctions.Function function) { this.function = function; }

            public override CompileResult Execute(IEnumerable<FunctionArgument> arguments, OfficeOpenXml.FormulaParsing.ParsingContext context)
            {
                var result = new Result();
                function.Evaluate(new Arguments(arguments.Select(a => FromEpplus(a.Value)).ToList()), result);
                switch (result.Type)
                {
                    case ValueType.Number: return new CompileResult(result.Number, DataType.Decimal);
                    case ValueType.Text: return new CompileResult(result.Text, DataType.String);
                    case ValueType.Logical: return new CompileResult(result.Logical, DataType.Boolean);
                    case ValueType.Error: throw new OfficeOpenXml.FormulaParsing.Exceptions.ExcelErrorValueException(ToEpplus(result.Error));
                    default: return new CompileResult(null, DataType.Empty);
                }
            }
        }

        private sealed class Arguments : CustomFunctions.IArguments
        {
            private readonly List<object> values;

            internal Arguments(List<object> values) { this.values = values; }

            public int Count => values.Count;

            public double EvaluateNumber(int index)
            {
                var v = values[index];
                if (v is double d) return d;
                if (v is bool b) return b ? 1 : 0;
                if (v == null) return 0;
                return double.TryParse(v.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
            }

            public string EvaluateText(int index) => Convert.ToString(values[index], System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
        }

        private sealed class Result : CustomFunctions.IValue
        {
            private double number;
            private string text;
            private bool logical;
            private ValueError error;

            public ValueType Type { get; private set; } = ValueType.Empty;
            public double Number { get => number; set { number = value; Type = ValueType.Number; } }
            public string Text { get => text; set { text = value; Type = ValueType.Text; } }
            public bool Logical { get => logical; set { logical = value; Type = ValueType.Logical; } }
            public ValueError Error { get => error; set { error = value; Type = ValueType.Error; } }
        }
    }
}
