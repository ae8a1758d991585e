using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Kanzlei.Text20;
using Vallalia.Kanzlei.Txt;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>The editor's context menu, loaded by name (ContextMenuEx) and attached to the inner text control.</summary>
    public class VallaliaTextContextMenu20Tests
    {
        [Fact]
        public void MenuCutsAndPastesTheSelection()
        {
            using (var textControl = new VallaliaTextControl20 { Size = new Size(400, 200) })
            using (var menu = new VallaliaTextContextMenu20 { TextControl = textControl })
            {
                var box = (RichTextBox)textControl.InternalControl;
                Assert.IsType(RuntimeLoader.GetTypeContextMenu(), box.ContextMenuStrip);

                box.Text = "Hallo Welt";
                box.Select(6, 4);
                Item(menu, "Ausschneiden").PerformClick();
                Assert.Equal("Hallo ", box.Text);

                box.Select(0, 0);
                Item(menu, "Einfügen").PerformClick();
                Assert.Equal("WeltHallo ", box.Text.TrimEnd('\n'));
            }
        }

        [Fact]
        public void ASelectionCanBeCopied()
        {
            using (var textControl = new VallaliaTextControl20 { Size = new Size(400, 200) })
            {
                var box = (RichTextBox)textControl.InternalControl;
                box.Text = "Hallo Welt";
                box.Select(6, 4);
                Assert.True(textControl.CanCopy);
            }
        }

        private static ToolStripItem Item(ToolStrip menu, string text) => menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
    }
}
