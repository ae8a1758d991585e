using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Net.Proxy;
using Xunit;
using Path = System.IO.Path;

namespace Vallalia.Tests.Toolkit
{
    public class ProxySettingsTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TheSettingsControlSubmitsIntoTheInstallationsConfigurationOnlyWhenValid()
        {
            var root = Path.Combine(Path.GetTempPath(), "vallalia-proxy-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(root, "winhmd", "programm"));
            try
            {
                using (var control = new ProxySettingsControl())
                {
                    control.ShowSettings(ProxySettings.GetSettings(root));
                    Find<CheckBox>(control, "cbUseProxy").Checked = true;
                    Find<CheckBox>(control, "cbUseIESettings").Checked = false;
                    Find<TextBox>(control, "txtServer").Text = "";

                    Assert.False(control.SubmitSettings());
                    Assert.False(ProxySettings.GetSettings(root).UseProxy);

                    Find<TextBox>(control, "txtServer").Text = "proxy.kanzlei.local";
                    Find<NumericUpDown>(control, "numPort").Value = 3128;
                    Assert.True(control.SubmitSettings());
                }

                var saved = ProxySettings.GetSettings(root);
                Assert.True(saved.UseProxy);
                Assert.False(saved.UseIESettings);
                Assert.Equal("proxy.kanzlei.local", saved.Server);
                Assert.Equal(3128, saved.Port);
                Assert.False(saved.UseCredentials);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
