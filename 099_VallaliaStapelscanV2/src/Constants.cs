/*
 * Collects the document server base address and the relative PHP script paths for authentication,
 * login checks, document creation, upload, finishing and client lookup as compile-time constants.
 */
namespace Vallalia.Stapelscan.V2
{
    class Constants
    {
        public const string UrlVallaliaDocumentServer = "https://www.docserver.example";
        /// <summary>
        /// Each script path below repeats this folder value as literal text, so changing it here
        /// does not change them.
        /// </summary>
        public const string UrlVallaliaBelegmaster = "beleg.master";
        /// <summary>
        /// Skript-Name für Authentifizierung 
        /// </summary>
        public const string ScriptAuthenticate = "beleg.master/auth.php";
        public const string ScriptAuthenticateKanzlei = "beleg.master/auth_kanzlei.php";
        public const string ScriptAuthenticationValid = "beleg.master/check_login.php";
        public const string ScriptAuthenticaten = "beleg.master/anmeldungSkymaster.php";

        public const string ScriptCreate = "beleg.master/create.php";
        public const string ScriptUpload = "beleg.master/upload.php";
        
        public const string ScriptFinish = "beleg.master/finish.php";
        public const string ScriptClientExists = "beleg.master/clientExists.php";
    }
}
