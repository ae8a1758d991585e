using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The stack view of the batch scan (104 StapelScanControl): the pages up to the next separator
    /// sheet form the next document.
    /// </summary>
    public class StapelScanControlTests
    {
        [Fact]
        public void AutoSelectTakesThePagesUpToTheSeparatorAfterTheFirstPage()
        {
            using (var control = new StapelScanControl { Properties = new StapelScanProperties() })
            {
                var pages = new[] { "sep1", "p1", "p2", "sep2", "p3" }.Select(n => new StapelScanImage("/nonexistent/" + n + ".tif", new Bitmap(8, 8))
                {
                    ImageType = n.StartsWith("sep") ? StapelScanImageTypeEnum.Seperator : StapelScanImageTypeEnum.Document
                }).ToArray();
                foreach (var page in pages)
                    control.AddImage(page);

                Assert.True(control.AutoSelect(false));
                Assert.Equal(new[] { "sep1.tif", "p1.tif", "p2.tif", "sep2.tif" }, control.Selected.Select(i => i.Name));
                Assert.Equal(5, control.CountDocuments);
            }
        }

        [Fact]
        public void ClearReleasesTheTilesAndThePagesCanBeShownAgain()
        {
            using (var control = new StapelScanControl { Properties = new StapelScanProperties() })
            {
                var pages = new[] { "p1", "p2" }.Select(n => new StapelScanImage("/nonexistent/" + n + ".tif", new Bitmap(8, 8))).ToArray();
                foreach (var page in pages)
                    control.AddImage(page);
                var tiles = Tiles(control).ToList();
                Assert.Equal(2, tiles.Count);

                control.Clear();

                Assert.All(tiles, t => Assert.True(t.IsDisposed));
                // the allocation window shows a folder's pages again when the folder is chosen again
                foreach (var page in pages)
                    control.AddImage(page);
                Assert.Equal(2, control.CountDocuments);
            }
        }

        private static IEnumerable<SelectableImageControl> Tiles(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => c is SelectableImageControl tile ? new[] { tile } : Tiles(c));
        }
    }
}
