// Stands in for SpreadsheetGear for .NET: the workbook set behind IWorkbookSet. Formulas are calculated by the
// served package EPPlus, which gets a copy of the cells and the registered custom functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OfficeOpenXml;

namespace SpreadsheetGear.Implementation
{
    internal sealed class WorkbookSet : IWorkbookSet, IWorkbooks
    {
        private readonly List<Workbook> workbooks = new List<Workbook>();
        private readonly object sync = new object();
        internal readonly Dictionary<string, CustomFunctions.Function> Functions = new Dictionary<string, CustomFunctions.Function>(StringComparer.OrdinalIgnoreCase);
        private int lockCount;

        internal WorkbookSet(CultureInfo culture) { Culture = culture ?? CultureInfo.CurrentCulture; }

        internal CultureInfo Culture { get; }

        public Calculation Calculation { get; set; } = Calculation.Automatic;
        public bool BackgroundCalculation { get; set; }
        public ReferenceStyle ReferenceStyle { get; set; }
        public IWorkbooks Workbooks => this;
        public bool HasLock => lockCount > 0;

        public void GetLock() { System.Threading.Monitor.Enter(sync); lockCount++; }

        public void ReleaseLock() { lockCount--; System.Threading.Monitor.Exit(sync); }

        public void Add(CustomFunctions.Function function) => Functions[function.Name] = function;

        public void Calculate()
        {
            foreach (var workbook in workbooks) workbook.Calculate();
        }

        int IWorkbooks.Count => workbooks.Count;
        IWorkbook IWorkbooks.this[int index] => workbooks[index];
        IEnumerator IEnumerable.GetEnumerator() => workbooks.GetEnumerator();

        IWorkbook IWorkbooks.Add()
        {
            var workbook = new Workbook(this, null);
            workbook.AddSheet();
            workbooks.Add(workbook);
            return workbook;
        }

        IWorkbook IWorkbooks.Open(string fileName)
        {
            using (var package = new ExcelPackage(new FileInfo(fileName)))
            {
                var workbook = Workbook.FromPackage(this, package, fileName);
                workbooks.Add(workbook);
                return workbook;
            }
        }

        IWorkbook IWorkbooks.OpenFromMemory(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var package = new ExcelPackage(stream))
            {
                var workbook = Workbook.FromPackage(this, package, null);
                workbooks.Add(workbook);
                return workbook;
            }
        }

        internal void Remove(Workbook workbook) => workbooks.Remove(workbook);
    }
}
