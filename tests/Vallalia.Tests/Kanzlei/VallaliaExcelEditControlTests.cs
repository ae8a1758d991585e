using System.Linq;
using System.Windows.Forms;
using Vallalia.Kanzlei.Excel;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The Excel template editor's context menu: "Zellen einfügen..." opens ZellenEinfuegen, whose OK inserts cells at the
    /// view's selection (A1) and moves the cells below it down, leaving the neighbouring column as it is.
    /// </summary>
    public class VallaliaExcelEditControlTests
    {
        [Fact]
        public void InsertCellsDialogShiftsTheCellsDown()
        {
            using (var control = new VallaliaExcelEditControl())
            using (var timer = new Timer { Interval = 200 })
            {
                var cells = control.WorkbookView.ActiveWorksheet.Cells;
                cells["A1"].Value = "Kopf";
                cells["A2"].Value = 5.0;
                cells["B1"].Value = "Nachbar";

                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ZellenEinfuegen>().FirstOrDefault();
                    if (dialog == null) return;
                    timer.Stop();
                    ((RadioButton)dialog.Controls.Find("nachUnten", true)[0]).Checked = true;
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                control.WorkbookView.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Zellen einfügen...").PerformClick();

                Assert.Null(cells["A1"].Value);
                Assert.Equal("Kopf", cells["A2"].Value);
                Assert.Equal(5.0, cells["A3"].Value);
                Assert.Equal("Nachbar", cells["B1"].Value);
            }
        }
    }
}
