// Written from its caller (063's PortalUpload): the portal sign-in of an office client, run through the
// scan client's sign-in (072's AuthManager, anmeldung.php at its PortalServer setting) and waited for.
using System;
using System.Threading;
using Vallalia.Portal.Connection;
using ScanAuthInfo = Vallalia.Kanzlei.Scan.Portal.Connection.AuthInfo;
using ScanAuthManager = Vallalia.Kanzlei.Scan.Portal.Connection.AuthManager;

namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// One sign-in at the portal for the data of an AuthInfo.
    /// </summary>
    public class LoginRequest
    {
        private readonly AuthInfo auth;

        public LoginRequest(AuthInfo auth)
        {
            this.auth = auth ?? throw new ArgumentNullException(nameof(auth));
        }

        /// <summary>
        /// Signs in and blocks until the portal answered; returns the request's AuthInfo filled with the session,
        /// throws with the portal's reason when the sign-in is refused.
        /// </summary>
        public AuthInfo StartLoginSync()
        {
            // guess: an office client without a portal account of its own signs in with the office GUID as portal and
            // its client number as user
            string portal = string.IsNullOrEmpty(auth.PortalID) ? auth.KanzleiGuid.ToString() : auth.PortalID;
            string user = string.IsNullOrEmpty(auth.UserId) ? auth.Mandant.ToString() : auth.UserId;

            var scanAuth = new ScanAuthInfo();
            scanAuth.AuthData(portal, user, auth.Passwort ?? string.Empty);

            string error = null;
            bool finished = false;
            using (var done = new ManualResetEvent(false))
            {
                new ScanAuthManager().Authenticate(scanAuth, (status, message) =>
                {
                    if (status == AuthenticationStatusEnum.Error)
                        error = message;
                    else if (status == AuthenticationStatusEnum.MaintenanceWork)
                        error = message;
                    else if (status == AuthenticationStatusEnum.FinishLogin || status == AuthenticationStatusEnum.FinishError)
                    {
                        finished = true;
                        done.Set();
                    }
                    if (status == AuthenticationStatusEnum.MaintenanceWork)
                        done.Set();
                }, url =>
                {
                    error = "Eine Aktualisierung ist notwendig: " + url;
                    done.Set();
                });
                if (!done.WaitOne(TimeSpan.FromMinutes(2)))
                    throw new TimeoutException("Das Portal hat auf die Anmeldung nicht geantwortet.");
            }

            if (!finished || error != null || !scanAuth.IsLogin)
                throw new InvalidOperationException("Anmeldung am Portal fehlgeschlagen: " + (error ?? "keine Sitzung"));

            auth.SessionID = scanAuth.SessionId;
            auth.PortalID = portal;
            auth.Portal = portal;
            auth.UserId = user;
            auth.Username = scanAuth.FullName;
            auth.UserPerm = scanAuth.UserPerm;
            auth.Belegmaster = scanAuth.RechteBm;
            auth.DTS = scanAuth.RechteDts;
            return auth;
        }
    }
}
