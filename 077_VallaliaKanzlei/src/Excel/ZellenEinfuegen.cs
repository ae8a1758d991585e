using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Inserts cells at workbookView.RangeSelection on OK: the selected cells and those behind them
    /// move right or down by the size of the selection, or whole rows or columns are inserted.
    /// </summary>
    internal class ZellenEinfuegen : ZellenVerschiebenForm
    {
        public ZellenEinfuegen(WorkbookView workbookView)
            : base(workbookView, "Zellen einfügen", "Einfügen", "nachRechts", "Zellen nach rechts verschieben", "nachUnten", "Zellen nach unten verschieben")
        {
        }

        protected override void Ausfuehren(IRange range, bool ganzeZeile, bool ganzeSpalte, bool nachRechts)
        {
            if (ganzeZeile)
                range.EntireRow.Insert(InsertShiftDirection.Down);
            else if (ganzeSpalte)
                range.EntireColumn.Insert(InsertShiftDirection.Right);
            else
                range.Insert(nachRechts ? InsertShiftDirection.Right : InsertShiftDirection.Down);
        }
    }
}
