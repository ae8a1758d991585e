using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    /// <summary>
    /// Deletes the cells of workbookView.RangeSelection on OK: the cells behind them move left or up
    /// into their place, or the whole rows or columns of the selection are deleted.
    /// </summary>
    internal class ZellenLoeschen : ZellenVerschiebenForm
    {
        public ZellenLoeschen(WorkbookView workbookView)
            : base(workbookView, "Zellen löschen", "Löschen", "nachLinks", "Zellen nach links verschieben", "nachOben", "Zellen nach oben verschieben")
        {
        }

        protected override void Ausfuehren(IRange range, bool ganzeZeile, bool ganzeSpalte, bool nachLinks)
        {
            if (ganzeZeile)
                range.EntireRow.Delete(DeleteShiftDirection.Up);
            else if (ganzeSpalte)
                range.EntireColumn.Delete(DeleteShiftDirection.Left);
            else
                range.Delete(nachLinks ? DeleteShiftDirection.Left : DeleteShiftDirection.Up);
        }
    }
}
