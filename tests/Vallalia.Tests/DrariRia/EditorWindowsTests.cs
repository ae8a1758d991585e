using System.Linq;
using DrariRia.Controls.Edit;
using DrariRia.Design;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.DrariRiaParts
{
    /// <summary>
    /// The client editor (Editor.ShowDialogMandant opens MandantForm with EditMandantControl) and the account editor
    /// (SachkontoEditor.Edit opens KontenindexForm with EditKontenindexControl) are created as their callers create them;
    /// loading their data opens a pool with the signed-in clerk's credentials, which stays in force.
    /// </summary>
    public class EditorWindowsTests
    {
        [Fact]
        public void TheClientEditorIsCreated()
        {
            using (var form = new MandantForm("W:", 1))
                Assert.Contains(form.Controls.Cast<System.Windows.Forms.Control>(), c => c is EditMandantControl);
        }

        [Fact]
        public void TheAccountEditorIsCreated()
        {
            using (var form = new KontenindexForm("W:", 4400, null, false))
                Assert.Contains(form.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => c.Controls.Cast<System.Windows.Forms.Control>().Prepend(c)),
                    c => c is EditKontenindexControl);
        }
    }
}
