// Stands in for SpreadsheetGear for .NET: a workbook (its sheets and defined names), saved and opened as an
// Office Open XML workbook through the served package EPPlus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OfficeOpenXml;

namespace SpreadsheetGear.Implementation
{
    internal sealed class Workbook : IWorkbook, IWorksheets, INames
    {
        internal readonly List<Worksheet> Sheets = new List<Worksheet>();
        internal readonly List<DefinedName> NameList = new List<DefinedName>();

        internal Workbook(WorkbookSet set, string fullName)
        {
            Set = set;
            FullName = fullName;
        }

        internal WorkbookSet Set { get; }
        /// <summary>Set when a cell changed after the last calculation.</summary>
        internal bool Dirty { get; set; }

        public IWorkbookSet WorkbookSet => Set;
        public IWorksheets Worksheets => this;
        public INames Names => this;
        public string FullName { get; private set; }

        internal Worksheet AddSheet()
        {
            int n = Sheets.Count + 1;
            while (Sheets.Any(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase))) n++;
            var sheet = new Worksheet(this, "Sheet" + n);
            Sheets.Add(sheet);
            return sheet;
        }

        int IWorksheets.Count => Sheets.Count;
        IWorksheet IWorksheets.this[int index] => Sheets[index];
        IWorksheet IWorksheets.this[string name] => Sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        IWorksheet IWorksheets.Add() => AddSheet();
        bool IWorksheets.Contains(IWorksheet worksheet) => worksheet is Worksheet sheet && Sheets.Contains(sheet);
        IEnumerator IEnumerable.GetEnumerator() => Sheets.GetEnumerator();

        int INames.Count => NameList.Count;
        IName INames.this[int index] => NameList[index];
        IName INames.this[string name] => NameList.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        IName INames.Add(string name, string refersTo)
        {
            var n = new DefinedName(this, name, refersTo);
            NameList.Add(n);
            return n;
        }

        /// <summary>Calculates every formula of the workbook.</summary>
        internal void Calculate()
        {
            using (var package = Calculator.ToPackage(this))
            {
                Calculator.Calculate(this, package);
            }
            Dirty = false;
        }

        public byte[] SaveToMemory(FileFormat fileFormat)
        {
            using (var package = Calculator.ToPackage(this))
                return package.GetAsByteArray();
        }

        public void SaveAs(string fileName, FileFormat fileFormat)
        {
            File.WriteAllBytes(fileName, SaveToMemory(fileFormat));
            FullName = fileName;
        }

        public void Close() => Set.Remove(this);

        internal static Workbook FromPackage(WorkbookSet set, ExcelPackage package, string fullName)
        {
            var workbook = new Workbook(set, fullName);
            Calculator.FromPackage(workbook, package);
            if (workbook.Sheets.Count == 0) workbook.AddSheet();
            return workbook;
        }
    }

    /// <summary>A defined name.</summary>
    internal sealed class DefinedName : IName
    {
        private readonly Workbook workbook;

        internal DefinedName(Workbook workbook, string name, string refersTo)
        {
            this.workbook = workbook;
            this.Name = name;
            RefersTo = refersTo;
        }

        public string Name { get; }
        public string RefersTo { get; set; }

        public IRange RefersToRange
        {
            get
            {
                var text = (RefersTo ?? string.Empty).TrimStart('=');
                int bang = text.LastIndexOf('!');
                var sheet = bang < 0 ? workbook.Sheets.FirstOrDefault()
                    : workbook.Sheets.FirstOrDefault(s => string.Equals(s.Name, text.Substring(0, bang).Trim('\''), StringComparison.OrdinalIgnoreCase));
                return sheet == null ? null : ((IWorksheet)sheet).Range[bang < 0 ? text : text.Substring(bang + 1)];
            }
        }

        public void Delete() => workbook.NameList.Remove(this);
    }
}
