/*
 * Shows a portal report page for a logged-in user: the constructor stores the login data, and once
 * the form is shown the docked web browser loads a URL built from that data and the current UI
 * language.
 */
using System;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.Scan
{
    public partial class UserLoginReport : Form
    {
        private AuthInfo auth;

        public UserLoginReport(AuthInfo auth)
        {
            InitializeComponent();

            this.auth = auth;
        }

        /// <summary>
        /// Loading starts only after the base class has raised Shown, so the window is already
        /// visible while the page loads.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.Navigate();
        }

        /// <summary>
        /// Navigiert zur Seite des UserLoginReport
        /// </summary>
        private void Navigate()
        {
            // User and Kanzlei are URL-encoded, but the session ID is inserted unencoded.
            var options = string.Format("{0}/{1}?userid={2}&sessID={3}&portal={4}&lang={5}",
                Portal.Connection.Properties.Settings.Default.PortalServer,
                "vallaliaReport.php",
                System.Web.HttpUtility.UrlEncode(auth.User),
                auth.SessionId,
                System.Web.HttpUtility.UrlEncode(auth.Kanzlei),
                System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

            this.userLoginReportWebBrowser.Navigate(new Uri(options));
        }
    }
}
