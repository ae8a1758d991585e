using System.Windows.Forms;
using SpreadsheetGear.Windows.Forms;
using Vallalia.Beratung;
using Xunit;

namespace Vallalia.Tests.Beratung
{
    /// <summary>
    /// The placeholder detection of the Excel template editor: while a cell is edited, the view holds the cell editor's
    /// TextBox, and a check at its caret selects the placeholder there.
    /// </summary>
    public class BausteinKuerzelDetectionTests
    {
        [Fact]
        public void ACheckInTheCellEditorReportsThePlaceholderAtTheCaret()
        {
            var kuerzel = new BausteinKuerzelCollection(string.Empty, false);
            using (var view = new WorkbookView())
            using (var editor = new Control())
            {
                BausteinKuerzelDetection detection = BausteinKuerzelDetection.GetDetectionSsg(string.Empty, view, kuerzel);
                var box = new TextBox { Text = "Köln, den #Today#" };
                editor.Controls.Add(box);
                view.Controls.Add(editor);
                box.Select(12, 0);

                detection.CheckSelectBaustein();

                Assert.Equal("#Today#", detection.Selected.CompleteText);
                Assert.Equal("#Today#", box.SelectedText);
            }
        }
    }
}
