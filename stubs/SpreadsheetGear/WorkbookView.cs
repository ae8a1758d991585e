// Stands in for SpreadsheetGear for .NET Windows Forms: SpreadsheetGear.Windows.Forms.WorkbookView, the control
// that shows a workbook. This stand-in keeps the workbook set, the active workbook and the selected range; it draws
// no grid (a plain Control) and raises its events only when the selection or an edit is made through it.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SpreadsheetGear.Windows.Forms
{
    public delegate void CellBeginEditEventHandler(object sender, CellBeginEditEventArgs e);
    public delegate void CellEndEditEventHandler(object sender, CellEndEditEventArgs e);
    public delegate void RangeSelectionChangedEventHandler(object sender, RangeSelectionChangedEventArgs e);
    public delegate void ShowErrorEventHandler(object sender, ShowErrorEventArgs e);

    public class CellBeginEditEventArgs : CancelEventArgs { }

    public class CellEndEditEventArgs : EventArgs { }

    public class RangeSelectionChangedEventArgs : EventArgs
    {
        public RangeSelectionChangedEventArgs(IRange rangeSelection) { RangeSelection = rangeSelection; }

        public IRange RangeSelection { get; }
    }

    /// <summary>An error the view would show; a handler that sets Handled keeps it from being shown.</summary>
    public class ShowErrorEventArgs : EventArgs
    {
        public ShowErrorEventArgs(string message) { Message = message; }

        public string Message { get; }
        public bool Handled { get; set; }
    }

    [DesignerCategory("code")]
    public class WorkbookView : Control, IWorkbookWindowInfo
    {
        private IWorkbook activeWorkbook;
        private IRange rangeSelection;

        public WorkbookView()
        {
            ActiveWorkbookSet = Factory.GetWorkbookSet(CultureInfo.CurrentCulture);
            ActiveWorkbook = ActiveWorkbookSet.Workbooks.Add();
            ContextMenuStrip = new ContextMenuStrip();
            foreach (var text in DefaultMenu)
                ContextMenuStrip.Items.Add(text == "-" ? (ToolStripItem)new ToolStripSeparator() : new ToolStripMenuItem(text));
        }

        /// <summary>The entries of the view's own context menu. Callers (077 VallaliaExcelEditControl) remove and rename
        /// them by position, so the order is taken from their indices; the entries do nothing in this stand-in.</summary>
        private static readonly string[] DefaultMenu =
        {
            "Cut", "Copy", "Paste", "Paste Special...", "-", "Insert...", "Delete...", "Clear Contents", "-", "-",
            "Insert Comment", "Edit Comment", "Delete Comment", "Show Comment", "Hide Comment",
            "-", "Format Cells...", "Row Height...", "Column Width...", "Hide", "Unhide",
            "-", "Sort Ascending", "Sort Descending", "-", "Hyperlink...", "Remove Hyperlink",
        };

        public event CellBeginEditEventHandler CellBeginEdit;
        public event CellEndEditEventHandler CellEndEdit;
        public event RangeSelectionChangedEventHandler RangeSelectionChanged;
        public event ShowErrorEventHandler ShowError;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IWorkbookSet ActiveWorkbookSet { get; private set; }

        /// <summary>The workbook shown; setting it shows its first sheet with A1 selected.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IWorkbook ActiveWorkbook
        {
            get => activeWorkbook;
            set
            {
                activeWorkbook = value;
                if (value != null) ActiveWorkbookSet = value.WorkbookSet;
                ActiveWorksheet = value != null && value.Worksheets.Count > 0 ? value.Worksheets[0] : null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IWorksheet ActiveWorksheet
        {
            get => rangeSelection?.Worksheet;
            set => Select(value?.Cells[0, 0]);
        }

        /// <summary>The selected cells of the active sheet.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRange RangeSelection => rangeSelection;

        /// <summary>The first cell of the selection.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRange ActiveCell => rangeSelection?[0, 0];

        public IWorksheetWindowInfo ActiveWorksheetWindowInfo => ActiveWorksheet?.WindowInfo;

        public IWorkbookWindowInfo ActiveWorkbookWindowInfo => this;

        /// <summary>The saved state of the workbook set as the designer wrote it; kept as it is given.</summary>
        [Browsable(false)]
        public string WorkbookSetState { get; set; }

        public bool DisplayWorkbookTabs { get; set; } = true;
        public bool DisplayHorizontalScrollBar { get; set; } = true;
        public bool DisplayVerticalScrollBar { get; set; } = true;

        /// <summary>The sets locked through the view, so that ReleaseLock frees the set that was locked even when the
        /// active workbook (077 VallaliaExcelEditControl) was replaced by one of another set meanwhile.</summary>
        private readonly System.Collections.Generic.Stack<IWorkbookSet> lockedSets = new System.Collections.Generic.Stack<IWorkbookSet>();

        public void GetLock()
        {
            ActiveWorkbookSet.GetLock();
            lockedSets.Push(ActiveWorkbookSet);
        }

        public void ReleaseLock() => lockedSets.Pop().ReleaseLock();

        /// <summary>Selects a range of the active workbook and raises RangeSelectionChanged.</summary>
        internal void Select(IRange range)
        {
            rangeSelection = range;
            if (range != null) RangeSelectionChanged?.Invoke(this, new RangeSelectionChangedEventArgs(range));
        }

        /// <summary>Puts a text into the active cell as a user edit would: a text starting with '=' becomes a formula.
        /// CellBeginEdit may cancel it; an invalid formula is reported through ShowError.</summary>
        internal void Edit(string text)
        {
            var cell = ActiveCell;
            if (cell == null) return;
            var begin = new CellBeginEditEventArgs();
            CellBeginEdit?.Invoke(this, begin);
            if (begin.Cancel) return;
            try
            {
                cell.Formula = text;
            }
            catch (Exception ex)
            {
                var error = new ShowErrorEventArgs(ex.Message);
                ShowError?.Invoke(this, error);
                if (!error.Handled) MessageBox.Show(this, error.Message);
            }
            CellEndEdit?.Invoke(this, new CellEndEditEventArgs());
        }
    }

    /// <summary>The bar that shows and edits the active cell's formula of a workbook view.</summary>
    [DesignerCategory("code")]
    public class FormulaBar : Control
    {
        private readonly TextBox _textbox = new TextBox { Dock = DockStyle.Fill };

        public FormulaBar()
        {
            Controls.Add(_textbox);
            _textbox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { StartEdit(_textbox.Text); e.Handled = true; }
            };
        }

        /// <summary>The workbook view beside this bar in the same container.</summary>
        private WorkbookView View => Parent?.Controls.OfType<WorkbookView>().FirstOrDefault();

        /// <summary>Writes the text into the view's active cell.</summary>
        private void StartEdit(string text) => View?.Edit(text);
    }
}
