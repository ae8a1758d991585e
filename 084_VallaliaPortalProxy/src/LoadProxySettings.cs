/*
 * Turns the values held in Settings into the process-wide default proxy used by WebRequest: the
 * system proxy, a custom server and port, or none, optionally with user credentials. Settings must
 * be loaded or edited before SetProxySettings is called for a change to take effect.
 */
namespace Vallalia.Portal.Proxy
{
    using System.Net;

    /// <summary>
    /// Class to Load Proxy settings.
    /// </summary>
    public static class LoadProxySettings
    {
        /// <summary>
        /// Sets Proxy Settings. Static method.
        /// </summary>
        public static void SetProxySettings()
        {
            if (Settings.UseProxy)
            {
                IWebProxy proxy;
                if (Settings.UseIESettings)
                {
                    proxy = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    WebProxy customProxy = new WebProxy(Settings.Server, Settings.Port);
                    proxy = customProxy;
                }
                if (Settings.UsePassword)
                {
                    // Credentials go onto whichever proxy was chosen, system or custom.
                    proxy.Credentials = new NetworkCredential(Settings.User, Settings.Password);
                }
                if (proxy != null)
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
            }
            else
            {
                WebRequest.DefaultWebProxy = null;
            }
        }
    }
}
