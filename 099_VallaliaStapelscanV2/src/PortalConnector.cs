/*
 * Looks up which portal server serves a given Kanzlei by posting either its name or its GUID to a
 * discovery endpoint, then stores the response body in a static property. All beleg.master
 * endpoint URLs are built from that property each time they are read. Because of that,
 * LoadPortalServer has to run before any Bm* URL is used. The discovery address comes from the
 * PortalDiscovery app setting, or a built-in fallback if the setting is absent.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Text;
using Vallalia.Net;

namespace Vallalia.Stapelscan.V2
{
    internal class PortalConnector
    {
        /// <summary>
        /// The app setting is read again on every access, so a changed configuration takes effect
        /// without a restart of this class.
        /// </summary>
        public static string PortalDiscovery => System.Configuration.ConfigurationManager.AppSettings["PortalDiscovery"] ?? "https://portal.example/checkPortalUri.php";

        /// <summary>
        /// Only LoadDiscovery sets this, using the complete response text.
        /// </summary>
        public static string PortalServer { get; private set; }

        public static string BelegMasterServer => $"{PortalServer}/beleg.master";

        public static string BmAuthenticationValid => $"{BelegMasterServer}/check_login.php";

        public static string BmAuthenticaten => $"{BelegMasterServer}/anmeldungSkymaster.php";

        public static string BmCreate => $"{BelegMasterServer}/create.php";

        public static string BmUpload => $"{BelegMasterServer}/upload.php";

        public static string BmFinish => $"{BelegMasterServer}/finish.php";
        public static string BmClientExists => $"{BelegMasterServer}/clientExists.php";

        /// <summary>
        /// Hole FQDN des Portal-Servers für eine bestimmte Kanzlei. 
        /// </summary>
        /// <param name="portal">Die Kanzlei</param>
        public static void LoadPortalServer(string portal)
        {
            var request = WebRequest.Create(PortalDiscovery);
            var data = new Collection<System.Collections.Generic.KeyValuePair<string, string>>
            {
                new System.Collections.Generic.KeyValuePair<string, string>("portal", portal)
            };
            // Attaches the single key-value pair as POST data before the response is requested.
            PostDataHelper.SetPostData((HttpWebRequest)request, data);

            LoadDiscovery(request);
        }

        /// <summary>
        /// Hole FQDN des Portal-Servers für eine bestimmte Kanzlei-GUID. 
        /// </summary>
        /// <param name="kanzleiGuid">Die Kanzlei</param>
        public static void LoadPortalServer(Guid kanzleiGuid)
        {
            var request = WebRequest.Create(PortalDiscovery);
            var data = new Collection<System.Collections.Generic.KeyValuePair<string, string>>
            {
                new System.Collections.Generic.KeyValuePair<string, string>("guid", kanzleiGuid.ToString())
            };
            PostDataHelper.SetPostData((HttpWebRequest)request, data);

            LoadDiscovery(request);
        }

        /// <summary>
        /// Sends the prepared request and decodes the body as UTF-8; exceptions from GetResponse
        /// reach the caller unhandled.
        /// </summary>
        private static void LoadDiscovery(WebRequest request)
        {
            using (var response = request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            {
                // With no stream, PortalServer keeps whatever value it had before.
                if (responseStream == null)
                {
                    return;
                }

                using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                {
                    PortalServer = reader.ReadToEnd();
                }
            }
        }
    }
}
