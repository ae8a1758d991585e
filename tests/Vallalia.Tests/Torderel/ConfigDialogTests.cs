using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Config;
using Xunit;

namespace Vallalia.Tests.Torderel
{
    /// <summary>The TORDEREL configuration dialog (TorderelConfig.ShowConfigDialog) shows the EODB database of torderel.cfg.</summary>
    public class ConfigDialogTests
    {
        [Fact]
        public void TheDialogShowsTheConfiguredDatabase()
        {
            string laufwerk = Path.Combine(Path.GetTempPath(), "torderelcfg_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(laufwerk, "winhmd", "programm"));
            File.WriteAllText(Path.Combine(laufwerk, "winhmd", "programm", "torderel.cfg"), "[Databases]\r\neodb=EODB_Kanzlei\r\n");
            try
            {
                using (var dialog = new ConfigDialog(laufwerk))
                    Assert.Contains(dialog.Controls.OfType<TextBox>(), t => t.Text == "EODB_Kanzlei");
            }
            finally
            {
                Directory.Delete(laufwerk, true);
            }
        }
    }
}
