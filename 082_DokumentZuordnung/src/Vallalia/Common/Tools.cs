namespace Vallalia.Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Web;
    using Vallalia.Net;

    /// <summary>
    /// Helpers of the portal transfer (082 DtsFibdkManager).
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Content type of a file by its extension, "application/octet-stream" when unknown.
        /// </summary>
        public static string GetMimeTypeInfo(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }

        /// <summary>
        /// Asks the portal (sendmail.php at the scan client's PortalServer setting) to tell the office client that new
        /// documents were put in; false with the portal's reason on a "FEHLER:" reply or a failed request.
        /// </summary>
        public static bool SendMail(Guid kanzleiGuid, uint mandant, out string errorText)
        {
            errorText = null;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Vallalia.Kanzlei.Scan.Portal.Connection.Properties.Settings.Default.PortalServer + "/sendmail.php");
                // guess: the office GUID and the client number as the form fields of the office-client scripts
                PostDataHelper.SetPostData(request, new Collection<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("portal", kanzleiGuid.ToString()),
                    new KeyValuePair<string, string>("mandant", mandant.ToString())
                });
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    var result = reader.ReadToEnd();
                    if (result.StartsWith("FEHLER:", StringComparison.OrdinalIgnoreCase))
                    {
                        errorText = result.Substring("FEHLER:".Length).TrimStart(' ');
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return false;
            }
        }
    }
}
