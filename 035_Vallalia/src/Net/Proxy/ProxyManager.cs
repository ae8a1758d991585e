/*
 * Entry points for the proxy settings dialog: one overload loads settings for the given laufwerk
 * first, the other uses the caller's settings; both return the modal result.
 */
namespace Vallalia.Net.Proxy
{
    using System.Windows.Forms;

    public static class ProxyManager
    {
        public static DialogResult ShowProxySettingsDialog(IWin32Window owner, string laufwerk)
        {
            var proxySettings = ProxySettings.GetSettings(laufwerk);
            return ProxyDialog.ShowDialog(owner, proxySettings);
        }

        public static DialogResult ShowProxySettingsDialog(IWin32Window owner, ProxySettings proxySettings)
        {
            return ProxyDialog.ShowDialog(owner, proxySettings);
        }
    }
}
