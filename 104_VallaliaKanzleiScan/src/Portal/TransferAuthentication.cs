/*
 * Authenticates the program against a remote web service over HTTP and carries the outcome in a
 * TransferAuthentication object. The static manager builds query URLs, reads the reply as UTF-8
 * text into a StringBuilder and hands it to one of the public constructors. Any exception during
 * the request is turned into an instance that carries only an error message instead. Every reply
 * passes through the private constructor. It treats a "FEHLER:" prefix as an error and otherwise
 * splits the pipe-separated reply into session id, rights or portal, and an optional user id.
 * CheckAuthentication asks the manager whether the stored session is still valid and, if it is
 * not, signs in again in the office or through a dialog.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace Vallalia.Kanzlei.Scan.Portal
{
    #region class TransferAuthentication

    internal class TransferAuthentication
    {
        /// <summary>
        /// Settings the instance was built from; only the settings-based constructor assigns it.
        /// </summary>
        public Einstellungen Einst { get; set; }
        /// <summary>
        /// Copied from the settings' InternBM flag; IsAuthenticated returns true for such an
        /// instance without asking the server.
        /// </summary>
        public bool InternerBM { get; private set; }

        /// <summary>
        /// Builds an instance from settings alone, with no portal, user, session id or error
        /// message, so IsErrorOccured is false.
        /// </summary>
        public TransferAuthentication(Einstellungen Einst)
        {
            InternerBM = Einst.InternBM;
            this.Einst = Einst;
        }

        /// <summary>
        /// Sent as the version query parameter by both sign-in requests, but not by the session
        /// check.
        /// </summary>
        public const int CURRENT_VERSION = 3;

        private string _portal;
        private string _userid;

        private string _guid;

        private string _rights;
        private string _errMsg;
        private string _server;
        private bool _inKanzlei;
        private int _activated;
        private int _mand;
        private string _guidKanzlei;

        /// <summary>
        /// Wraps an already known session: the session id is stored as given and not parsed, the
        /// instance is not in the office, and rights default to "1".
        /// </summary>
        public TransferAuthentication(string Portal, string User, string SessionID, string server)
        {
            _portal = Portal;
            _userid = User;
            _guid = SessionID;
            _server = server;
            _inKanzlei = false;
            _rights = "1";
        }

        /// <summary>
        /// Ungültige Anmeldung
        /// </summary>
        /// <param name="Portal">Portalkennung</param>
        /// <param name="User">Userkennung</param>
        /// <param name="ExceptionMessage">Exceptionmeldung</param>
        public TransferAuthentication(string Portal, string User, string ExceptionMessage)
            : this(Portal, User, 0, new StringBuilder("FEHLER: " + ExceptionMessage), "", null, 0, false)
        {
        }

        /// <summary>
        /// Ungültige Anmeldung, vallalia.BelegMaster läuft in der Kanzlei
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="ExceptionMessage">Exceptionmeldung</param>
        public TransferAuthentication(int Mandant, string ExceptionMessage)
            : this(null, null, Mandant, new StringBuilder("FEHLER: " + ExceptionMessage), "", null, 0, true)
        {
        }

        /// <summary>
        /// vallalia.BelegMaster läuft nicht in der Kanzlei
        /// </summary>
        /// <param name="Portal">Portalkennung</param>
        /// <param name="User">Userkennung</param>
        /// <param name="Response">Antwort des Servers</param>
        /// <param name="Server">URL des Documentenmanagers</param>
        public TransferAuthentication(string Portal, string User, StringBuilder Response, string Server)
            : this(Portal, User, 0, Response, Server, null, 1, false)
        {
        }

        /// <summary>
        /// vallalia.BelegMaster läuft in der Kanzlei
        /// </summary>
        /// <param name="Mandant">Mandantennummer</param>
        /// <param name="KanzleiGuid">GUID der Kanzlei, wenn VallaliaBelegMaster in der Kanzlei läuft</param>
        public TransferAuthentication(int Mandant, StringBuilder Response, string Server, string KanzleiGuid, int Activated)
            : this(null, null, Mandant, Response, Server, KanzleiGuid, Activated, true)
        {
            
        }

        /// <summary>
        /// All response-carrying constructors delegate here, so error detection and reply parsing
        /// happen in one place.
        /// </summary>
        private TransferAuthentication(string Portal, string User, int Mandant, StringBuilder Response, string Server, string KanzleiGuid, int Activated, bool InKanzlei)
        {
            _portal = Portal;
            _userid = User;
            _mand = Mandant;
            _server = Server;
            _activated = Activated;
            _inKanzlei = InKanzlei;
            _guidKanzlei = KanzleiGuid;

            // The length test must come first because ToString(0, 7) throws on shorter text; the
            // prefix match ignores case, so "fehler:" also counts.
            if (Response.Length >= 7 &&
                Response.ToString(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
            {
                // Strips the prefix and leading blanks, so "FEHLER:   timeout" becomes the message
                // "timeout".
                _errMsg = Response.ToString(7, Response.Length - 7).TrimStart(' ');
            }
            else
            {
                initResponse(Response.ToString());
            }
        }

        public string Portal
        {
            get { return _portal; }
        }

        public string User
        {
            get { return _userid; }
        }

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string GuidKanzlei
        {
            get { return _guidKanzlei; }
        }

        public int Activated
        {
            get { return _activated; }
        }

        public bool InKanzlei
        {
            get { return _inKanzlei; }
        }

        public int Mandant
        {
            get { return _mand; }
        }

        /// <summary>
        /// There is no separate error flag; a non-empty message is the only signal of failure.
        /// </summary>
        public bool IsErrorOccured
        {
            get { return !string.IsNullOrEmpty(_errMsg); }
        }

        public string ErrorMessage
        {
            get { return _errMsg; }
        }

        public string DocumentServer
        {
            get { return _server; }
            set { _server = value; }
        }

        /// <summary>
        /// Returns true at once while the server still accepts the session; otherwise it signs in
        /// again and adopts only the new session id, leaving all other fields unchanged.
        /// </summary>
        public bool CheckAuthentication(System.Windows.Forms.IWin32Window Owner)
        {
            bool authd = TransferAuthenticationManager.IsAuthenticated(this);
            if (!authd)
            {
                TransferAuthentication tmpAuth;

                // IsAuthenticated always returns false for in-office instances, so for them this
                // branch runs on every call.
                if (_inKanzlei)
                {
                    tmpAuth = TransferAuthenticationManager.AuthenticateKanzlei(DocumentServer, GuidKanzlei, Mandant, Activated);
                }
                else
                {
                    tmpAuth = TransferAuthenticationDialog.Authenticate(Owner);
                }
                // A new sign-in counts only if it names the same portal and user; a different
                // account returns false and keeps the old session id.
                if (tmpAuth != null && !tmpAuth.IsErrorOccured && tmpAuth.Portal == Portal && tmpAuth.User == User)
                {
                    _guid = tmpAuth.Guid;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the reply. Any failed check sets _errMsg and returns, so later fields keep their
        /// earlier values.
        /// </summary>
        private void initResponse(string response)
        {
            if (string.IsNullOrEmpty(response))
            {
                _errMsg = "Es wurde kein Rückgabewert geliefert";
                return;
            }

            string[] tmp = response.Split('|');

            // In the office at least two parts are required, otherwise exactly two; "g|1|u|x" is
            // therefore valid in the office but rejected outside it.
            if ((_inKanzlei && tmp.Length < 2) || (!_inKanzlei && tmp.Length != 2))
            {
                _errMsg = "Ungültige Anzahl von Rückgabewerten";
                return;
            }
            // The first part is the session id and must be exactly 32 characters long.
            if (tmp[0].Length != 32)
            {
                _errMsg = "Ungültige Anmeldekennung";
                return;
            }
            // The second part passes if it is "1" or at least five characters long: "0" or "12"
            // fail, "12345" passes. In the office this part is the portal, so it must pass the
            // same test.
            if (tmp[1] != "1"
                && tmp[1].Length < 5)
            {
                _errMsg = "Sie haben keine Rechte, Dokumente über vallalia.BelegMaster zu verarbeiten";
                return;
            }
            _guid = tmp[0];
            if (_inKanzlei)
            {
                // In the office the second part is the portal name and rights are fixed at "1";
                // outside, it is the rights string.
                _portal = tmp[1];
                _rights = "1";
            }
            else
            {
                _rights = tmp[1];
            }

            // Only a reply of exactly three parts sets the user id; with four or more parts the
            // user stays unset.
            if (_inKanzlei && tmp.Length == 3)
            {
                if (string.IsNullOrEmpty(tmp[2]))
                {
                    // At this point the session id and portal are already stored, yet the instance
                    // reports an error.
                    _errMsg = "Es wurde keine UserID geliefert";
                    return;
                }
                _userid = tmp[2];
            }
        }
    }
    #endregion

    #region class TransferAuthenticationManager
    /// <summary>
    /// Performs the HTTP requests for sign-in and session checks and converts replies and
    /// exceptions into TransferAuthentication instances.
    /// </summary>
    internal static class TransferAuthenticationManager
    {
        /// <summary>
        /// Fixed base address for user sign-in and session checks; the relative paths below are
        /// appended to it with a slash.
        /// </summary>
        private const string VALLALIA_WEB = "https://www.portal.example";
        private const string STR_PRG_PATH = "beleg.master/auth.php";
        private const string STR_PRG_PATH_KANZLEI = "beleg.master/auth_kanzlei.php";
        private const string STR_PRG_PATH_CHECK = "beleg.master/check_login.php";

        /// <summary>
        /// Anmeldung am Authentifizierungsserver
        /// </summary>
        /// <param name="Portal">Portalkennung</param>
        /// <param name="User">Benutzerkennung</param>
        /// <param name="MD5Passwort">MD5 codiertes Passwort</param>
        /// <returns>Ergebnis der Anmeldung, wenn IsAuthenticated dann true</returns>
        public static TransferAuthentication AuthenticateMandant(string Portal, string User, string MD5Passwort)
        {
            try
            {
                // Portal and user are null-safe and percent-escaped; the password hash is inserted
                // as given.
                WebRequest wr = WebRequest.Create(string.Format("{0}/{1}?portal={2}&userid={3}&passwd={4}&version={5}",
                    VALLALIA_WEB, STR_PRG_PATH, Uri.EscapeDataString(Portal ?? string.Empty), Uri.EscapeDataString(User ?? string.Empty), MD5Passwort, TransferAuthentication.CURRENT_VERSION));

                StringBuilder logStr = new StringBuilder();

                using (HttpWebResponse hwr = (HttpWebResponse)wr.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(hwr.GetResponseStream(), Encoding.UTF8))
                    {
                        // ReadLine drops the line breaks, so a reply split over lines such as
                        // "abc" and "|1" is joined to "abc|1" before parsing.
                        while (reader.Peek() != -1)
                        {
                            logStr.Append(reader.ReadLine());
                        }
                    }
                }
                // The fixed base address is stored as the document server of the result.
                return new TransferAuthentication(Portal, User, logStr, VALLALIA_WEB);
            }
            catch (Exception ex)
            {
                // Network errors, HTTP error statuses raised by GetResponse and cast failures all
                // end here as a "FEHLER: " instance, which the constructor turns back into the
                // message.
                return new TransferAuthentication(Portal, User, ex.Message);
            }
        }

        /// <summary>
        /// With InternBM set, no request is sent and the settings-based instance is returned.
        /// </summary>
        public static TransferAuthentication AuthenticateKanzlei(Einstellungen Einst)
        {
            if (Einst.InternBM)
                return new TransferAuthentication(Einst);

            return AuthenticateKanzlei(Einst.Server, Einst.KanzleiGUID.ToString(), (int)Einst.Mandant, Einst.Activated);
        }
        /// <summary>
        /// Anmeldung am Authentifizierungsserver, vallalia.BelegMaster läuft in der Kanzlei
        /// </summary>
        /// <param name="KanzleiGuid">Kanzleiguid</param>
        /// <param name="Mandant">Mandantennummer</param>
        /// <returns>Ergebnis der Anmeldung, wenn IsAuthenticated dann true</returns>
        [Obsolete("Server validieren, wenn in der Kanzlei steht - Berger inside")]
        public static TransferAuthentication AuthenticateKanzlei(string Server, string KanzleiGuid, int Mandant, int Activated)
        {
            try
            {
                // Here the server from the caller, not the fixed base address, is the base of the
                // URL.
                WebRequest wr = WebRequest.Create(string.Format("{0}/{1}?guid={2}&mdnr={3}&version={4}",
                    Server, STR_PRG_PATH_KANZLEI, KanzleiGuid, Mandant, TransferAuthentication.CURRENT_VERSION));

                StringBuilder logStr = new StringBuilder();

                using (HttpWebResponse hwr = (HttpWebResponse)wr.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(hwr.GetResponseStream(), Encoding.UTF8))
                    {
                        while (reader.Peek() != -1)
                        {
                            logStr.Append(reader.ReadLine());
                        }
                    }
                }
                // The caller's server is kept as the document server, so a later
                // CheckAuthentication signs in against the same host.
                return new TransferAuthentication(Mandant, logStr, Server, KanzleiGuid, Activated);
            }
            catch (Exception ex)
            {
                // The error instance is marked as in the office, with no portal or user.
                return new TransferAuthentication(Mandant, ex.Message);
            }
        }

        [Obsolete("Authent.InKanzlei entfernen und in TransferAuthentication den 3. Parameter zwingend machen")]
        public static bool IsAuthenticated(TransferAuthentication Authent)
        {
            // The checks run in order: missing or failed instances first, then in-office, then
            // internal, and only then the server request.
            if (Authent == null || Authent.IsErrorOccured)
            {
                return false;
            }
            if (Authent.InKanzlei)
            {
                return false;
            }
            if (Authent.InternerBM)
            {//Internes vallalia.BelegMaster
                return true;
            }

            try
            {
                WebRequest wr = WebRequest.Create(string.Format("{0}/{1}?portal={2}&userid={3}&sessionid={4}",
                    VALLALIA_WEB, STR_PRG_PATH_CHECK, Authent.Portal, Authent.User, Authent.Guid));

                StringBuilder logStr = new StringBuilder();

                using (HttpWebResponse hwr = (HttpWebResponse)wr.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(hwr.GetResponseStream(), Encoding.UTF8))
                    {
                        while (reader.Peek() != -1)
                        {
                            logStr.Append(reader.ReadLine());
                        }
                    }
                }
                // The session is valid only if the whole reply is exactly "1"; since line breaks
                // are dropped, "1" followed by a newline still passes.
                return logStr.ToString() == "1";
            }
            catch
            {
                // Any failure of the check request counts as not authenticated instead of raising
                // an error.
                return false;
            }
        }

        /// <summary>
        /// MD5 Hashwert erstellen
        /// </summary>
        /// <param name="HashMe">Zu hashender Text/param>
        /// <returns>Hashcode als hexadezimaler Wert</returns>
        public static string CreateMD5Hash(string HashMe)
        {
            // A null or empty input returns an empty string and hashes nothing.
            if (!string.IsNullOrEmpty(HashMe))
            {
                System.Security.Cryptography.MD5CryptoServiceProvider md5CP =
                    new System.Security.Cryptography.MD5CryptoServiceProvider();
                // Encoding.Default is the system's default encoding, so non-ASCII text can give
                // different hashes on machines with different settings.
                byte[] bytToHash = Encoding.Default.GetBytes(HashMe);
                byte[] bytHashed = md5CP.ComputeHash(bytToHash);

                string tmp = string.Empty;
                foreach (byte b in bytHashed)
                {
                    // "{0:X}" prints no leading zero, so bytes below 16 get one here: 10 becomes
                    // "0A", which the final lowercase turns into "0a". The result is always 32 hex
                    // characters.
                    if (b < 16)
                    { tmp += "0"; }
                    tmp += string.Format("{0:X}", b);
                }
                return tmp.ToLower();
            }
            return string.Empty;
        }
    }
    #endregion
}
