using System.Linq;
using C1.Win.C1FlexGrid;
using Vallalia.Kanzlei;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    /// <summary>
    /// The calculator (adding-machine tape) as the comments window and the sticky note open it: 077 RechenmaschineDialog makes
    /// Text20.RechenmaschineControl, whose InitializeComponent reads its tape grid's layout from the control's resources.
    /// </summary>
    public class RechenmaschineTests
    {
        [Fact]
        public void TheDialogMakesTheCalculatorWithItsTapeColumns()
        {
            using (var dialog = new RechenmaschineDialog(null))
            {
                var grid = (C1FlexGridBase)dialog.Controls.Find("verlaufGrid", true).Single();
                Assert.Equal(new[] { "Zeichen", "Formel", "Text" }, grid.Cols.Cast<Column>().Skip(grid.Cols.Fixed).Select(c => c.Name).ToArray());
            }
        }
    }
}
