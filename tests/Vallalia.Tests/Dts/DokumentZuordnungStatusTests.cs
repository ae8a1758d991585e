using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Vallalia.Tests.Dts
{
    /// <summary>
    /// The status window that the document assignment (082 DokumentZuordnung, BelegMasterTransfer) keeps open while
    /// it fetches documents: the text and progress it is given, and closing it on shut-down.
    /// </summary>
    public class DokumentZuordnungStatusTests
    {
        [Fact]
        public void StatusShowsTextAndProgressAndClosesOnShutDown()
        {
            var status = new global::DokumentZuordnung.Status();
            status.StatusText = "Dokumente werden abgerufen";
            status.MaxProgress = 2;
            status.IncProgress();

            var form = (Form)typeof(global::DokumentZuordnung.Status).GetField("x", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(status);
            var bar = form.Controls.OfType<ProgressBar>().Single();
            Assert.True(form.Visible);
            Assert.Equal("Dokumente werden abgerufen", form.Controls.OfType<Label>().Single().Text);
            Assert.Equal(1, bar.Value);
            Assert.Equal(2, bar.Maximum);

            status.ShutDown();
            Assert.True(form.IsDisposed);
        }
    }
}
