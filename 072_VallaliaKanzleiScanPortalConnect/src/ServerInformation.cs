/*
 * Holds the portal script names, server base addresses and version values as static members.
 * Callers build each request as a server address, a slash, a script name and a query string, as
 * PortalManager, TerminalServerList and Transfer do with Properties.Settings.Default.PortalServer.
 * Values declared const are copied into calling code at compile time, so changing one means
 * rebuilding the code that uses it.
 */
using System;
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public static class ServerInformation
    {
        // Skriptdaten
        #region Scriptnamen


        public const string SCRIPT_YELLOWPAGES = "yellowpages.php";
        public const string SCRIPT_YELLOWPAGESV2 = "yellowpagesV2.php";
        public const string SCRIPT_DOWNLOAD = "getDownload.php";
        public const string SCRIPT_MANDATEN_LIST = "getMandantList.php";
        /// <summary>
        /// Called by LoadMandantDetails with variante=1; the answer is XML, read under
        /// Response/Mandant/DTStat/File.
        /// </summary>
        public const string SCRIPT_MANDATEN_DETAILS = "getMandantDetails.php";
        public const string SCRIPT_AUTHENTICATION_VALID = "check_login.php";
        public const string SCRIPT_LOGIN = "anmeldung.php";
        public const string SCRIPT_SETAPPPW = "setAppPw.php";
        /// <summary>
        /// Answers with one line per terminal server, with fields separated by '|', which
        /// TerminalServerList parses.
        /// </summary>
        public const string SCRIPT_TERMINAL_LIST = "getTerminalList.php";
        public const string SCRIPT_DOWNLOAD_LIST = "getDownloadList.php";
        public const string SCRIPT_DOC_COUNT = "getDownloadCount.php";
        /// <summary>
        /// Receives the multipart POST built in Transfer.uploadDTSBeleg, where an empty answer
        /// counts as success.
        /// </summary>
        public const string SCRIPT_UPLOAD_DTS = "upload_dts.php";
        public const string SCRIPT_AUTHENTICATE_MANDANT = "auth_MandantMdnr.php";
        public const string SCRIPT_SENDMAIL = "sendmail.php";
        public const string SCRIPT_STAPEL_DELETE = "deleteStapel.php";
        public const string SCRIPT_BMSTATUS = "getBMStatus.php";
        public const string SCRIPT_ALIVE = "alive.php";
        public const string SCRIPT_KILLSESSION = "killSession.php";
        public const string SCRIPT_SETSTYLE = "setStyle.php";
        public const string SCRIPT_TERMSRV_REPORT = "report.php";
        public const string SCRIPT_USERLOGIN_REPORT = "vallaliaReport.php";
        /// <summary>
        /// GetLogo splits the answer at '|', taking the image address from field 1 and the date
        /// from field 3.
        /// </summary>
        public const string SCRIPT_LOGO = "logo.php";
        public const string SCRIPT_PW_RESET = "passwordreset.php";
        public const string SCRIPT_PW_CHANGE = "passwordchange.php";

        //BelegMaster-Export...
        public const string SCRIPT_BM_CREATE = "create.php";
        public const string SCRIPT_BM_UPLOAD = "upload.php";
        public const string SCRIPT_BM_FINISH = "finish.php";
        public const string SCRIPT_STATISTIK = "anlegenStatistikAspClient.php";

        public const string SETUP_BINARY = "https://www.portal-service.example/beleg.master/setup/ASPClient.msi";

        #endregion

        // Serveradressen
        #region Serveradressen

        public const string SCRIPT_SERVER =  "https://www.portal-service.example/asp.client/1.0.0.9.6";
        public const string SCRIPT_BM_SERVER =         "https://www.portal-service.example/beleg.master";
        public const string SCRIPT_STATS_SERVER = "http://update.vendor-updates.example/updates/statistik";

        #endregion

        // Versionsdaten
        #region Versionsdaten

        public const int CURRENT_VERSION = 3;
        /// <summary>
        /// This is a static field rather than a const, because a Version object can only be created
        /// at run time.
        /// </summary>
        public static Version CURRENT_ASPCLIENT_VERSION = new Version( "2.3.74" );

        #endregion
    }
}
