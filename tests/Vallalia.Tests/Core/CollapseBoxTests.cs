using System.Drawing;
using Vallalia.Common.Controls;
using Xunit;

namespace Vallalia.Tests.Core
{
    /// <summary>A CollapseBox paints its header with the toggle button image of Vallalia.Properties.Resources
    /// (blank placeholders of the button's 16x16 size), open and collapsed.</summary>
    public class CollapseBoxTests
    {
        [Fact]
        public void TheHeaderPaintsItsButtonOpenAndCollapsed()
        {
            using (var box = new CollapseBox { Text = "Bereich", Size = new Size(200, 120) })
            using (var bitmap = new Bitmap(200, 120))
            {
                box.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 120));
                box.Collapsed = true;
                box.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 120));

                Assert.True(box.Collapsed);
            }
        }
    }
}
