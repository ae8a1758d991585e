using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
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

        [Fact]
        public void RoundingUpANegativeAmountGivesItsCeiling()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var dialog = new RechenmaschineDialog(null))
                {
                    dialog.Show();
                    // "Zwei Nachkommastellen", "Generell aufrunden".
                    ((ComboBox)dialog.Controls.Find("kommaComboBox", true).Single()).SelectedIndex = 3;
                    ((ComboBox)dialog.Controls.Find("rundungComboBox", true).Single()).SelectedIndex = 2;
                    foreach (string name in new[] { "einsButton", "kommaButton", "zweiButton", "dreiButton", "vierButton", "vorzeichenButton", "additionButton" })
                        ((Button)dialog.Controls.Find(name, true).Single()).PerformClick();
                    Assert.Equal("-1,23", dialog.Controls.Find("summeTextBox", true).Single().Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
