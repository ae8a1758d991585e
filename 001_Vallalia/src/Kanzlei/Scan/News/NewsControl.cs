using System;
using System.Diagnostics;
using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.Scan.News
{
    /// <summary>
    /// The news pane of the client window (not in the first commit; written from its caller frm_Mandant): the
    /// portal's news and slides of WebView2NewsControl, started for the signed-in account.
    /// </summary>
    internal class NewsControl : Vallalia.AspClient.News.WebView2NewsControl
    {
        private AuthInfo _auth;

        internal void Initialize(AuthInfo auth)
        {
            _auth = auth ?? throw new ArgumentNullException(nameof(auth));
        }

        /// <summary>Loads the news page; a failure is traced, the window goes on without news.</summary>
        internal async void LoadVallaliaNews()
        {
            try
            {
                await Start(_auth);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }
    }
}
