using System;
using System.Web;
using System.Windows.Forms;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs
{
    /// <summary>
    /// Shows the online service's sign-in page. When the page sends the browser to the redirect address named in
    /// the request, the dialog reads code, id token and states from that address and closes with OK.
    /// </summary>
    public class TorderelAuthorizationDialog : Form
    {
        private readonly Uri requestUri;
        private readonly string redirectUri;
        private readonly WebBrowser browser;

        public TorderelAuthorizationDialog(Uri requestUri)
        {
            this.requestUri = requestUri;
            this.redirectUri = HttpUtility.ParseQueryString(requestUri.Query)["redirect_uri"];

            browser = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
            browser.Navigating += Browser_Navigating;
            Controls.Add(browser);
            Text = "Anmeldung bei TORDEREL online";
            Width = 800;
            Height = 700;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The sign-in answer, set once the redirect address was reached.
        /// </summary>
        public TorderelAuthorization Response { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            browser.Navigate(requestUri);
        }

        private void Browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (string.IsNullOrEmpty(redirectUri) || e.Url == null
                || !e.Url.AbsoluteUri.StartsWith(redirectUri, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            e.Cancel = true;
            Response = TorderelRequestManager.ReadAuthorizationResponseString(e.Url.Query + e.Url.Fragment);
            DialogResult = string.IsNullOrEmpty(Response.Code) ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
    }
}
