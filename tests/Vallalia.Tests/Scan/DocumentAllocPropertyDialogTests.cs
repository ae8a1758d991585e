using System.Windows.Forms;
using Vallalia.Kanzlei.Scan;
using Xunit;

namespace Vallalia.Tests.Scan
{
    /// <summary>
    /// The batch scan's settings dialog (104 DocumentAllocPropertyDialog): the folder box is bound to the
    /// document folder setting; "Abbruch" keeps the folder that was set.
    /// </summary>
    public class DocumentAllocPropertyDialogTests
    {
        [Fact]
        public void AFolderPickedAndThenAbortedLeavesTheDocumentFolderAsItWas()
        {
            var settings = Vallalia.Kanzlei.Scan.Properties.Settings.Default;
            string before = settings.DocumentPath;
            using (var dialog = new DocumentAllocPropertyDialog())
            {
                dialog.Show();
                // the folder dialog's pick goes into the bound box as its OK does
                dialog.Controls["_txDocumentFolder"].Text = "/tmp/abgelehnt";
                Assert.Equal("/tmp/abgelehnt", settings.DocumentPath);

                ((Button)dialog.Controls["_btAbort"]).PerformClick();
            }

            Assert.Equal(before, settings.DocumentPath);
        }
    }
}
