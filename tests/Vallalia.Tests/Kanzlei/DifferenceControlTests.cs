using System.Drawing;
using System.Linq;
using C1.C1Preview;
using C1.Win.C1Preview;
using Vallalia.Kanzlei.Text20;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The comparison of two letter versions (DifferenceControl): a changed line is split into the words both versions
    /// share, shown plain, and the differing words, shown on yellow.
    /// </summary>
    public sealed class DifferenceControlTests
    {
        [Fact]
        public void WordsBothVersionsShareAreNotMarkedAsChanged()
        {
            using (var control = new DifferenceControl())
            {
                control.DisplayText("Alpha Bravo Delta Kilo Echo", "Alpha Bravo Lima Delta Echo", "Aktuell", "Vorgänger");

                var preview = control.Controls.Find("c1PrintPreviewControl", true).OfType<C1PrintPreviewControl>().Single();
                var table = ((C1PrintDocument)preview.Document).Body.Children.OfType<RenderTable>().Single();
                // row 0 and 1 are the headings, column 1 the current text and column 3 the earlier one
                string Geaendert(int col) => string.Concat(((RenderParagraph)table.Cells[2, col].RenderObject).Content
                    .Where(t => t.Style.BackColor == Color.Yellow).Select(t => t.Text));

                Assert.Equal("Kilo ", Geaendert(1));
                Assert.Equal("Lima ", Geaendert(3));
            }
        }
    }
}
